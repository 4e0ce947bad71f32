/*
 * Splits the piece in m_srcPiece into smaller pieces, using the current skill level's count and
 * the shared appearance radius, and can play a sound.
 */
using UnityEngine;

namespace Telrorex {
	/// <summary>
	/// スキル：ピース分裂消去 - アクティブ処理
	/// </summary>
	public class SkillChangeMicroPiece : MonoBehaviour {
		// ****************************************************************
		// editor public
		// ----------------------------------------------------------------
		public PuzzlePiece		m_srcPiece;
		/// <summary>
		/// When true, ChangeMicroPiece plays skill_015 after the split.
		/// </summary>
		public bool				m_isPlaySE = false;

		// ****************************************************************
		// function
		// ----------------------------------------------------------------
		/// <summary>
		/// Change micro piece.
		/// </summary>
		public void ChangeMicroPiece() {
			// With no piece set the call does nothing, so repeated calls split the piece only
			// once.
			if( this.m_srcPiece != null ) {
				SkillData.MicroPieceAllLevelParam	allLevelParam = PuzzleSkill.currentAllLevelParam.m_microPieceAllLevelParam;
				SkillData.MicroPieceParam			eachLevelParam = PuzzleSkill.currentLevelParam.m_microPieceParam;

				PuzzleRiver.ChangeMicroPiece( this.m_srcPiece, eachLevelParam.m_microNum, allLevelParam.m_appearanceRadius );

				m_srcPiece = null; //二重消去防止

				if( this.m_isPlaySE == true ) {
					Framework.CriSeManager<sound.eSE_ID>.Play( sound.eSE_ID.skill_015 );
				}
			}
		}
	}
}
