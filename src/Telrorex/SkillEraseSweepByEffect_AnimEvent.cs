/*
 * Lets animation events switch the sweep effect component on and off. While it is off its Update
 * does not run, so sweeping and its mode sequence stop.
 */
using UnityEngine;

namespace Telrorex {
	/**
	 * @brief	スキル・引っ張って消す
	 */
	public class SkillEraseSweepByEffect_AnimEvent : MonoBehaviour {
		public SkillEraseSweepByEffect	m_skillEraseSweepByEffect;

		//============================================================================================
		public void EraseSweepSetActive() {
			m_skillEraseSweepByEffect.enabled = true;
		}

		//============================================================================================
		public void EraseSweepSetDeactive() {
			m_skillEraseSweepByEffect.enabled = false;
		}
	}
}
