/*
 * Forwards initialize, begin and end calls to a set of SkillEraseAreaPersistently_AnimEvent
 * components, either to all of them or to one chosen by index. The set comes from the inspector,
 * or from all children, inactive ones included, when the inspector leaves it empty.
 */
using UnityEngine;
using System;

namespace Telrorex {
	/// <summary>
	/// 持続範囲消去スキルをまとめて扱う
	/// </summary>
	public class SkillEraseAreaPersistentlyCollector_AnimEvent : MonoBehaviour {
		// ****************************************************************
		// public - variables
		// ----------------------------------------------------------------
		public SkillEraseAreaPersistently_AnimEvent[]	m_animEvent;	//!< 持続範囲消去スキル配列

		// ****************************************************************
		// public - functions
		// ----------------------------------------------------------------
		/// <summary>
		/// Awake this instance.
		/// </summary>
		void Awake() {
			// A null or empty array is replaced by the child search; a filled array is kept as
			// set.
			if( ( m_animEvent == null ) || ( ( m_animEvent != null ) && ( m_animEvent.Length <= 0 ) ) ) {
				this.m_animEvent	= GetComponentsInChildren<SkillEraseAreaPersistently_AnimEvent>(true);
			}
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// 初期化処理
		/// </summary>
		public void Initialize() {
			// Resets every entry, whether or not it had begun.
			Array.ForEach( this.m_animEvent, e => e.Initialize() );
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// 消去処理開始 全体
		/// </summary>
		public void EraseBegin() {
			Array.ForEach( this.m_animEvent, e => e.EraseBegin() );
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// 消去処理終了 全体
		/// </summary>
		public void EraseEnd() {
			Array.ForEach( this.m_animEvent, e => e.EraseEnd() );
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// 消去処理開始 個別
		/// </summary>
		/// <param name="in_idx">含意の持続範囲消去スキルIndex</param>
		public void EraseBeginIndividual( int in_idx ) {
			// Indexes outside the array are ignored, e.g. with three entries only 0, 1 and 2 act.
			if( ( 0 <= in_idx ) && ( in_idx < this.m_animEvent.Length ) ) {
				this.m_animEvent[ in_idx ].EraseBegin();
			}
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// 消去処理終了 個別
		/// </summary>
		/// <param name="in_idx">含意の持続範囲消去スキルIndex</param>
		public void EraseEndIndividual( int in_idx ) {
			// Same range check as EraseBeginIndividual, so an end call with a bad index does
			// nothing.
			if( ( 0 <= in_idx ) && ( in_idx < this.m_animEvent.Length ) ) {
				this.m_animEvent[ in_idx ].EraseEnd();
			}
		}
	}
}
