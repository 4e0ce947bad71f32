/*
 * Special-piece magnet. The static Begin spawns the pooled magnet effect on the MiddleLow panel
 * and hands it the touchable pieces within the rule's magnet range of a position. The private
 * begin marks those pieces as magnet targets, or sets the timer to 0.5 when there are none. Update
 * skips while paused and calls PuzzlePiece.MagnetMove every frame. On success it erases the pieces
 * with the erase effect, adds their count to the combo, plays the clear sound, requests
 * destruction and flags the tutorial.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework;
using Telrorex.sound;

namespace Telrorex
{
	public class SpImpactMagnet : MonoBehaviour
	{
		private SelfDestruction m_selfDestruction;
		private float m_scoreRatio;
		private List<PuzzlePiece> m_pieceList = new List<PuzzlePiece>();
		private HashSet<MagnetReactData> m_reactDataHash = new HashSet<MagnetReactData>();

		private void Awake()
		{
			m_selfDestruction = GetComponent<SelfDestruction>();
		}

		private void Start()
		{
		}

		private void Update()
		{
			if (PauseManager.isPaused)
			{
				return;
			}

			if (m_pieceList.Count == 0)
			{
				return;
			}

			RuleDefinition.piece_t.magnet_param_t param_magnet = RuleDefinition.Instance.m_piece.m_magnetParam;
			bool is_successed = PuzzlePiece.MagnetMove(m_pieceList, transform.position, param_magnet.m_moveSpeed, m_reactDataHash);

			if (is_successed)
			{
				PuzzlePiece.EraseOnSuccess(m_pieceList, m_scoreRatio * RuleDefinition.basic.CalcScoreRatio(1, UiCombo.Count), PuzzleContainer.GetPrefab(PuzzleContainer.ePrefab.EfcErase), PuzzlePiece.eScoreDispType.Integrate, 0);
				UiCombo.Add(m_pieceList.Count);
				m_pieceList.Clear();

				CriSeManager<eSE_ID>.Play(eSE_ID.puzzle_sp_piece_clear);
				m_selfDestruction.DestroyReq();

				PuzzleTutorialManager.isSpecialPieceImpactFinish = true;
			}
		}

		private void OnDestroy()
		{
		}

		public static void Begin(Vector2 in_position, float in_scoreRatio)
		{
			RuleDefinition.piece_t.magnet_param_t param_magnet = RuleDefinition.Instance.m_piece.m_magnetParam;
			GameObject go = PuzzleContainer.CreateByPool(PuzzleContainer.ePrefab.UiEfcMagnet, PoolManager.ePOOL_TYPE.OBJECT, UiManager.ePanel.MiddleLow);
			SpImpactMagnet spImpactMagnet = go.GetComponent<SpImpactMagnet>();
			List<PuzzlePiece> pieceList = PuzzleRiver.GetTouchablePieceList(in_position, param_magnet.m_range);
			spImpactMagnet.begin(in_position, pieceList, in_scoreRatio);
		}

		private void begin(Vector2 in_position, List<PuzzlePiece> in_pieceList, float in_scoreRatio)
		{
			transform.position = in_position;

			if (in_pieceList.Count > 0)
			{
				// m_pieceList takes the query result, and its non-empty state is what keeps Update
				// working.
				m_pieceList = in_pieceList;

				foreach (PuzzlePiece piece in m_pieceList)
				{
					piece.SetMagnetBombTarget();
				}

				PuzzleTutorialManager.isSpecialPieceExplode = true;
			}
			else
			{
				m_pieceList.Clear();
				m_selfDestruction.timer = 0.5f;
			}

			m_scoreRatio = in_scoreRatio;
			// Reaction data left from an earlier use of this pooled instance is dropped before
			// moving starts.
			m_reactDataHash.Clear();

			CriSeManager<eSE_ID>.Play(eSE_ID.puzzle_sp_piece_magnet);
		}
	}
}
