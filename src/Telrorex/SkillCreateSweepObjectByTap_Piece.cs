/*
 * Moving sweep piece: each frame it steps along m_speed, erases every sweepable piece within
 * m_radius of the path between its old and new positions, and removes itself once it no longer
 * touches UiPosition.MoveLimit. SetDirection must be called after creation to give it a velocity.
 * The first erasing frame after each pop from the pool adds one combo; later hits in the same life
 * add none.
 */
using UnityEngine;
using Framework;
using System.Collections.Generic;

namespace Telrorex {
	/// <summary>
	/// スキル：掃討オブジェクト作成（連続タップ対応） - 掃討オブジェクトのピース処理
	/// </summary>
	public class SkillCreateSweepObjectByTap_Piece : MonoBehaviour {
		// ****************************************************************
		// editor public
		// ----------------------------------------------------------------
		public Transform m_centerTransform;			//!< 中心位置
		/// <summary>
		/// Its distance from m_centerTransform sets m_radius in Start.
		/// </summary>
		public Transform m_radiusAnchorTransform;	//!< 半径のアンカー

		// ----------------------------------------------------------------
		private SelfDestructionBase	m_selfDestruction	= null;
		private Vector3				m_speed;
		private float				m_radius;
		private bool				m_isAddCombo;

		// ****************************************************************
		// function
		// ----------------------------------------------------------------
		/// <summary>
		/// Awake this instance.
		/// </summary>
		void Awake() {
			this.m_selfDestruction = GetComponent<SelfDestructionBase>();
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start() {
			// Computed once per instance in Start, so a reused pooled object keeps the radius from
			// its first start.
			this.m_radius = ( this.m_radiusAnchorTransform.position - this.m_centerTransform.position ).magnitude;
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Update this instance.
		/// </summary>
		void Update() {
			// Without a river there is nothing to erase, and the piece does not move.
			if( PuzzleRiver.Exists == false ) {
				return;
			}

			Vector3 old_pos = transform.position;
			// The step scales with frame time, e.g. speed (0, 5, 0) at 0.02 s moves 0.1 upward.
			transform.position += m_speed * Telrorex.Util.deltaTime;
			// 削除判定
			List<PuzzlePiece> erase_piece_list = PuzzleRiver.GetSweepPieceList( old_pos, transform.position, m_radius );
			if( erase_piece_list.Count > 0 ) {
				// ピース消去
				PuzzlePiece.EraseOnSuccessBySkill( erase_piece_list, PuzzleSkill.currentScoreRatioBySkill * RuleDefinition.basic.CalcScoreRatio( 1, UiCombo.Count ), PuzzlePiece.eScoreDispType.Individual );
				if( this.m_isAddCombo == false ) {
					UiCombo.Increment();
					this.m_isAddCombo = true;
				}
			}
			if( UiPosition.MoveLimit.IsContact( this.transform.position, this.m_radius ) == false ) {
				// Checked after erasing, so the final step still clears pieces before removal.
				this.m_selfDestruction.ForceDestruction();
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
		/// 移動方向を設定
		/// </summary>
		public void SetDirection( float in_degree ) {
			this.SetDirection( in_degree, PuzzleSkill.currentAllLevelParam.m_createSweepObjectByTapAllLevelParam.m_speed );
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// 移動方向と速度を設定
		/// </summary>
		public void SetDirection( float in_degree, float in_speed ) {
			Quaternion	quaternion	= Quaternion.Euler( 0f, 0f, in_degree );
			// Rotates the x axis by in_degree about z: 0 points right and 90 points up, e.g. 90
			// with speed 5 gives (0, 5, 0).
			this.m_speed = quaternion * Vector3.right * in_speed;
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Raises the pop from pool event.
		/// </summary>
		void OnPopFromPool() {
			// Resets the combo flag so each reuse can add one combo again.
			this.m_isAddCombo = false;
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Raises the push to pool event.
		/// </summary>
		void OnPushToPool() {
		}
	}
}
