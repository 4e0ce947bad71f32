/*
 * Copies the two sprite names from a given PuzzlePiece onto this object's matching sprites.
 */
using UnityEngine;

namespace Telrorex
{
	// ゲージへ飛ぶ軌跡に消したピースの絵を写す
	public class ChargingPiece : MonoBehaviour
	{
		public UISprite m_spriteAdd;
		public UISprite m_spriteMul;

		public void Initialize(PuzzlePiece in_piece)
		{
			m_spriteAdd.spriteName = in_piece.m_spriteAdd.spriteName;
			m_spriteMul.spriteName = in_piece.m_spriteMul.spriteName;
		}
	}
}
