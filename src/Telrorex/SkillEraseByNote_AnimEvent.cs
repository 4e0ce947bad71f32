/*
 * This is the animation-event side of the note skill. Initialize stores the selected piece and
 * clears the flags. EraseSelectPiece removes that piece directly, at most once. EraseBegin seeds
 * each position's previous point and switches on per-frame erasing. While erasing is on, Update
 * sweeps each position_t from its previous point to its current center, using a radius measured to
 * its anchor. It erases the hits and adds one combo per position until the next Initialize.
 */
using System;
using UnityEngine;

namespace Telrorex {
	/**
	 * @brief	ランダムで指定された消去範囲のうち、ランダムでコマを指定する
	 */
	public class SkillEraseByNote_AnimEvent : MonoBehaviour {
		[Serializable]
		public class position_t {
			public Transform	m_center;			//!< centerのTransformへの参照
			public Transform	m_radiusAnchor;		//!< radiusAnchorのTransformへの参照
			[NonSerialized] public Vector3	m_old;				//!< 消しに使用する座標（１フレーム前）
			[NonSerialized] public float	m_radius;			//!< 消しに使用する半径
			[NonSerialized] public bool		m_isAddCombo;		//!< コンボ数の加算を行ったか
		}

		public position_t[]	m_positionArray;

		PuzzlePiece			m_selectPiece;						//!< スキルで選択したコマ
		bool				m_isErasePiece;						//!< コマを消すかどうか

		//============================================================================================
		void Update() {
			//消去しているなら
			if( m_isErasePiece ) {
				// This is computed once before the loop, so every position in this frame scores
				// with the same combo ratio.
				float score_ratio		= PuzzleSkill.currentScoreRatioBySkill * RuleDefinition.basic.CalcScoreRatio( 1, UiCombo.Count );

				int add_combo_count	= 0;
				Array.ForEach( m_positionArray, position => {
					var center				= position.m_center;
					var normalized_position	= center.position;
					float new_radius		= ( normalized_position - position.m_radiusAnchor.position ).magnitude;
					var sweep_piece_list	= PuzzleRiver.GetSweepPieceList( position.m_old, normalized_position, new_radius );
					if( sweep_piece_list.Count > 0 ) {
						PuzzlePiece.EraseOnSuccessBySkill( sweep_piece_list, score_ratio, PuzzlePiece.eScoreDispType.Individual );

						//コンボの加算処理
						if( !position.m_isAddCombo ) {
							add_combo_count++;
							position.m_isAddCombo = true;
						}
					}

					// This is updated even when nothing was hit, so the next sweep covers only the
					// next frame's movement.
					position.m_old = normalized_position;
				} );

				if( add_combo_count > 0 ) {
					UiCombo.Add( add_combo_count );
				}
			}
		}

		//============================================================================================
		/**
		 * @brief	初期化する
		 */
		public void Initialize( PuzzlePiece in_slectPiece ) {
			m_selectPiece = in_slectPiece;
			Array.ForEach( m_positionArray, position => { position.m_isAddCombo = false; } );
			m_isErasePiece = false;
		}

		//============================================================================================
		/**
		 * @brief	選択したピースを消す
		 */
		public void EraseSelectPiece() {
			// The field is cleared after erasing, so a repeated event call does nothing.
			if ( m_selectPiece != null) {
				m_selectPiece.EraseImmediate();
				m_selectPiece = null;
			}
		}

		//============================================================================================
		/**
		 * @brief	消去を始める
		 */
		public void EraseBegin() {
			// Without this seeding, the first sweep would start from a stale point and could erase
			// along a path the effect never crossed.
			Array.ForEach( m_positionArray, position => { position.m_old = position.m_center.position; } );

			m_isErasePiece	= true;
		}
	}
}
