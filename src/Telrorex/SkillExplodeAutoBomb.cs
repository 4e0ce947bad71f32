/*
 * Half a second after Begin, plays a match sound and erases every touchable piece within the
 * current level's auto-bomb radius of this object. The score uses the skill score ratio times the
 * combo-based ratio, and the combo rises once. It then requests removal through SelfDestruction
 * when present, and otherwise destroys its GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Framework;
using Telrorex.sound;

namespace Telrorex
{
	public class SkillExplodeAutoBomb : MonoBehaviour
	{
		private void Awake()
		{
		}

		private void Start()
		{
		}

		private void Update()
		{
		}

		private void OnDestroy()
		{
		}

		public void Begin()
		{
			StartCoroutine(coroutine_exec());
		}

		private System.Collections.IEnumerator coroutine_exec()
		{
			yield return new WaitForSeconds(0.5f);

			CriSeManager<eSE_ID>.Play(eSE_ID.puzzle_piece_match1);

			List<PuzzlePiece> erase_piece_list = PuzzleRiver.GetTouchablePieceList(transform.position, PuzzleSkill.currentLevelParam.m_autoBombParam.m_radius);

			if (erase_piece_list.Count > 0)
			{
				PuzzlePiece.EraseOnSuccessBySkill(erase_piece_list, PuzzleSkill.currentScoreRatioBySkill * RuleDefinition.basic.CalcScoreRatio(1, UiCombo.Count), PuzzlePiece.eScoreDispType.Individual, 0, true);
				UiCombo.Increment();
			}

			SelfDestruction self_destruction = GetComponent<SelfDestruction>();

			if (self_destruction != null)
			{
				self_destruction.DestroyReq();
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}
}
