/*
 * Freezes pieces while active and erases them when the object goes back to the pool. Each Update
 * finds touchable pieces whose circle overlaps a collider on the first layer mask, marks them as
 * not flowing and ignoring touch, records them, and spawns a freeze effect on each. OnPushToPool
 * erases the recorded pieces plus any touchable piece overlapping the second mask, raises the
 * combo once, and requests destruction of every stored effect. OnPopFromPool empties both lists so
 * a reused instance starts fresh.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework;
using Telrorex.sound;

namespace Telrorex
{
	public class SkillFreezeBomb : MonoBehaviour
	{
		private List<PuzzlePiece> m_pieceList = new List<PuzzlePiece>();
		private List<SelfDestructionBase> m_selfDestructionList = new List<SelfDestructionBase>();

		private void Awake()
		{
		}

		private void Start()
		{
		}

		private void Update()
		{
			// タッチできるもの全部から近いものを探す
			List<PuzzlePiece> l = new List<PuzzlePiece>();

			foreach (PuzzlePiece piece in PuzzleRiver.GetTouchablePieceList())
			{
				// The overlap uses each piece's own radius, so a piece counts as soon as its
				// circle touches a collider on that mask.
				if (Physics2D.OverlapCircle(piece.transform.position, piece.radius, 131072) != null)
				{
					l.Add(piece);
				}
			}

			foreach (PuzzlePiece piece in l)
			{
				piece.isNotFlow = true;
				piece.isIgnoreTouch = true;

				m_pieceList.Add(piece);

				// 凍らせるエフェクト生成
				{
					GameObject go = PuzzleContainer.CreateByPool(PuzzleSkill.efcPrefab.m_piece, PoolManager.ePOOL_TYPE.OBJECT, UiManager.ePanel.MiddleLow);
					go.transform.position = piece.transform.position;
					go.transform.localScale = Vector3.one;

					SelfDestructionBase self_destruction = go.GetComponent<SelfDestructionBase>();
					m_selfDestructionList.Add(self_destruction);
				}
			}
		}

		private void OnDestroy()
		{
		}

		private void OnPopFromPool()
		{
			m_pieceList.Clear();
			m_selfDestructionList.Clear();
		}

		private void OnPushToPool()
		{
			// Copied so that adding the extra hits below leaves m_pieceList unchanged.
			List<PuzzlePiece> erase_piece_list = new List<PuzzlePiece>(m_pieceList);

			// タッチできるもの全部から近いものを探す
			foreach (PuzzlePiece piece in PuzzleRiver.GetTouchablePieceList())
			{
				if (Physics2D.OverlapCircle(piece.transform.position, piece.radius, 262144) != null)
				{
					erase_piece_list.Add(piece);
				}
			}

			// 消去
			if (erase_piece_list.Count > 0)
			{
				PuzzlePiece.EraseOnSuccessBySkill(erase_piece_list, PuzzleSkill.currentScoreRatioBySkill * RuleDefinition.basic.CalcScoreRatio(1, UiCombo.Count), PuzzlePiece.eScoreDispType.Individual, 0, true);
				UiCombo.Increment();
			}

			m_selfDestructionList.ForEach(sd => sd.DestroyReq());
		}
	}
}
