/*
 * Erases pieces touched by any of several colliders that animation events switch on and off by
 * index. Each frame, unless the river is missing or the game is paused, every touchable piece
 * whose circle overlaps an active entry's collider on layer 17 is erased with the skill score
 * ratio. EraseInitialize turns every collider off and lets the next erasing frame add one combo
 * again; until then later frames add none.
 */
using UnityEngine;
using System;

namespace Telrorex {
	/// <summary>
	/// スキル：持続範囲消去 - アクティブ処理 - 複数対応
	/// </summary>
	public class SkillEraseAreaPersistentlyMulti_AnimEvent : MonoBehaviour {
		// ****************************************************************
		// define
		// ----------------------------------------------------------------
		[Serializable]
		public class collider_param_t {
			/// <summary>
			/// Compared against the collider Physics2D reports for each piece's circle.
			/// </summary>
			public Collider2D	m_collider	= null;
			/// <summary>
			/// Left out of serialization, so it starts false and only EraseBegin turns it on.
			/// </summary>
			[NonSerialized]
			public bool			m_isActive	= false;
		}

		// ****************************************************************
		// editor public
		// ----------------------------------------------------------------
		public collider_param_t[]	m_colliderParamArray = null;

		// ****************************************************************
		// private
		// ----------------------------------------------------------------
		private bool				m_isAddCombo = false;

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
			if( PuzzleRiver.Instance == null ) {
				return;
			}
			// Nothing is erased while paused, even with colliders active.
			if( Framework.PauseManager.isPaused == true ) {
				return;
			}
			// Stays null until a hit, so a frame with no hit does no erasing and adds no combo.
			System.Collections.Generic.List<PuzzlePiece> eraseList = null;
			// 発動中のコライダーについて
			foreach( var param in this.m_colliderParamArray ) {
				if( param.m_isActive == false ) {
					continue;
				}
				// 塗りつぶされた全ピースについて
				foreach( PuzzlePiece piece in PuzzleRiver.GetTouchablePieceList() ) {
					// Colliderからピースの当たりを取る
					if( Physics2D.OverlapCircle( piece.transform.position, piece.radius, 1 << 17 ) == param.m_collider ) {
						// A piece counts only when the single collider OverlapCircle returns on
						// layer 17 is this entry's collider.
						if( eraseList == null ) {
							eraseList = new System.Collections.Generic.List<PuzzlePiece>();
						}
						// 得点をつけて消去
						eraseList.Add( piece );
					}
				}
			}
			// 消去
			if( eraseList != null ) {
				// Uses the combo count before any increment in this frame.
				float		score_ratio = PuzzleSkill.currentScoreRatioBySkill * RuleDefinition.basic.CalcScoreRatio( 1, UiCombo.Count );
				PuzzlePiece.EraseOnSuccessBySkill( eraseList, score_ratio, PuzzlePiece.eScoreDispType.Individual );
				if( m_isAddCombo == false ) {
					UiCombo.Increment();
					m_isAddCombo = true;
				}
			}
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		void OnDestroy() {
		}

		// ****************************************************************
		// public - functions
		// ----------------------------------------------------------------
		/// <summary>
		/// 消去処理初期化
		/// </summary>
		public void EraseInitialize() {
			Array.ForEach( m_colliderParamArray, p => p.m_isActive = false );
			m_isAddCombo = false;
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// 消去処理開始
		/// </summary>
		/// <param name="in_idx">含意のIndex</param>
		public void EraseBegin( int in_idx ) {
			// Out-of-range indexes are ignored here and in EraseEnd.
			if( ( 0 <= in_idx ) && ( in_idx < this.m_colliderParamArray.Length ) ) {
				this.m_colliderParamArray[ in_idx ].m_isActive = true;
			}
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// 消去処理終了
		/// </summary>
		/// <param name="in_idx">含意のIndex</param>
		public void EraseEnd( int in_idx ) {
			if( ( 0 <= in_idx ) && ( in_idx < this.m_colliderParamArray.Length ) ) {
				this.m_colliderParamArray[ in_idx ].m_isActive = false;
			}
		}
	}
}
