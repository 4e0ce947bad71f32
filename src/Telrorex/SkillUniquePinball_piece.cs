/*
 * One pinball created by SkillUniquePinball_board. It stays still until launched by its own flick,
 * by the board picking it, or by the board's destruction with a random direction. A launch
 * reparents it to the MiddleLow panel, starts m_moveTimer from the all-level pinball span,
 * measures the radius from m_center to m_radiusAnchor, and plays the skill sound. While the timer
 * runs, OnUpdate moves it and bounces it off the move limits. It also erases touchable pieces
 * along its path and adds their count to the combo. When time runs out it forces its own
 * destruction.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework;
using Telrorex.sound;

namespace Telrorex
{
	public class SkillUniquePinball_piece : SkillTouchBoardBase
	{
		[Header("- SkillUniquePinball_piece")]
		public Transform m_center;
		public Transform m_radiusAnchor;

		private SelfDestructionBase m_selfDestruction;

		private float m_radius;
		private SkillUniquePinball_board m_board;

		private Vector2 m_moveDirection;
		private float m_moveTimer;

		private string m_seStr = string.Empty;

		private void Awake()
		{
			m_selfDestruction = GetComponent<SelfDestructionBase>();
			// The sound name is the current skill id padded to three digits, so id 7 gives
			// skill_007.
			m_seStr = string.Format("skill_{0:d3}", PorthosComm.currentSkillId);
		}

		public void Initialize(SkillUniquePinball_board in_board)
		{
			m_board = in_board;
		}

		public void ForceMoveStart()
		{
			init_move_common();
			init_random_move_direction();
		}

		public void ForceMoveStart(Vector2 in_moveDirection)
		{
			init_move_common();
			init_move_direction(in_moveDirection);
		}

		protected override void OnPopFromPool()
		{
			base.OnPopFromPool();
			m_moveTimer = 0.0f;
		}

		protected override void OnPushToPool()
		{
			base.OnPushToPool();
		}

		protected override void OnUpdate()
		{
			if (m_moveTimer > 0.0f)
			{
				move_unique_pinball();      // ピンボール処理
			}
		}

		private void init_move_common()
		{
			m_moveTimer = PuzzleSkill.currentAllLevelParam.m_createUniquePinballAllLevelParam.m_pinballSpan;
			// Moves it from the board's spawn transform onto the MiddleLow panel; local scale is
			// reset for the new parent.
			transform.parent = UiManager.Instance.GetPanel(UiManager.ePanel.MiddleLow).transform;
			transform.localScale = Vector3.one;
			m_radius = Vector3.Distance(m_center.position, m_radiusAnchor.position);

			SeManagerBase.Play(m_seStr);
		}

		private void init_move_direction(Vector2 in_moveDir)
		{
			m_moveDirection = in_moveDir.normalized;

			// 一定以下の速度なら初期化する
			if (m_moveDirection.sqrMagnitude < 0.9025f)
			{
				init_random_move_direction();
			}
		}

		private void init_random_move_direction()
		{
			m_moveDirection = Quaternion.Euler(0.0f, 0.0f, Util.SimpleRandomItem(PuzzlePiece.c_pinball_default_angle_array)) * Vector2.right;
		}

		protected override bool IsForceRelease(Vector2 in_moveDir)
		{
			RuleDefinition.piece_t.pinball_param_t param_pinball = RuleDefinition.Instance.m_piece.m_pinballParam;
			bool release = in_moveDir.magnitude >= param_pinball.m_flipSensitivity * Util.deltaTime;

			return release;
		}

		protected override void OnRelease(Vector2 in_moveDir)
		{
			init_move_common();
			init_move_direction(in_moveDir);

			// The board stops tracking this pinball and ends the impact if it was the last one.
			m_board.ReleasePinballObj(this.gameObject);
		}

		private void move_unique_pinball()
		{
			RuleDefinition.piece_t.pinball_param_t param_pinball = RuleDefinition.Instance.m_piece.m_pinballParam;

			Vector2 before_pos = transform.position;
			Vector2 after_pos = before_pos;
			Vector2 move_vector = m_moveDirection * (param_pinball.m_speed * Util.deltaTime);

			bool is_bound = false;

			after_pos += move_vector;

			// 左右反射
			if (after_pos.x < UiPosition.MoveLimit.leftTop.position.x + m_radius || after_pos.x > UiPosition.MoveLimit.rightBottom.position.x - m_radius)
			{
				// Each axis flips on its own, so a corner hit reverses both. The limits are inset
				// by the radius, so the ball's edge rather than its center bounces.
				m_moveDirection.x = -m_moveDirection.x;
				is_bound = true;
			}

			// 上下反射
			if (after_pos.y > UiPosition.MoveLimit.leftTop.position.y - m_radius || after_pos.y < UiPosition.MoveLimit.rightBottom.position.y + m_radius)
			{
				m_moveDirection.y = -m_moveDirection.y;
				is_bound = true;
			}

			after_pos = UiPosition.MoveLimit.Modify(before_pos, after_pos, m_radius);

			transform.position = after_pos;

			if (is_bound)
			{
				CriSeManager<eSE_ID>.Play(eSE_ID.puzzle_sp_piece_pinball);
			}

			// 移動してくるピースの消滅チェック
			List<PuzzlePiece> touchable_piece_list = PuzzleRiver.GetTouchablePieceList(before_pos, after_pos, param_pinball.m_radius);
			if (touchable_piece_list.Count > 0)
			{
				float scoreRatio = PuzzleSkill.currentScoreRatioBySkill * RuleDefinition.basic.CalcScoreRatio(1, UiCombo.Count);

				PuzzlePiece.EraseOnSuccessBySkill(touchable_piece_list, scoreRatio, PuzzlePiece.eScoreDispType.Individual, 0, true);
				UiCombo.Add(touchable_piece_list.Count);
			}

			m_moveTimer -= Util.deltaTime;

			// 終了
			if (m_moveTimer <= 0.0f)
			{
				CriSeManager<eSE_ID>.Play(eSE_ID.puzzle_sp_piece_clear);
				m_selfDestruction.ForceDestruction();
			}
		}
	}
}
