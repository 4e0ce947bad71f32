/*
 * Runs an apple bomb each time the object leaves the pool. After a configured delay it plays a
 * sound and erases the touchable pieces within the level's radius of its position. It then
 * requests special pieces at their average position, spawns an erase effect and asks its
 * SelfDestructionBase to remove it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Framework;

namespace Telrorex
{
	public class Skill001_AppleBomb : MonoBehaviour {

		private SelfDestructionBase m_selfDestruction;

		void Awake() {
			m_selfDestruction = this.GetComponent<SelfDestructionBase> ();
		}

		void OnPopFromPool() {
			// Started on each pool pop rather than in Start, so a reused object runs the bomb
			// again.
			StartCoroutine( routine_apple_bomb() );
		}

		void Start() {
		}

		void Update() {
		}

		void OnDestroy() {
		}

		IEnumerator routine_apple_bomb() {
			var all_level_param = PuzzleSkill.currentAllLevelParam.m_appleBombAllLevelParam;

			yield return new WaitForSeconds (all_level_param.m_delay);

			CriSeManager<sound.eSE_ID>.Play (sound.eSE_ID.skill_001);

			//範囲内にいるピースを消す
			List<PuzzlePiece> erase_piece_list = PuzzleRiver.GetTouchablePieceList (this.transform.position, PuzzleSkill.currentLevelParam.m_appleBombParam.m_radius);

			if (erase_piece_list.Count > 0) {
				//スコア表示は同時に複数
				//同時に複数消した場合コンボに1加算
				float score_ratio = PuzzleSkill.currentScoreRatioBySkill
															* RuleDefinition.basic.CalcScoreRatio (1, UiCombo.Count);

				PuzzleRiver.CreateSpecialPieceReq (erase_piece_list, eCreateSpecialPiecePosition.Average);
				PuzzlePiece.EraseOnSuccessBySkill (erase_piece_list, score_ratio, PuzzlePiece.eScoreDispType.Individual, 0, false);

				UiCombo.Increment ();
			}

			// The effect and the destroy request run even when nothing was in range.
			GameObject	efc_obj = PuzzleContainer.CreateByPool(
				PuzzleContainer.ePrefab.EfcErase,
				PoolManager.ePOOL_TYPE.OBJECT,
				UiManager.ePanel.MiddleLow
			);
			efc_obj.transform.position = transform.position;

			m_selfDestruction.DestroyReq ();
		}
	}
}
