/*
 * Erases pieces inside a smoke area one at a time at random intervals. Each pool pop clears the
 * one-time combo flag and draws a new delay. When the delay runs out, Update picks one random
 * touchable piece among those overlapping a collider in the layer mask and erases it. The combo
 * rises only on the first erase. A new delay is drawn even when no piece was found.
 */
using UnityEngine;
using System.Collections.Generic;

using Framework;

namespace Telrorex
{
	//ピースを消して必ず加算する
	public class Skill012_EraseBySmoke : MonoBehaviour {

		bool m_isComboAdded;
		float m_timer;

		void OnPopFromPool() {
			m_isComboAdded = false;
			set_timer ();
		}

		void Update() {
			if (SingletonBase<PuzzleRiver>.Instance == null) {
				return;
			}

			//時間を進める
			m_timer -= Util.deltaTime;

			//時間になったら1つ消す
			if (m_timer <= 0) {

				//スクリーン中のピースから1つ選んで消す
				List<PuzzlePiece> puzzle_piece_list = new List<PuzzlePiece>();

				foreach (PuzzlePiece inst in PuzzleRiver.GetTouchablePieceList()) {
					if (Physics2D.OverlapPoint (inst.transform.position, 131072) != null) {
						//土煙の範囲にいる
						puzzle_piece_list.Add (inst);
					}
				}
					
				if (puzzle_piece_list.Count > 0) {
					
					// The int overload of Random.Range excludes the maximum, so every index in the
					// list can be picked.
					int rand_index = Random.Range (0, puzzle_piece_list.Count);
					List<PuzzlePiece> erase_piece_list = new List<PuzzlePiece> ();
					erase_piece_list.Add (puzzle_piece_list[rand_index]);


					//土煙の範囲にいるピース全てにアニメーションをつけスコアを表示する
					PuzzlePiece.EraseOnSuccessBySkill
						(erase_piece_list
							, PuzzleSkill.currentScoreRatioBySkill
							* RuleDefinition.basic.CalcScoreRatio (1, UiCombo.Count)
							, PuzzlePiece.eScoreDispType.Individual
						, 0, true);

					if (!m_isComboAdded) {
						//コンボに1加算
						UiCombo.Increment ();

						m_isComboAdded = true;
					}
				}
				set_timer ();
			}
		}

		void set_timer() {
			SkillData.EraseBySmokeAllLevelParam param = PuzzleSkill.currentAllLevelParam.m_eraseBySmokeAllLevelParam;
			// Draws a delay between 0 and twice m_interval. For example, an interval of 1.5 gives
			// 0 to 3 seconds, averaging 1.5.
			m_timer = param.m_interval + UnityEngine.Random.Range (-param.m_interval, param.m_interval);
		}
	}
}
