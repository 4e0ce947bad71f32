/*
 * Gathers every SkillAddGameTimerByNumberOfErase_AnimEvent under this object, inactive ones
 * included, and resets each one's erased-piece count to zero. Awake fills the array once and then
 * runs the same reset as OnPopFromPool, so a new instance and a reused one both start from zero.
 */
using UnityEngine;
using System;

namespace Telrorex {
	/// <summary>
	/// スキル：ピース消去数に応じたゲーム残り時間増加 アニメーション動画製作用
	/// </summary>
	public class SkillAddGameTimerByNumberOfErase_Initializer : MonoBehaviour {
		// ****************************************************************
		// variable
		// ----------------------------------------------------------------
		private SkillAddGameTimerByNumberOfErase_AnimEvent[] m_skillArray = null;

		// ****************************************************************
		// function
		// ----------------------------------------------------------------
		/// <summary>
		/// Awake this instance.
		/// </summary>
		void Awake() {
			m_skillArray = GetComponentsInChildren<SkillAddGameTimerByNumberOfErase_AnimEvent>( true );
			OnPopFromPool();
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// OnPopFromPool this instance.
		/// </summary>
		void OnPopFromPool() {
			Array.ForEach( m_skillArray, s => s.Initialize() );
		}
	}
}
