/*
 * Erases, on every frame for a set span, the touchable pieces that overlap a collider in the layer
 * mask, while a hand shows the time left. Initialize sets the span. Update counts down, turns the
 * hand from 360 degrees toward 0 and requests self-destruction when time runs out. The combo rises
 * once, on the first frame that erases anything.
 */
using UnityEngine;
using System.Collections.Generic;

using Framework;

namespace Telrorex
{
	[RequireComponent(typeof(SelfDestructionBase))]
	public class Skill018_Clock : MonoBehaviour {

		public Transform m_handTransform;

		SelfDestructionBase m_selfDestruction;
		float m_timer;
		float m_timerMax;

		bool m_isAddCombo = false;

		void Awake() {
			m_selfDestruction = GetComponent<SelfDestructionBase> ();
		}

		void Start() {
		}

		void Update() {
			if (m_timer > 0) {
				m_timer -= Util.deltaTime;

				// For example, a span of 4 with 1 s left gives rate 0.25 and a 90 degree hand.
				// Clamp01 holds the last frame at 0.
				float rate = Mathf.Clamp01 (m_timer / m_timerMax);
				m_handTransform.localRotation = Quaternion.Euler (0, 0, 360.0f * rate);

				if (m_timer <= 0) {
					//時間切れで自壊
					m_selfDestruction.DestroyReq ();
				}

				//範囲内のピースが消えて加算する
				List<PuzzlePiece> puzzle_piece_list = new List<PuzzlePiece> ();

				foreach (PuzzlePiece inst in PuzzleRiver.GetTouchablePieceList()) {
					if (Physics2D.OverlapPoint (inst.transform.position, 131072) != null) {
						//消えるエフェクトを残す
						puzzle_piece_list.Add (inst);
					}
				}

				if (puzzle_piece_list.Count > 0) {

					//スコア表示は同時に複数
					//同時に複数消した場合コンボに1加算
					PuzzlePiece.EraseOnSuccessBySkill
						(puzzle_piece_list
							, PuzzleSkill.currentScoreRatioBySkill
							* RuleDefinition.basic.CalcScoreRatio (1, UiCombo.Count)
							, PuzzlePiece.eScoreDispType.Individual
							,0, true);


					if (!m_isAddCombo) {
						UiCombo.Increment ();

						m_isAddCombo = true;
					}

				}
			}
		}

		void OnDestroy() {
		}

		public void Initialize(float in_span) {
			// Update does nothing until this sets a positive span.
			m_timer = m_timerMax = in_span;

			m_isAddCombo = false;
		}
	}
}
