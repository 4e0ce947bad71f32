/*
 * Gathers a set of pieces in Begin, then passes them, this object's position and the all-level
 * speed to PuzzlePiece.MagnetMove every frame, reusing m_reactDataHash across frames. When
 * MagnetMove reports success, the pieces are turned into a special piece at their average position
 * and erased. With an anchor, the set is the touchable pieces within the center-to-anchor
 * distance. Without one, it is the touchable pieces whose position overlaps a collider on the
 * given layer mask.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework;
using Telrorex.sound;

namespace Telrorex
{
	[RequireComponent(typeof(SelfDestructionBase))]
	public class SkillMagnetByEffect : MonoBehaviour
	{
		public Transform m_centerTransform;
		public Transform m_radiusAnchor;

		private SelfDestructionBase m_selfDestruction;

		private List<PuzzlePiece> m_pieceList = new List<PuzzlePiece>();
		private HashSet<MagnetReactData> m_reactDataHash = new HashSet<MagnetReactData>();

		private void Awake()
		{
			m_selfDestruction = GetComponent<SelfDestructionBase>();
		}

		private void Start()
		{
		}

		private void Update()
		{
			if (m_pieceList.Count <= 0)
			{
				return;
			}

			SkillData.MagnetByEffectAllLevelParam param = PuzzleSkill.currentAllLevelParam.m_magnetByEffectAllLevelParam;

			bool is_successed = PuzzlePiece.MagnetMove(m_pieceList, transform.position, param.m_speed, m_reactDataHash);

			if (is_successed)
			{
				// てきとーに特殊ピース化
				PuzzleRiver.CreateSpecialPieceReq(m_pieceList, eCreateSpecialPiecePosition.Average);

				// 動かし結果次第では消すようにする
				PuzzlePiece.EraseOnSuccessBySkill(m_pieceList, PuzzleSkill.currentScoreRatioBySkill * RuleDefinition.basic.CalcScoreRatio(1, UiCombo.Count), PuzzlePiece.eScoreDispType.Integrate, 0, true);
				UiCombo.Increment();
				// Emptying the list makes Update return early until the destruction request
				// completes.
				m_pieceList.Clear();

				m_selfDestruction.DestroyReq();
			}
		}

		private void OnDestroy()
		{
		}

		public void Begin()
		{
			if (PuzzleRiver.Instance == null)
			{
				return;
			}

			m_pieceList.Clear();

			if (m_radiusAnchor != null)
			{
				// 範囲が指定されていたらそれで絞り込むよ
				float radius = Vector3.Distance(m_centerTransform.position, m_radiusAnchor.transform.position);
				// The cleared list is replaced by the list the query returns.
				m_pieceList = PuzzleRiver.GetTouchablePieceList(m_centerTransform.position, radius);
			}
			else
			{
				// 範囲が指定されていない場合はタッチできるもの全部から近いものを探す
				foreach (PuzzlePiece piece in PuzzleRiver.GetTouchablePieceList())
				{
					if (Physics2D.OverlapPoint(piece.transform.position, 131072) != null)
					{
						m_pieceList.Add(piece);
					}
				}
			}

			// 収集対象指定
			if (m_pieceList.Count > 0)
			{
				m_pieceList.ForEach(p => p.SetMagnetBombTarget());
			}
			else
			{
				// With nothing to pull, the effect's timer is set to 1.0 so it expires without
				// acting.
				m_selfDestruction.timer = 1.0f;
			}
		}
	}
}
