/*
 * Swipe hint singleton whose root is shown only when the game-start data enables it and no hide
 * bit is set; Start sets the NoPlaying bit. On each unpaused frame with an active root and an
 * uncaptured cursor, the hint is turned on and its animation restarted if no touchable piece lies
 * below the threshold height. Otherwise the hint is turned off once its current animation has
 * finished.
 */
using UnityEngine;
using Framework;



namespace Telrorex
{
	public class UiSwipeSign : Framework.SingletonBase<UiSwipeSign>
	{
		public enum eHideMask
		{
			NoPlaying,
			Pause,
		}

		public GameObject	m_rootObj;
		public GameObject	m_ctrlObj;
		public Animator		m_animator;

		uint				m_hideMask;

		void Start()
		{
			set_hide_mask(eHideMask.NoPlaying, true);
		}

		void Update()
		{
			if (!PuzzleCursor.Exists) { return; }
			if (!PuzzleCursor.Exists) { return; }
			if (!PorthosComm.networkData.gameStartData.isSwipeSignEnabled) { return; }

			if (PauseManager.isPaused) return;

			if (!m_rootObj.activeSelf) return;

			if (!PuzzleCursor.isCaptured) {
				var threshold = RuleDefinition.flow.m_swipePaging.m_showSignThreshold;
				var shouldEnabled = PuzzleRiver.GetTouchablePieceList().Exists(p => p.transform.position.y < threshold) == false;
				var state = m_animator.GetCurrentAnimatorStateInfo(0);

				if (shouldEnabled) {
					m_ctrlObj.SetActive(true);
					if (state.normalizedTime >= 1f) m_animator.Play(state.fullPathHash, 0, 0f);
				}
				else {
					if (m_ctrlObj.activeSelf && state.normalizedTime >= 1)
						m_ctrlObj.SetActive(false);
				}
			}
		}

		public static void SetHideMask(eHideMask in_hideMask, bool in_onoff)
		{
			if (Exists) {
				Instance.set_hide_mask(in_hideMask, in_onoff);
			}
		}

		void set_hide_mask(eHideMask in_hideMask, bool in_onoff)
		{
			// Each eHideMask value is one bit, NoPlaying 1 and Pause 2, and the root shows only
			// when all bits are clear.
			uint tmp_mask = 1u << (int)in_hideMask;

			if (in_onoff) {
				m_hideMask |= tmp_mask;
			}
			else {
				m_hideMask &= ~tmp_mask;
			}

			m_rootObj.SetActive(PorthosComm.networkData.gameStartData.isSwipeSignEnabled && m_hideMask == 0);
		}
	}
}
