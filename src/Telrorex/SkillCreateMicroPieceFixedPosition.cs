using UnityEngine;
using Framework;
using System.Collections;

namespace Telrorex {
	/// <summary>
	/// スキル：固定位置にピースを生成 - アクティブ処理
	/// </summary>
	public class SkillCreateMicroPieceFixedPosition : MonoBehaviour {
		// ****************************************************************
		// editor public
		// ----------------------------------------------------------------

		// ****************************************************************
		// function
		// ----------------------------------------------------------------
		/// <summary>
		/// Awake this instance.
		/// </summary>
		void Awake() {
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Raises the pop from pool event.
		/// </summary>
		void OnPopFromPool() {
			StartCoroutine( this.routine_create_micro_piece() );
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
		/// ミクロピースを生成ルーチン
		/// </summary>
		private IEnumerator routine_create_micro_piece() {
			// If PuzzleSkill does not exist, the routine ends at once, with no delay and no erase.
			if( PuzzleSkill.Exists == true ) {
				SkillData.CreateMicroPieceFixedPositionAlLLevelParam	all_level_param		= PuzzleSkill.currentAllLevelParam.m_createMicroPieceFixedPositionAlLLevelParam;
				SkillData.CreateMicroPieceFixedPositionParam			each_level_param	= PuzzleSkill.currentLevelParam.m_createMicroPieceFixedPositionParam;
				// ディレイ
				yield return new WaitForSeconds( all_level_param.m_delay );

				// Checked again after the delay, because the river can be gone once the wait is
				// over.
				if( PuzzleRiver.Exists == true ) {
					// ピース消去
					PuzzlePiece.EraseImmediate( PuzzleRiver.GetTouchablePieceList() );

					// 指定座標にピース生成
					foreach( Util.Vector2Serializer pos in each_level_param.m_posArray ) {
						// One call per fixed position. Radius and pieces per set come from the
						// all-level parameters. Positions come from the current level. All
						// touchable pieces were erased just before this.
						PuzzleRiver.CreateMicroPiece( pos.V2, all_level_param.m_radius, 1, all_level_param.m_numOfPiecePerSet );
					}

				}
			}
		}
	}
}
