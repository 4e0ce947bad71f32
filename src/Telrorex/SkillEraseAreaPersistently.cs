using UnityEngine;
using System.Collections.Generic;

namespace Telrorex {
	/// <summary>
	/// スキル：持続範囲消去 - アクティブ処理
	/// </summary>
	public class SkillEraseAreaPersistently : MonoBehaviour {
		// ****************************************************************
		// public - variables
		// ----------------------------------------------------------------
		// ****************************************************************
		// private - variables
		// ----------------------------------------------------------------
		private bool		m_isAddCombo;	//!< コンボ加算済みかどうか

		// ****************************************************************
		// public - functions
		// ----------------------------------------------------------------
		/// <summary>
		/// Awake this instance.
		/// </summary>
		void Awake() {
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Raises the pop from pool event.
		/// </summary>
		void OnPopFromPool() {
			// Lets a reused object add its one combo again.
			m_isAddCombo	= false;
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
			// Nothing is erased while there is no river.
			if( PuzzleRiver.Instance == null ) {
				return;
			}
			// A new list is built each frame. A touchable piece is added when its circle overlaps
			// any collider in layer 17.
			List<PuzzlePiece>	eraseList = new List<PuzzlePiece>();
			// 塗りつぶされた全ピースについて
			foreach( PuzzlePiece piece in PuzzleRiver.GetTouchablePieceList() ) {
				// Colliderからピースの当たりを取る
				if( Physics2D.OverlapCircle( piece.transform.position, piece.radius, 1 << 17 ) != null ) {
					// 消去
					eraseList.Add( piece );
				}
			}

			// 消去
			if( eraseList.Count > 0 ) {
				// The skill ratio is multiplied by the combo ratio. The combo count is read before
				// this object's own increment.
				float	score_ratio = PuzzleSkill.currentScoreRatioBySkill * RuleDefinition.basic.CalcScoreRatio( 1, UiCombo.Count );
				PuzzlePiece.EraseOnSuccessBySkill( eraseList, score_ratio, PuzzlePiece.eScoreDispType.Individual );
				// コンボは初回だけ加算
				if( m_isAddCombo == false ) {
					// Added once per pool use, on the first frame that erases anything.
					UiCombo.Increment();
					m_isAddCombo	= true;
				}
			}
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		void OnDestroy() {
		}
	}
}
