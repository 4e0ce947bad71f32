/*
 * Pulls touchable pieces toward a center point and erases them once they come close. Nothing moves
 * until BeginAbsorption is called. From then on, each frame moves every touchable piece that
 * overlaps a 2D collider in the given layer mask toward m_coliCenterTransform, by up to
 * m_absorptionSpeed times the frame time. Pieces that end inside the erase radius are erased.
 * After a destroy request, the radius shrinks each frame until its ratio reaches zero, and then
 * Update stops acting. Each pool pop resets the state.
 */
using UnityEngine;
using System.Collections.Generic;

using Framework;

namespace Telrorex
{
	[RequireComponent(typeof(SelfDestructionBase))]
	public class Skill008_Peach : MonoBehaviour {

		public Transform m_coliCenterTransform;

		private SelfDestructionBase m_selfDestruction;

		//最初に吸収した時に一度だけコンボに1加算してそこから二度と加算しない
		private bool m_isComboAdded;
		/// <summary>
		/// Scales the erase radius. It is 1 until a destroy request, then falls by
		/// m_destructRatioSpeed per second.
		/// </summary>
		private float m_destructRatio;
		private bool m_isAbsorption;

		void Awake() {
			m_selfDestruction = this.GetComponent<SelfDestructionBase>();
		}

		void OnPopFromPool() {
			m_isComboAdded = false;
			m_destructRatio = 1.0f;
			m_isAbsorption = false;
		}
			
		void Start() {
		}
			
		void Update() {
			if (SingletonBase<PuzzleRiver>.Instance == null) {
				return;
			}

			//吸収開始まで当たらない
			if (m_isAbsorption == false) {
				return;
			}

			SkillData.AddHugePieceAllLevelparam addHugePieceAllLevelparam = PuzzleSkill.currentAllLevelParam.m_addHugePieceAllLevelparam;

			if (m_selfDestruction.isDestroyRequested) {
				m_destructRatio -= addHugePieceAllLevelparam.m_destructRatioSpeed * Util.deltaTime;
				if (m_destructRatio <= 0) {
					return;
				}
			}
				
			//さくらんぼと当たっているピースを黒ずんで真ん中に収束する
			Vector2 right_bottom_center = m_coliCenterTransform.position;

			float erase_radius = addHugePieceAllLevelparam.m_eraseRadius * m_destructRatio;
			// Squared so it can be compared with SqrMagnitude. For example, radius 2 at ratio 0.5
			// gives 1, and 1 squared is 1.
			erase_radius *= erase_radius;

			List<PuzzlePiece> erasePieceList = new List<PuzzlePiece>();

			foreach (PuzzlePiece inst in PuzzleRiver.GetTouchablePieceList()) {
				if ( Physics2D.OverlapPoint( inst.transform.position, 131072 ) != null ) {

					Vector2 pos = inst.transform.position;
					
					Vector2 to_dirvec = ( right_bottom_center - pos );
					float to_dir_mag = to_dirvec.magnitude;

					float move_len = 1.0f* addHugePieceAllLevelparam.m_absorptionSpeed * Util.deltaTime; //移動できる距離
					// Capping at the remaining distance stops a piece from passing the center.
					move_len = Mathf.Min (to_dir_mag, move_len);
					
					Vector2 add_pos = pos + (to_dirvec.normalized * move_len);
					inst.transform.position = add_pos;

					if( Vector2.SqrMagnitude( right_bottom_center - add_pos ) < erase_radius) {
						erasePieceList.Add( inst );
					}
				}
			}

			if (erasePieceList.Count > 0) {
				PuzzlePiece.EraseOnSuccessBySkill(erasePieceList
					, PuzzleSkill.currentScoreRatioBySkill
					* RuleDefinition.basic.CalcScoreRatio (1, UiCombo.Count),
					PuzzlePiece.eScoreDispType.Individual, 0, true);

				// The combo rises once per pool use. Later erases still read the current combo
				// count for their ratio.
				if (!m_isComboAdded) {
					UiCombo.Increment ();
					m_isComboAdded = true;
				}
			}

		}

		void OnDestroy() {
		}

		public void BeginAbsorption() {
			//吸収開始
			m_isAbsorption = true;
		}
			
	}
}
