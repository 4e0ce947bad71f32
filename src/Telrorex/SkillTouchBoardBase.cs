/*
 * Base for skill objects that follow one finger dragged from their own collider. Update skips
 * everything while paused; otherwise it steps m_updateMode and then calls OnUpdate. md_check_touch
 * waits for a touch that begins on m_touchCollider2D, records its finger and world origin, calls
 * OnTouch and switches to md_touch_check_move. That state reports the offset from the origin to
 * OnMove each frame. On lift, cancel or IsForceRelease it calls OnRelease, resets the finger and
 * origin, and returns to md_check_touch. OnPopFromPool arms the first state, so overrides must
 * call the base.
 */
using UnityEngine;
using Framework;
using Telrorex.sound;

namespace Telrorex
{
	public class SkillTouchBoardBase : MonoBehaviour
	{
		[SerializeField, Header("- SkillTouchBoardBase")]
		private Collider2D m_touchCollider2D;
		[SerializeField]
		private eLayer m_layerMask;

		private int m_fingerId;
		private Vector2 m_touchOrigin;
		private TinyMode m_updateMode = new TinyMode();

		protected Vector2 touchOrigin
		{
			get { return m_touchOrigin; }
		}

		private void Update()
		{
			if (!PauseManager.isPaused)
			{
				m_updateMode.Exec(Util.deltaTime);
				OnUpdate();
			}
		}

		protected virtual void OnPopFromPool()
		{
			m_fingerId = mouse_touch_t.c_invalidFingerId;
			m_touchOrigin = Vector2.zero;
			m_updateMode.Req(md_check_touch);
		}

		protected virtual void OnPushToPool()
		{
		}

		protected virtual void OnUpdate()
		{
		}

		protected virtual void OnTouch()
		{
		}

		protected virtual void OnMove(Vector2 in_moveDir)
		{
		}

		protected virtual void OnRelease(Vector2 in_moveDir)
		{
		}

		protected virtual bool IsForceRelease(Vector2 in_moveDir)
		{
			return false;
		}

		private bool is_touch(out Vector2 out_worldPos, Vector2 in_touchPos)
		{
			out_worldPos = UICamera.mainCamera.ScreenToWorldPoint(in_touchPos);
			Collider2D collider2D = Physics2D.OverlapPoint(out_worldPos, (int)m_layerMask);

			// True only when the collider OverlapPoint returns at that point on the mask is this
			// object's own collider.
			return collider2D == m_touchCollider2D;
		}

		private void md_check_touch()
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch touch = Input.touches[i];

				Vector2 wp;

				if (touch.phase == TouchPhase.Began && is_touch(out wp, touch.position))
				{
					// 保持しておくFingerIDを処理
					m_fingerId = touch.fingerId;
					m_touchOrigin = wp;
					break;
				}
			}

			if (m_fingerId != mouse_touch_t.c_invalidFingerId)
			{
				OnTouch();

				// 移動チェックに切り替え
				m_updateMode.Req(md_touch_check_move);
			}
		}

		private void md_touch_check_move()
		{
			bool is_release = false;
			Vector2 now_touch_pos = Vector2.zero;

			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch touch = Input.touches[i];

				if (touch.fingerId == m_fingerId)
				{
					now_touch_pos = UICamera.mainCamera.ScreenToWorldPoint(touch.position);

					if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
					{
						is_release = true;
					}
					break;
				}
			}

			// If the tracked finger is no longer among the touches, now_touch_pos stays zero, so
			// the offset becomes minus the origin and no phase-based release is flagged.
			Vector2 move_dir = now_touch_pos - m_touchOrigin;

			if (is_release || IsForceRelease(move_dir))
			{
				OnRelease(move_dir);
				m_fingerId = mouse_touch_t.c_invalidFingerId;
				m_touchOrigin = Vector2.zero;

				m_updateMode.Req(md_check_touch);
			}
			else
			{
				OnMove(move_dir);
			}
		}
	}
}
