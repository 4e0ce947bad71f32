/*
 * Animation event that erases every touchable piece in one go, scoring with the current combo
 * count, requesting a special piece at the pieces' average position and then adding a single
 * combo.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Telrorex {
	/// <summary>
	/// スキル：全ピース消去 - アクティブ処理
	/// </summary>
	public class SkillEraseAllPiece_AnimEvent : MonoBehaviour {
		// ****************************************************************
		// editor public
		// ----------------------------------------------------------------

		// ****************************************************************
		// function
		// ----------------------------------------------------------------
		/// <summary>
		/// Erase all piece.
		/// </summary>
		public void EraseAllPiece() {
			// 対象リストを取り出す
			List<PuzzlePiece>	targetPieceList = PuzzleRiver.GetTouchablePieceList();
			if( ( targetPieceList != null ) && ( targetPieceList.Count > 0 ) ) {
				// Computed before the combo increment below, so this erase scores at the count
				// before it.
				float		scoreRatio = RuleDefinition.basic.CalcScoreRatio( 1, Telrorex.UiCombo.Count );
				// スペシャルピースの生成要求
				PuzzleRiver.CreateSpecialPieceReq( targetPieceList, Telrorex.eCreateSpecialPiecePosition.Average );
				// 対象リストを消す

				PuzzlePiece.EraseOnSuccessBySkill( targetPieceList, scoreRatio, PuzzlePiece.eScoreDispType.Individual );
				// Added once per call, however many pieces were erased.
				Telrorex.UiCombo.Increment();	//コンボ加算
			}
		}
	}
}
