/*
 * Show spawns a pooled countdown object and passes it a number. The number is substituted as {0}
 * into m_spriteFormat to pick the sprite and into m_seFormat to pick the sound effect that is
 * played.
 */
using UnityEngine;

namespace Telrorex
{
	public class UiCountDown : MonoBehaviour
    {
        public UISprite m_sprite;
        public string m_spriteFormat;
        public string m_seFormat;

        public static void Show(int in_number)
        {
            GameObject cw_obj  = PuzzleContainer.CreateByPool(PuzzleContainer.ePrefab.UiCountDown, Framework.PoolManager.ePOOL_TYPE.NGUI);
            UiCountDown cw     = cw_obj.GetComponent<UiCountDown>();
            cw.number          = in_number;
        }

        private int number {
            set {
                m_sprite.spriteName = string.Format(m_spriteFormat, value);
                Framework.SeManagerBase.Play(string.Format(m_seFormat, value));
            }
        }
    }
}
