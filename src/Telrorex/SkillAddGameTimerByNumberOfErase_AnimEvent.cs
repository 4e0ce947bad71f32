using UnityEngine;

namespace Telrorex {
	/// <summary>
	/// スキル：ピース消去数に応じたゲーム残り時間増加 アニメーション動画製作用
	/// </summary>
	public class SkillAddGameTimerByNumberOfErase_AnimEvent : MonoBehaviour {
		// ****************************************************************
		// variable
		// ----------------------------------------------------------------
		private int m_erasePieceNum = 0;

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
		/// Initialize this instance.
		/// </summary>
		public void Initialize() {
			// Clears the erase count collected for the previous play, so a reused object starts
			// again from 0.
			this.m_erasePieceNum = 0;
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// AddPieceNum this instance.
		/// </summary>
		public void AddPieceNum( int in_pieceNum ) {
			// Adds up without a limit. The cap is applied only when AddGameTimer turns the count
			// into seconds.
			this.m_erasePieceNum += in_pieceNum;
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// AddGameTimer this instance.
		/// </summary>
		public void AddGameTimer() {
			// When the ability is inactive, nothing is added and the count is not cleared, so it
			// keeps building up.
			if( PuzzleSkill.IsActiveAbility( SkillData.eAbility.AddGameTimerByNumberOfErase ) == true ) {
				SkillData.AddGameTimerByNumberOfEraseParam param = PuzzleSkill.currentLevelParam.m_addGameTimerByNumberOfEraseParam;
				// Example: 0.5 sec per piece and 10 pieces gives 5 sec. With m_addTimeMax at 3,
				// only 3 sec are added.
				float addSec = Mathf.Min( param.m_addTimePerPiece * this.m_erasePieceNum, param.m_addTimeMax );

				// Cleared before the effect is shown, so each collected count is added once.
				this.m_erasePieceNum = 0;
				UiGameTimer.AddAndShowEffect( addSec );
			}
		}
	}
}
