/*
 * Animation event that adds the current skill level's span to the game timer while the timer is
 * above zero. It adds 0 when no PuzzleSkill instance exists.
 */
using UnityEngine;

using Framework;

namespace Telrorex
{
	public class Skill009_AnimEvent : MonoBehaviour {

		public void AddGameTimer() {
			if (UiGameTimer.Timer > 0) {
				float timer = 0.0f;
				if (PuzzleSkill.Instance != null) {
					timer = PuzzleSkill.currentLevelParam.m_span;
				}
				UiGameTimer.AddAndShowEffect (timer);
			}
		}
	}
}
