/*
 * Stores the piece given to Initialize in m_selectPiece for subclasses to read; Initialize is
 * virtual so they can extend it.
 */
using UnityEngine;
using Framework;

namespace Telrorex
{
	public class SkillSelectRandomPiece : MonoBehaviour
	{
		protected PuzzlePiece m_selectPiece;

		public virtual void Initialize(PuzzlePiece in_selectPiece)
		{
			m_selectPiece = in_selectPiece;
		}
	}
}
