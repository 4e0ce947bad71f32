/*
 * When the animation calls EraseSinglePiece, this erases one stored target piece with the skill
 * ratio times the combo ratio and raises the combo by one.
 */
using UnityEngine;

namespace Telrorex {
	/**
	 * @brief	スキルで周辺のコマを消す
	 */
	public class SkillEraseSinglePiece_AnimEvent : MonoBehaviour {
		/// <summary>
		/// The piece can be set from outside but read only here, so the erase event is its only
		/// reader.
		/// </summary>
		public PuzzlePiece piece { private get; set; }	//!< スキルで対象のコマ

		//============================================================================================
		void Awake() { }

		//============================================================================================
		void Start() { }

		//============================================================================================
		void Update() { }
		void OnDestroy() { }

		//============================================================================================
		/**
		 * @brief	スキルで対象としているコマを消す
		 */
		public void EraseSinglePiece() {
			if( piece != null ) {
				//共通処理
				float scoreRatio = PuzzleSkill.currentScoreRatioBySkill * RuleDefinition.basic.CalcScoreRatio( 1, UiCombo.Count ); //スキルのスコア倍率 * combo倍率をセットしておく
				PuzzlePiece.EraseOnSuccessBySkill( piece, scoreRatio );

				//コンボカウント増やす（周辺のコマが全部消し終わってから、コンボを増やしたいかもしれないので、対象となるコマを消した瞬間に増やす）
				UiCombo.Increment();

				// Clearing the piece makes later calls do nothing until a new piece is set, so one
				// target never scores twice.
				piece = null;
			}
		}
	}
}
