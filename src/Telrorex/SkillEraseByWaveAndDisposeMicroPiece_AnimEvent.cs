/*
 * These are animation-event handlers for a wave skill. EraseAllPiece raises the SkillImpact
 * flow-stop flag and erases every touchable piece at once with a single combo step. It remembers
 * the most common piece kind among them, or a random active kind when there were none.
 * DisposeMicroPiece then creates micro pieces of that remembered kind at each configured position,
 * so it relies on EraseAllPiece having run first. FlowStart clears the flow-stop flag.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Telrorex {
	/**
	 * @brief	波待ち、全コマ消し、マイクロコマ発生
	 */
	public class SkillEraseByWaveAndDisposeMicroPiece_AnimEvent : MonoBehaviour {
		private int m_microPieceKindId;

		//============================================================================================
		void Awake() { }

		//============================================================================================
		void Start() { }

		//============================================================================================
		void Update() { }
		void OnDestroy() { }

		//============================================================================================
		/**
		 * @brief	水の流れを止める
		 */
		public void FlowStop() {
		}

		//============================================================================================
		/**
		 * @brief	全コマを消す
		 */
		public void EraseAllPiece() {
			PuzzleRiver.SetFlowStopFlag( PuzzleRiver.eFlowStopFlag.SkillImpact, true );

			//タッチ可能なコマを取得、全部消す
			var touchablePieceList = PuzzleRiver.GetTouchablePieceList(); //タッチ可能なコマを取得
			if( touchablePieceList.Count > 0 ) {
				//全コマの種類を集計
				Dictionary< int, int > pieceKindDict = new Dictionary< int, int >();
				// This counts pieces per kind; for example, kinds 3, 3, 7 give {3: 2, 7: 1}.
				touchablePieceList.ForEach( p => {
					int count = 0;
					if( pieceKindDict.TryGetValue( p.kindId, out count ) ) {
						pieceKindDict[ p.kindId ]++;
					}
					else {
						pieceKindDict.Add( p.kindId, 1 );
					}
				} );

				//数の多さ順にソート
				List< KeyValuePair< int, int > > pieceKindList = new List< KeyValuePair< int, int > >( pieceKindDict );
				// This sorts by count, highest first, so element 0 is the most common kind.
				// List.Sort is not stable, so which of several tied kinds wins is not fixed.
				pieceKindList.Sort( ( lhs, rhs ) =>{ return rhs.Value.CompareTo( lhs.Value ); } );

				//もっともコマ数が多い種類をセット
				m_microPieceKindId = pieceKindList[ 0 ].Key;

				//スコアを１つの数値にまとめる
				float scoreRatio = PuzzleSkill.currentScoreRatioBySkill * RuleDefinition.basic.CalcScoreRatio( 1, UiCombo.Count ); //スキルのスコア倍率 * combo倍率をセットしておく
				PuzzlePiece.EraseOnSuccessBySkill( touchablePieceList, scoreRatio, PuzzlePiece.eScoreDispType.Individual );

				//コンボカウントを増やす
				UiCombo.Increment();
			}
			else {
				//アクティブなコマの種類からランダムで種類を決定
				var pieceKindList	= new List< int >( PuzzleStatics.activePieceKindHashSet );
				// With no pieces to count, the kind is drawn from the active kind set, so the
				// micro pieces still get a kind.
				m_microPieceKindId	= Util.SimpleRandomItem( pieceKindList );
			}
		}

		//============================================================================================
		/**
		 * @brief	マイクロコマを生成
		 */
		public void DisposeMicroPiece() {
			var param = PuzzleSkill.currentLevelParam.m_eraseByWaveAndDisposeMicroPieceParam;
			foreach( var pos in param.m_microPiecePosArray ) {
				// This uses the kind set by the latest EraseAllPiece call.
				PuzzleRiver.CreatePiece( m_microPieceKindId, PieceParam.eSize.Micro, pos.V2 );
			}
		}

		//============================================================================================
		/**
		 * @brief	水の流れを動かし始める
		 */
		public void FlowStart() {
			PuzzleRiver.SetFlowStopFlag( PuzzleRiver.eFlowStopFlag.SkillImpact, false );
		}
	}
}
