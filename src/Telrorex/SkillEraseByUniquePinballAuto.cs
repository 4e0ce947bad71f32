/*
 * A pooled eraser moves in a straight line, bounces off the edges of the movable area and erases
 * each touchable piece its circle sweeps over. Initialze starts a coroutine that places the
 * eraser, waits the configured delay, sets its direction and lifetime, then activates it. The
 * self-destruction callback deactivates it again. Each unpaused frame it steps by speed times
 * delta time, flips the direction on any axis that would leave the area, clamps the step and
 * erases the swept pieces, adding their count to the combo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Telrorex {
	/**
	 * @brief	スキル・全コマ消し
	 */
	public class SkillEraseByUniquePinballAuto : MonoBehaviour {
		[SerializeField] public Transform		m_eraseCenterTransform;			//!< centerのTransformへの参照
		[SerializeField] public Transform		m_eraseRadiusAnchorTransform;	//!< radiusAnchorのTransformへの参照

		Framework.SelfDestructionBase			m_selfDestruction;
		Vector3									m_moveDirection;
		bool									m_isActive;

		//============================================================================================
		void Awake() {
			//削除時
			m_selfDestruction = GetComponent< Framework.SelfDestructionBase >();
			// This clears the active flag when the self-destruction fires, so Update stops moving
			// and erasing.
			m_selfDestruction.onDestruction = () => {
				m_isActive = false;
			};
		}

		//============================================================================================
		void Start() {

		}

		//============================================================================================
		void Update() {
			if( Framework.PauseManager.isPaused ) { //ポーズ中なら
				return;
			}

			if( Framework.SingletonBase<UiPosition>.Instance == null ) { //uiPositionが破棄されているなら
				return;
			}

			if( !m_isActive ) { //アクティブでないなら
				return;
			}

			var all_level_param	= PuzzleSkill.currentAllLevelParam.m_eraseByUniquePinballAutoAllLevelParam;
			float eraseRadius	= Vector3.Distance( m_eraseCenterTransform.position, m_eraseRadiusAnchorTransform.position );
			Vector2 prevPosition	= transform.position;
			Vector2 nextPosition	= prevPosition;
			var vec					= (Vector2)( m_moveDirection * ( all_level_param.m_speed * Util.deltaTime ) );
			nextPosition.x			+= vec.x;
			nextPosition.y			+= vec.y;

			//可動域内にいるか
			if( UiPosition.MoveLimit.IsInside( prevPosition, eraseRadius ) ) {
				//反射
				bool reflected	= false;
				// Reflection and clamping run only while the previous position is inside the area,
				// whose edges are pulled in by the erase radius. Example: with the left edge at -3
				// and a radius of 0.5, minX is -2.5, so a next x of -2.6 flips the x direction.
				var minX		= UiPosition.MoveLimit.leftTop.position.x + eraseRadius;
				var maxX		= UiPosition.MoveLimit.rightBottom.position.x - eraseRadius;
				var minY		= UiPosition.MoveLimit.rightBottom.position.y + eraseRadius;
				var maxY		= UiPosition.MoveLimit.leftTop.position.y - eraseRadius;
				if( nextPosition.x < minX || nextPosition.x > maxX ) {
					m_moveDirection.x = -m_moveDirection.x;
					reflected		= true;
				}
				if( nextPosition.y < minY || nextPosition.y > maxY ) {
					m_moveDirection.y = -m_moveDirection.y;
					reflected		= true;
				}

				//可動域内補正
				nextPosition = UiPosition.MoveLimit.Modify( prevPosition, nextPosition, eraseRadius );

				// Only one sound plays per frame, even when both axes flip.
				if( reflected ) {
					Framework.CriSeManager<sound.eSE_ID>.Play( sound.eSE_ID.puzzle_sp_piece_pinball );
				}
			}
			transform.position = nextPosition;

			//当たり判定
			var eraseList = PuzzleRiver.GetTouchablePieceList( prevPosition, nextPosition, eraseRadius );
			if( eraseList.Count > 0 ) {
				// Here the current level's score ratio is used, times the combo ratio.
				float scorRatio = PuzzleSkill.currentLevelParam.m_scoreRatio * RuleDefinition.basic.CalcScoreRatio( 1, UiCombo.Count ); //スキルのスコア倍率 * combo倍率をセットしておく
				PuzzlePiece.EraseOnSuccessBySkill( eraseList, scorRatio, PuzzlePiece.eScoreDispType.Individual );

				UiCombo.Add( eraseList.Count );
			}
		}
		void OnDestroy() { }

		//============================================================================================
		/**
		 * @brief	初期化
		 */
		public void Initialze() {
			StartCoroutine( routine_initialize() );
		}

		//============================================================================================
		/**
		 * @brief	初期化コルーチン
		 */
		private IEnumerator routine_initialize() {
			var all_level_param = PuzzleSkill.currentAllLevelParam.m_eraseByUniquePinballAutoAllLevelParam;

			transform.position	= all_level_param.m_initialPos.V2;

			if( all_level_param.m_moveStartDelay > 0.0f ) {
				yield return new WaitForSeconds( all_level_param.m_moveStartDelay );
			}

			// This rotates the right vector by m_initialDir degrees about z; for example, 90 gives
			// (0, 1), straight up.
			m_moveDirection		= Quaternion.Euler( 0.0f, 0.0f, all_level_param.m_initialDir ) * Vector3.right;
			// The timer is set after the delay, so the lifetime counts from when movement starts.
			this.m_selfDestruction.timer = PuzzleSkill.currentLevelParam.m_span;
			m_isActive			= true;
		}
	}
}
