/*
 * A pooled eraser moves at a fixed velocity and erases the pieces its circle sweeps over each
 * frame. Update records the old position and steps forward. LateUpdate erases along the segment
 * from that old position to the new one and raises the combo once per Initialize. It returns the
 * object to the pool after the object has stayed outside the movable area for a full second.
 */
using UnityEngine;

namespace Telrorex {
	/**
	 * @brief	スキル・引っ張って消す
	 */
	public class SkillEraseSweep : MonoBehaviour {
		Vector3			m_oldPosition;
		Vector2			m_speed;
		float			m_radius;
		bool			m_isAddCombo;
		static readonly float		c_forceDestructionSpan = 1.0f;
		bool			m_isInside;
		float			m_forceDestructionTimer;

		//============================================================================================
		void Awake() { }

		//============================================================================================
		void Start() { }
		
		//============================================================================================
		void Update() {
			// The position is saved before moving, so LateUpdate sweeps exactly this frame's step.
			m_oldPosition	= transform.position;

			var vec = (Vector3)( m_speed * Util.deltaTime );
			transform.position += vec;
		}

		//============================================================================================
		void LateUpdate() {
			//当たり判定
			var eraseList = PuzzleRiver.GetTouchablePieceList( m_oldPosition, transform.position, m_radius );
			if( eraseList.Count > 0 ) {
				//共通処理
				PuzzlePiece.EraseOnSuccessBySkill( eraseList, PuzzleSkill.currentScoreRatioBySkill * RuleDefinition.basic.CalcScoreRatio( 1, UiCombo.Count ), PuzzlePiece.eScoreDispType.Individual );

				//コンボ数をインクリメント
				if( m_isAddCombo ) {
					UiCombo.Increment();
					m_isAddCombo = false;
				}
			}

			//可動域外から可動域内に入ったか？
			bool isInsideOld	= m_isInside;
			m_isInside			= UiPosition.MoveLimit.IsInside( transform.position, m_radius );

			//画面外（可動域外）なら破棄リクエスト
			if( isInsideOld == false && m_isInside == false ) {
				// Time counts only while both the previous and the current frame are outside;
				// coming back inside resets it. At 60 fps that means about 60 frames outside.
				m_forceDestructionTimer += Util.deltaTime;
				if( m_forceDestructionTimer >= c_forceDestructionSpan ) {
					Framework.PoolManager.PushInstance( gameObject );
				}
			}
			else {
				m_forceDestructionTimer = 0.0f;
			}
		}
		void OnDestroy() { }

		//============================================================================================
		public void Initialize( Vector2 in_position, Vector2 in_speed, float in_radius ) {
			transform.position	= m_oldPosition = in_position;
			m_speed					= in_speed;
			m_radius				= in_radius;
			m_isAddCombo			= true;
			// Starting as outside means an eraser spawned off-screen begins counting at once.
			m_isInside				= false;
			m_forceDestructionTimer	= 0.0f;
			transform.localScale	= Vector3.one;
		}
	}
}
