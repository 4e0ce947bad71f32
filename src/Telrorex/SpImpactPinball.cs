/*
 * Special-piece pinball. Begin spawns the pooled effect on the MiddleLow panel and sets its
 * position, direction, score ratio and the rule's pinball span. Each unpaused Update steps it by
 * direction times speed times frame time. It reflects any axis that would cross the move limits
 * inset by the rule radius. It then erases touchable pieces along this frame's path and adds them
 * to the combo. When the span runs out, it plays the clear sound, forces destruction and flags the
 * tutorial.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework;
using Telrorex.sound;

namespace Telrorex
{
	public class SpImpactPinball : MonoBehaviour
	{
		private SelfDestruction m_selfDestruction;
		private Vector2 m_moveDirection;
		private float m_scoreRatio;
		private float m_timer;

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

			// Update does nothing until both the rule definition and UI position instances exist.
			if (RuleDefinition.Instance == null)
			{
				return;
			}

			if (UiPosition.Instance == null)
			{
				return;
			}

			RuleDefinition.piece_t.pinball_param_t param_pinball = RuleDefinition.Instance.m_piece.m_pinballParam;
			Vector2 before_pos = transform.position;
			Vector2 after_pos = before_pos;
			// Begin stores the direction as given, so its length scales the step; speed 5, length
			// 1 and 0.02 s give a 0.1 step.
			Vector2 move_vector = m_moveDirection * (param_pinball.m_speed * Util.deltaTime);

			bool is_bound = false;

			after_pos += move_vector;

			// 左右反射
			if (after_pos.x < UiPosition.MoveLimit.leftTop.position.x + param_pinball.m_radius || after_pos.x > UiPosition.MoveLimit.rightBottom.position.x - param_pinball.m_radius)
			{
				m_moveDirection.x = -m_moveDirection.x;
				is_bound = true;
			}

			// 上下反射
			if (after_pos.y > UiPosition.MoveLimit.leftTop.position.y - param_pinball.m_radius || after_pos.y < UiPosition.MoveLimit.rightBottom.position.y + param_pinball.m_radius)
			{
				m_moveDirection.y = -m_moveDirection.y;
				is_bound = true;
			}

			after_pos = UiPosition.MoveLimit.Modify(before_pos, after_pos, param_pinball.m_radius);

			transform.position = after_pos;

			if (is_bound)
			{
				CriSeManager<eSE_ID>.Play(eSE_ID.puzzle_sp_piece_pinball);
			}

			// 移動してくるピースの消滅チェック
			List<PuzzlePiece> TouchablePieceList = PuzzleRiver.GetTouchablePieceList(before_pos, after_pos, param_pinball.m_radius);
			if (TouchablePieceList.Count > 0)
			{
				PuzzlePiece.EraseOnSuccess(TouchablePieceList, m_scoreRatio * RuleDefinition.basic.CalcScoreRatio(1, UiCombo.Count), PuzzleContainer.GetPrefab(PuzzleContainer.ePrefab.EfcErase), PuzzlePiece.eScoreDispType.Individual, 0);
				UiCombo.Add(TouchablePieceList.Count);

				PuzzleTutorialManager.isSpecialPieceExplode = true;
			}

			m_timer -= Util.deltaTime;

			// 終了
			if (m_timer <= 0.0f)
			{
				CriSeManager<eSE_ID>.Play(eSE_ID.puzzle_sp_piece_clear);
				m_selfDestruction.ForceDestruction();

				PuzzleTutorialManager.isSpecialPieceImpactFinish = true;
			}
		}

		private void OnDestroy()
		{
		}

		public static void Begin(Vector3 in_position, Vector2 in_moveDirection, float in_scoreRatio)
		{
			GameObject go = PuzzleContainer.CreateByPool(PuzzleContainer.ePrefab.UiEfcPinball, PoolManager.ePOOL_TYPE.OBJECT, UiManager.ePanel.MiddleLow);
			SpImpactPinball spImpactPinball = go.GetComponent<SpImpactPinball>();

			go.transform.position = in_position;
			spImpactPinball.m_moveDirection = in_moveDirection;
			spImpactPinball.m_scoreRatio = in_scoreRatio;
			spImpactPinball.m_timer = RuleDefinition.piece.m_pinballParam.m_span;

			go.SetActive(false);    // このタイミングで必ず一度PushToPoolを処理させる
			go.SetActive(true);
		}
	}
}
