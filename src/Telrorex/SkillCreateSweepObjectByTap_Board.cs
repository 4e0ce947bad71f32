/*
 * Board that spawns one sweep piece per touch, each at a spot and angle drawn from
 * m_randomCreateTransform and m_randomDirection and moving at the default speed. A touch also
 * fires the animator's tapReq trigger and restarts m_repeatTimer, which OnUpdate counts down;
 * IsForceRelease reports true once it has run out. Touches are ignored after removal of this board
 * has been requested.
 */
using UnityEngine;
using Framework;

namespace Telrorex {
	/// <summary>
	/// スキル：掃討オブジェクト作成（連続タップ対応） - 掃討オブジェクトボード処理
	/// </summary>
	public class SkillCreateSweepObjectByTap_Board : SkillTouchBoardBase {
		// ****************************************************************
		// editor public
		// ----------------------------------------------------------------
		[Header( "- SkillCreateSweepObjectByTap_Board" )]
		public float m_repeatSpan;								//!< 同一掃討オブジェクト生成間隔[sec]
		public Animator m_animator;
		public Transform [] m_createPosArray	= null;	//!< 掃討オブジェクト生成位置配列

		// ----------------------------------------------------------------
		private SelfDestructionBase	m_selfDestruction	= null;
		private float				m_repeatTimer		= 0f;
		private Util.no_reappearance_random_ver2_t<Transform>	m_randomCreateTransform = new Util.no_reappearance_random_ver2_t<Transform>();
		private Util.no_reappearance_random_ver2_t<float>	m_randomDirection = new Util.no_reappearance_random_ver2_t<float>();

		// ****************************************************************
		// function
		// ----------------------------------------------------------------
		/// <summary>
		/// Awake this instance.
		/// </summary>
		void Awake() {
			this.m_selfDestruction = GetComponent<SelfDestructionBase>();
			this.m_randomCreateTransform.initialize( this.m_createPosArray );
			// Reads the current skill's direction list, so skill parameters must be ready before
			// this object wakes.
			this.m_randomDirection.initialize( PuzzleSkill.currentAllLevelParam.m_createSweepObjectByTapAllLevelParam.m_directionArray );
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Raises the update event.
		/// </summary>
		protected override void OnUpdate() {
			// Counts down only while positive, so the timer stops at or just below zero.
			if( this.m_repeatTimer > 0f ) {
				this.m_repeatTimer -= Util.deltaTime;
			}
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Raises the touch event.
		/// </summary>
		protected override void OnTouch() {
			if( this.m_selfDestruction.isDestroyRequested == false ) {
				m_animator.SetTrigger("tapReq");

				// E.g. with m_repeatSpan 0.5, IsForceRelease returns false for about half a second
				// after each touch.
				this.m_repeatTimer = this.m_repeatSpan;

				Transform	createTransform = this.m_randomCreateTransform.value;
				GameObject	go = PuzzleContainer.CreateByPool( PuzzleSkill.efcPrefab.m_piece , PoolManager.ePOOL_TYPE.OBJECT, UiManager.ePanel.MiddleLow );
				go.transform.position = createTransform.position;
				// 速度を設定
				SkillCreateSweepObjectByTap_Piece skill_component = go.GetComponent<SkillCreateSweepObjectByTap_Piece>();
				// The one-argument overload uses the speed from the skill's shared parameters.
				skill_component.SetDirection( this.m_randomDirection.value );
			}
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Raises the force release event.
		/// </summary>
		protected override bool IsForceRelease( Vector2 in_moveDir ) {
			return ( this.m_repeatTimer <= 0f );
		}
	}
}
