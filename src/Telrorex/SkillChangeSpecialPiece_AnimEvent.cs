/*
 * Replaces a chosen piece with a special piece: SetSrcPiece locks the piece against touch and
 * stores its position, EraseSrcPiece removes it once, and CreateDstPiece requests a random special
 * kind at the stored position.
 */
using UnityEngine;

namespace Telrorex {
	/// <summary>
	/// スキル：ランダムでスキルピースに変更の変更対象ピース演出
	/// </summary>
	public class SkillChangeSpecialPiece_AnimEvent : MonoBehaviour {
		// ****************************************************************
		// variable
		// ----------------------------------------------------------------
		private PuzzlePiece	m_srcPiece;
		/// <summary>
		/// Kept apart from m_srcPiece so that CreateDstPiece can still place the new piece after
		/// EraseSrcPiece has cleared the reference.
		/// </summary>
		private Vector3	m_position;

		// ****************************************************************
		// function
		// ----------------------------------------------------------------
		/// <summary>
		/// 変更対象のピースを設定
		/// </summary>
		public void SetSrcPiece( PuzzlePiece in_piece ) {
			// in_piece must not be null, as it is used at once.
			m_srcPiece = in_piece;
			m_srcPiece.SetCannnotTouch( true );
			m_position = m_srcPiece.transform.position;
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// 変更対象のピースの消去
		/// </summary>
		public void EraseSrcPiece() {
			if( m_srcPiece != null ) {
				m_srcPiece.EraseImmediate();
				m_srcPiece = null;
			}
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// 変更後のピースの作成
		/// </summary>
		public void CreateDstPiece() {
			if( PuzzleRiver.Instance != null ) {
				SkillData.ChangeSpecialPieceAllLevelParam allLevelParam = PuzzleSkill.currentAllLevelParam.m_changeSpecialPieceAllLevelParam;
				PieceParam.eSpecialKindID kindId = allLevelParam.m_specialKindIDArray.SimpleRandomItem();
				// Creates one piece of a kind drawn at random from m_specialKindIDArray.
				PuzzleRiver.CreateSpecialPieceReqByAbility( kindId, 1, m_position, false );
			}
		}
	}
}
