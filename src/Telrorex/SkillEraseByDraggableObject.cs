/*
 * A pooled piece follows a drag and erases whatever its circle sweeps over when it moves fast
 * enough. Create takes an instance from the UI pool, resets its transform and sets its
 * self-destruction timer from the level span. On each drag move the position is clamped to the
 * movable area. The center's travel per second is then compared with the level threshold, and the
 * pieces swept between the old and new center are erased, with the combo rising by their count.
 */
using System.Linq;
using UnityEngine;

namespace Telrorex {
	public class SkillEraseByDraggableObject : SkillTouchBoardBase {
		[SerializeField] public Transform			m_centerTransform;			//!< centerのTransformへの参照
		[SerializeField] public Transform			m_radiusAnchorTransform;	//!< radiusAnchorのTransformへの参照

		Framework.SelfDestructionBase				m_selfDestruction;
		Vector2										m_positionOld;				//!< タッチ位置（１フレーム前）

		//============================================================================================
		void Awake() {
			m_selfDestruction = GetComponent< Framework.SelfDestructionBase >();
		}

		//============================================================================================
		public static void Create( Vector2 in_position ) {
			var obj = Framework.SingletonBase< Framework.UiManager >.Instance.InstantiateByPool( PuzzleSkill.efcPrefab.m_piece, Framework.UiManager.TAG_DEFAULT, Framework.UiManager.ePanel.MiddleLow );
			obj.transform.position	= in_position;
			obj.transform.localScale	= Vector3.one;
			obj.transform.rotation	= Quaternion.identity;

			var comp = obj.GetComponent< SkillEraseByDraggableObject >();
			comp.on_create();
		}

		//============================================================================================
		/**
		 * @brief	タッチを開始した時の処理
		 */
		protected override void OnTouch() {
			// This seeds the previous position, so the first OnMove clamps from where the touch
			// began.
			m_positionOld = transform.position;
		}

		//============================================================================================
		/**
		 * @brief	タッチしている間の処理
		 * @param[in] in_moveDir  タッチをドラッグしている時の方向
		 */
		protected override void OnMove( Vector2 in_moveDir ) {
			var all_level_param = PuzzleSkill.currentAllLevelParam.m_eraseByDraggableObjectAllLevelParam;
			float threshold		= all_level_param.m_threshold;
			float radius		= ( m_centerTransform.position - m_radiusAnchorTransform.position ).magnitude;
			// This is read before the position changes, so it holds the last frame's center.
			Vector2 centerPosOld	= m_centerTransform.position;

			//位置を更新
			transform.position	= UiPosition.MoveLimit.Modify( m_positionOld, touchOrigin + in_moveDir, radius );

			//移動速度が閾値以上ならスイープして消す
			Vector2 centerPosNew	= m_centerTransform.position;
			// Example: the center moves 0.4 units in a 0.02 s frame, which gives 20 per second.
			// With a threshold of 20 the sweep runs; at 19.9 it does not.
			float speed			= ( centerPosNew - centerPosOld ).magnitude / Util.deltaTime;
			if( speed >= threshold ) {
				var sweepPieceList = PuzzleRiver.GetSweepPieceList( centerPosOld, centerPosNew, radius );
				if( sweepPieceList.Count > 0 ) {
					float scoreRatio = PuzzleSkill.currentScoreRatioBySkill * RuleDefinition.basic.CalcScoreRatio( 1, UiCombo.Count ); //スキルのスコア倍率 * combo倍率をセットしておく
					PuzzlePiece.EraseOnSuccessBySkill( sweepPieceList, scoreRatio, PuzzlePiece.eScoreDispType.Individual );
					UiCombo.Add( sweepPieceList.Count );
				}
			}

			m_positionOld = transform.position;
		}

		private void on_create() {
			this.m_selfDestruction.timer = PuzzleSkill.currentLevelParam.m_span;
		}
	}
}
