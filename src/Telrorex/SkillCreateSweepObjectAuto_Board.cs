/*
 * Spawns sweep pieces in timed sets and then removes this board. When popped from the pool it
 * starts routine_create_sweep_object, which for each set creates one pooled piece per entry of
 * m_moveDirectionSetArray, places it at the next spot in m_createPosArray and gives it that
 * direction and m_moveSpeed. Waits come before the first set, between pieces, between sets and
 * after the last set, each only when its delay is above zero.
 */
using UnityEngine;
using Framework;
using System.Collections;

namespace Telrorex {
	/// <summary>
	/// スキル：掃討オブジェクト作成（自動連続タップ） - 掃討オブジェクトボード処理
	/// </summary>
	public class SkillCreateSweepObjectAuto_Board : MonoBehaviour {
		// ****************************************************************
		// editor public
		// ----------------------------------------------------------------
		public Transform[] m_createPosArray = null;	//!< 掃討オブジェクト生成位置配列

		// ----------------------------------------------------------------
		private SelfDestructionBase				m_selfDestruction		= null;

		// ****************************************************************
		// function
		// ----------------------------------------------------------------
		/// <summary>
		/// Awake this instance.
		/// </summary>
		void Awake() {
			// Needed at the end of the routine to request this board's removal.
			this.m_selfDestruction = GetComponent<SelfDestructionBase>();
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Raises the pop from pool event.
		/// </summary>
		void OnPopFromPool() {
			StartCoroutine( this.routine_create_sweep_object() );
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start() {
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Update this instance.
		/// </summary>
		void Update() {
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		void OnDestroy() {
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// 掃討オブジェクトの生成ルーチン
		/// </summary>
		private IEnumerator routine_create_sweep_object() {
			SkillData.CreateSweepObjectAutoAllLevelParam all_level_param = PuzzleSkill.currentAllLevelParam.m_createSweepObjectAutoAllLevelParam;
			SkillData.CreateSweepObjectAutoParam each_level_param = PuzzleSkill.currentLevelParam.m_createSweepObjectAutoParam;

			if( all_level_param.m_startDelay > 0f ) {
				yield return new WaitForSeconds( all_level_param.m_startDelay );
			}

			// The same prefab, index 0, serves every piece made here; with m_setCreateCount 2 and
			// three directions, six pieces are made.
			GameObject piece_prefab = PuzzleSkill.efcPrefab.GetPiecePrefab( 0 );
			// セット回数だけループ
			for( int set_count = 0 ; set_count < each_level_param.m_setCreateCount ; set_count++ ) {
				// Restarts at the first spot each set; spots are used in turn and wrap, e.g. with
				// 3 spots and 4 directions the pieces go to spots 0, 1, 2, 0.
				int create_pos_idx = 0;	// 生成位置
				// 向く方向の数だけループ
				for( int move_dir_idx = 0 ; move_dir_idx < all_level_param.m_moveDirectionSetArray.Length ; move_dir_idx++ ) {
					GameObject	go = PuzzleContainer.CreateByPool( piece_prefab, PoolManager.ePOOL_TYPE.OBJECT, UiManager.ePanel.MiddleLow );
					Transform	create_pos = this.m_createPosArray[ create_pos_idx ];

					go.transform.position = create_pos.position;
					create_pos_idx = ( create_pos_idx + 1 ) % this.m_createPosArray.Length;

					// 速度を設定
					SkillCreateSweepObjectByTap_Piece skill_component = go.GetComponent<SkillCreateSweepObjectByTap_Piece>();
					// The direction entry is passed as the angle, and m_moveSpeed replaces the
					// default speed.
					skill_component.SetDirection( all_level_param.m_moveDirectionSetArray[ move_dir_idx ], all_level_param.m_moveSpeed );

					// 生成のディレイ
					if( ( move_dir_idx < all_level_param.m_moveDirectionSetArray.Length - 1 ) &&
						( all_level_param.m_objCreateDelay > 0f ) ) {
						// No wait after the last piece of a set, so the set delay alone follows
						// it.
						yield return new WaitForSeconds( all_level_param.m_objCreateDelay );
					}
				}

				// セット生成のディレイ
				if( ( set_count < each_level_param.m_setCreateCount - 1 ) &&
					all_level_param.m_setCreateDelay > 0f ) {
					// Skipped after the final set, so the finish delay alone separates the last
					// piece from removal.
					yield return new WaitForSeconds( all_level_param.m_setCreateDelay );
				}
			}

			if( all_level_param.m_finishDelay > 0f ) {
				yield return new WaitForSeconds( all_level_param.m_finishDelay );
			}

			// 自殺する
			this.m_selfDestruction.DestroyReq();
		}
	}
}
