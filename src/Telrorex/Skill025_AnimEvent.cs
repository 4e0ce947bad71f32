/*
 * Animation event that asks the river to create a random special piece kind at the skill level's
 * piece level, at a marker transform's position. It skips the request when the river or container
 * singleton is missing.
 */
using UnityEngine;

using Framework;

namespace Telrorex
{
	public class Skill025_AnimEvent : MonoBehaviour {

		public Transform m_createPosTransform;

		public void CreateSpecialPiece() {
			if (SingletonBase<PuzzleRiver>.Instance == null) {
				return;
			}

			if (SingletonBase<PuzzleContainer>.Instance == null) {
				return;
			}


			SkillData.AddSpecialPieceParam add_special_piece_param = PuzzleSkill.currentLevelParam.m_addSpecialPieceParam;

			PuzzleRiver.CreateSpecialPieceReqByAbility(
				PuzzleContainer.GetRandomSpecialPieceKind (),
				add_special_piece_param.m_pieceLevel,
				m_createPosTransform.position, false);

		}

	}
}
