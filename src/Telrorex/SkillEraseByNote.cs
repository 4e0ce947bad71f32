/*
 * This random-piece skill, on Initialize, also hands the selected piece to its animation event,
 * which erases that piece and drives the sweep erasing.
 */
using UnityEngine;

namespace Telrorex {
	/**
	 * @brief	ランダムで指定された消去範囲のうち、ランダムでコマを指定する
	 */
	public class SkillEraseByNote : SkillSelectRandomPiece {
		public SkillEraseByNote_AnimEvent m_animEvent;

		//============================================================================================
		/**
		 * @brief	初期化する
		 */
		public override void Initialize( PuzzlePiece in_selectPiece ) {
			base.Initialize( in_selectPiece );

			m_animEvent.Initialize( in_selectPiece );
		}
	}
}
