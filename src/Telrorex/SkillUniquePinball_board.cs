/*
 * Board that spawns pinball pieces and launches the one nearest a flick. Awake picks a set of
 * spawn transforms from the level's pinball count and hooks on_destruction. OnPopFromPool sets the
 * lifetime and creates one pinball per transform, registering each in m_pinballObjList. A touch
 * that starts off any collider on the layer mask arms a flick; on release or a long enough drag,
 * the closest remaining pinball is launched along the drag. ReleasePinballObj drops launched
 * pinballs and ends the skill impact when none remain. On destruction, the rest are launched in
 * random directions.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework;
using Telrorex.sound;

namespace Telrorex
{
	public class SkillUniquePinball_board : SkillTouchBoardBase
	{
		[Header("- SkillUniquePinball_board")]
		public create_position_t[] m_createPositionArray;

		private SelfDestructionBase m_selfDestruction;
		private create_position_t m_createPosition;
		private bool m_isCheckMove;
		private List<GameObject> m_pinballObjList = new List<GameObject>();

		[System.Serializable]
		public class create_position_t
		{
			public Transform[] m_transformArray;
		}

		private void Awake()
		{
			m_selfDestruction = GetComponent<SelfDestructionBase>();
			m_selfDestruction.onDestruction += on_destruction;

			int pinballNum = PuzzleSkill.currentLevelParam.m_createUniquePinballParam.m_pilballNum;
			// A count of 1 uses entry 0. Counts past the array use the last entry and counts of 0
			// or below use the first, so 5 with three entries gives index 2.
			int index = Mathf.Clamp(pinballNum - 1, 0, m_createPositionArray.Length - 1);
			m_createPosition = m_createPositionArray[index];
		}

		public void ReleasePinballObj(GameObject in_go)
		{
			m_pinballObjList.Remove(in_go);

			if (m_pinballObjList.Count <= 0)
			{
				PuzzleSkill.ForceImpactFinish();
			}
		}

		protected override void OnPopFromPool()
		{
			base.OnPopFromPool();

			m_selfDestruction.timer = PuzzleSkill.currentLevelParam.m_span;

			// ピンボールの生成
			GameObject pinball_prefab = PuzzleSkill.efcPrefab.m_piece;
			foreach (Transform t in m_createPosition.m_transformArray)
			{
				GameObject pinball_go = PuzzleContainer.CreateByPool(pinball_prefab, PoolManager.ePOOL_TYPE.OBJECT, t);
				pinball_go.transform.localPosition = Vector3.zero;
				pinball_go.transform.localScale = Vector3.one;

				SkillUniquePinball_piece piece = pinball_go.GetComponent<SkillUniquePinball_piece>();
				piece.Initialize(this);

				m_pinballObjList.Add(pinball_go);
			}
		}

		protected override void OnPushToPool()
		{
			base.OnPushToPool();
		}

		protected override void OnTouch()
		{
			Vector2 touch_origin = touchOrigin;
			Collider2D col = Physics2D.OverlapPoint(touch_origin, 131072);

			// ピースタッチしてなかったら移動チェックを開始
			if (col == null)
			{
				m_isCheckMove = true;
			}
		}

		protected override void OnMove(Vector2 in_moveDir)
		{
		}

		protected override void OnRelease(Vector2 in_moveDir)
		{
			Vector2 touch_origin = touchOrigin;

			if (m_isCheckMove && m_pinballObjList.Count > 0)
			{
				// タッチした座標に一番近いピンボールを起動させる
				GameObject closest_pinball_go = null;
				float closest_distance = 0.0f;

				for (int i = 0; i < m_pinballObjList.Count; i++)
				{
					GameObject pinball_go = m_pinballObjList[i];
					Vector2 pinball_origin = pinball_go.transform.position;
					// Squared distances are enough to compare. The first pinball seeds the
					// minimum, and ties keep the earlier one.
					float c = (pinball_origin - touch_origin).sqrMagnitude;

					if (i == 0)
					{
						closest_pinball_go = pinball_go;
						closest_distance = c;
					}
					else if (c < closest_distance)
					{
						closest_pinball_go = pinball_go;
						closest_distance = c;
					}
				}

				if (closest_pinball_go != null)
				{
					SkillUniquePinball_piece piece = closest_pinball_go.GetComponent<SkillUniquePinball_piece>();
					piece.ForceMoveStart(in_moveDir);

					ReleasePinballObj(closest_pinball_go);
				}

				m_isCheckMove = false;
			}
		}

		protected override bool IsForceRelease(Vector2 in_moveDir)
		{
			bool is_release = false;

			if (m_isCheckMove)
			{
				RuleDefinition.piece_t.pinball_param_t param_pinball = RuleDefinition.Instance.m_piece.m_pinballParam;
				// The threshold scales with frame time: sensitivity 10 at 0.02 s releases once the
				// drag from the origin reaches 0.2 units.
				is_release = in_moveDir.magnitude >= param_pinball.m_flipSensitivity * Util.deltaTime;
			}

			return is_release;
		}

		private void on_destruction()
		{
			foreach (GameObject go in m_pinballObjList)
			{
				SkillUniquePinball_piece p = go.GetComponent<SkillUniquePinball_piece>();
				p.ForceMoveStart();
			}

			m_pinballObjList.Clear();
		}
	}
}
