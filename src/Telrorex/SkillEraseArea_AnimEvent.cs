/*
 * When Impact is called, this gathers each touchable piece for which the layer 17 overlap test
 * returns any collider. It requests a special piece at the average position of that group, then
 * erases the group with the skill ratio times the combo ratio and one integrated score display.
 * The combo rises by one for each call that finds at least one piece, whatever the number of
 * pieces.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Telrorex {
	//============================================================================================
	/**
	 * @brief	スキル消去エリア（消す対象の範囲を設定したいときに使用）
	 */
	public class SkillEraseArea_AnimEvent : MonoBehaviour {
		public void Impact() {
			if( Framework.SingletonBase<PuzzleRiver>.Instance == null ) { //パズルフィールドが破棄されているなら
				return;
			}

			List<PuzzlePiece> pieceList = new List<PuzzlePiece>();

			//当たり判定処理
			var touchablePieceList = PuzzleRiver.GetTouchablePieceList(); //タッチ可能なコマを取得
			foreach( var piece in touchablePieceList ) { //リスト分ループ
				//消去エリア内にコマがあるかチェック
				var col = Physics2D.OverlapCircle( piece.transform.position, piece.radius, 1 << 17 ); //見つからなかったら null
				if( col != null ) { //消去エリア内にある
					pieceList.Add( piece );
				}
			}

			if( pieceList.Count > 0 ) {
				//特殊コマ生成リクエスト
				PuzzleRiver.CreateSpecialPieceReq( pieceList, eCreateSpecialPiecePosition.Average );

				//消し処理
				float scoreRatio = PuzzleSkill.currentScoreRatioBySkill * RuleDefinition.basic.CalcScoreRatio( 1, UiCombo.Count ); //スキルのスコア倍率 * combo倍率をセットしておく
				PuzzlePiece.EraseOnSuccessBySkill( pieceList, scoreRatio, PuzzlePiece.eScoreDispType.Integrate );

				//コンボカウントを増やす
				UiCombo.Increment();
			}
		}
	}
}  // namespace Porthos
