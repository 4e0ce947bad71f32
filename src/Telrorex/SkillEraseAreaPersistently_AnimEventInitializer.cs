/*
 * Collects every SkillEraseAreaPersistently_AnimEvent under this object in Awake and calls
 * Initialize on each, so each area starts with erasing off and its combo flag cleared.
 */
using UnityEngine;

namespace Telrorex {
	//============================================================================================
	/**
	 * @brief	スキル消去エリア（消す対象の範囲を設定したいときに使用）
	 *			暴君発現用
	 */
	public class SkillEraseAreaPersistently_AnimEventInitializer : MonoBehaviour {
		// @brief 対象のAnimationEvent
		private SkillEraseAreaPersistently_AnimEvent[] m_skillArray;

		//----------------------------------------------------
		void Awake() {
			// Passing true includes inactive children, so areas that are switched off are reset
			// too.
			m_skillArray = GetComponentsInChildren<SkillEraseAreaPersistently_AnimEvent>( true );
			OnPopFromPool();
		}

		//プールから抜き出されたときの処理
		private void OnPopFromPool() {
			System.Array.ForEach( m_skillArray, s => { s.Initialize(); } );
		}
	}
}  // namespace Porthos
