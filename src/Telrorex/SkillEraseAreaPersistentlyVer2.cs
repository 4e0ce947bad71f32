/*
 * Erases touchable pieces overlapping a layer 17 collider every LateUpdate while the river exists,
 * adding one combo on the first erasing frame after each pop from the pool. Awake picks the
 * search: with m_collider set, search_erase_piece_detail counts only that collider and only while
 * it moves faster than 1 unit per second or m_isStay is true; without it,
 * search_erase_piece_simple takes any layer 17 overlap every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Telrorex {
	/// <summary>
	/// スキル：持続範囲消去 - アクティブ処理 - ver2
	/// </summary>
	public class SkillEraseAreaPersistentlyVer2 : MonoBehaviour {
		// ****************************************************************
		// editor public
		// ----------------------------------------------------------------
		public Collider2D	m_collider	= null;
		/// <summary>
		/// When true, the detail search erases even while the collider is still.
		/// </summary>
		public bool			m_isStay	= false;

		// ****************************************************************
		// private
		// ----------------------------------------------------------------
		private Func<List<PuzzlePiece>> m_searchErasePieceFunc;
		/// <summary>
		/// Cleared on each pop so the first LateUpdate records the collider's starting position.
		/// </summary>
		private bool			m_isInitialized	= false;
		private bool			m_isAddCombo	= false;
		/// <summary>
		/// Position from the last detail search, used to measure how far the collider moved.
		/// </summary>
		private Vector3			m_colliderPosOld	= Vector3.zero;

		// ****************************************************************
		// function
		// ----------------------------------------------------------------
		/// <summary>
		/// Awake this instance.
		/// </summary>
		void Awake() {
			if( this.m_collider != null ) {
				this.m_searchErasePieceFunc = search_erase_piece_detail;
			} else {
				this.m_searchErasePieceFunc = search_erase_piece_simple;
			}
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Raises the pop from pool event.
		/// </summary>
		void OnPopFromPool() {
			this.m_isInitialized = false;
			this.m_isAddCombo = false;
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start() {
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// LateUpdate this instance.
		/// </summary>
		void LateUpdate() {
			if( PuzzleRiver.Instance == null ) {
				return;
			}
			// 初期化
			if( this.m_isInitialized == false ) {
				if( m_collider != null ) {
					// The first frame thus measures movement from the current position, zero, so
					// that frame erases only with m_isStay.
					this.m_colliderPosOld = this.m_collider.transform.position;
				}
				this.m_isInitialized = true;
			}
			// 消すピースを探索して得点をつけながら消去
			List<PuzzlePiece> eraseList = this.m_searchErasePieceFunc();
			// The detail search returns null on frames it skips.
			if( ( eraseList != null ) && ( eraseList.Count > 0 ) ) {
				float score_ratio = PuzzleSkill.currentScoreRatioBySkill * RuleDefinition.basic.CalcScoreRatio( 1, UiCombo.Count );
				PuzzlePiece.EraseOnSuccessBySkill( eraseList, score_ratio, PuzzlePiece.eScoreDispType.Individual );
				// コンボは初回だけ加算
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

		// ----------------------------------------------------------------
		/// <summary>
		/// 消すピースを探索（単純）
		/// </summary>
		private List<PuzzlePiece> search_erase_piece_simple() {
			List<PuzzlePiece> eraseList = new List<PuzzlePiece>();

			// 塗りつぶされた全ピースについて
			foreach( PuzzlePiece piece in PuzzleRiver.GetTouchablePieceList() ) {
				// Colliderからピースの当たりを取る
				if( Physics2D.OverlapCircle( piece.transform.position, piece.radius, 1 << 17 ) != null ) {
					eraseList.Add( piece );
				}
			}
			return eraseList;
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// 消すピースを探索（詳細）
		/// </summary>
		private List<PuzzlePiece> search_erase_piece_detail() {
			List<PuzzlePiece> eraseList = null;
			Vector3 newPos = this.m_collider.transform.position;
			Vector3 d = newPos - this.m_colliderPosOld;
			// Units per second over one frame, e.g. 0.05 moved in 0.02 s gives 2.5, above the
			// threshold.
			float velocity = d.magnitude / Telrorex.Util.deltaTime;
			// 速度が1m/秒より速いか、止まっていたら
			if( ( velocity > 1f ) || ( this.m_isStay == true ) ) {
				eraseList = new List<PuzzlePiece>();
				// 全ピースのコライダー検査
				foreach( PuzzlePiece piece in PuzzleRiver.GetTouchablePieceList() ) {
					// Colliderからピースの当たりを取る
					if( Physics2D.OverlapCircle( piece.transform.position, piece.radius, 1 << 17 ) == this.m_collider ) {
						// 得点をつけて消去
						eraseList.Add( piece );
					}
				}
			}
			// Updated whether or not the frame searched, so the speed always spans a single frame.
			this.m_colliderPosOld = newPos;
			return eraseList;
		}
	}
}
