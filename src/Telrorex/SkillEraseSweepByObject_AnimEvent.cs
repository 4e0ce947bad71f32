/*
 * Passes an animation event on to the linked creator so it builds a sweep object.
 */
using UnityEngine;

namespace Telrorex {
	/**
	 * @brief	スキル・引っ張って消す
	 */
	public class SkillEraseSweepByObject_AnimEvent : MonoBehaviour {
		public SkillEraseSweepByObject_Creator		m_creator;

		//============================================================================================
		public void CreateSweepObject() {
			m_creator.CreateSweepObject();
		}
	}
}
