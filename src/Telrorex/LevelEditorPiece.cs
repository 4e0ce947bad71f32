using UnityEngine;

namespace Telrorex
{

/// <summary>
/// レベルエディターのピース
/// </summary>
public class LevelEditorPiece : MonoBehaviour
{
    /// <summary>
    /// Kinds start at 1, so default(eKind), which is 0, matches no named kind. The field below is
    /// set to Kind1 explicitly.
    /// </summary>
    public enum eKind
    {
        Kind1 = 1,
        Kind2 = 2,
        Kind3 = 3,
        Kind4 = 4,
        Kind5 = 5,
    }

    /// <summary>
    /// ピースのスプライト
    /// </summary>
    public UISprite m_sprite = null;

    /// <summary>
    /// ピースの種類
    /// </summary>
    public eKind m_kind = eKind.Kind1;

    /// <summary>
    /// ピースのサイズ
    /// </summary>
    public PieceParam.eSize m_size = PieceParam.eSize.Middle;
}

}
