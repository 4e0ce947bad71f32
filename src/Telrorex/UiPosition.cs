/*
 * Scene singleton giving static access to a rectangular movement area set by two corner
 * transforms, and to the y heights of appear and disappear markers. The nested MoveLimit's static
 * wrappers forward to the instance's m_moveLimit, so Instance must exist before any of them is
 * called. Each check rebuilds the bounds from the corners' current world positions with min and
 * max. Because of that, the corners may be placed in either order and may move at run time.
 */
using UnityEngine;
using System;
using Telrorex.Network;
using Telrorex;



namespace Telrorex
{
	public class UiPosition : Framework.SingletonBase<UiPosition>
	{
		[Serializable]
		public class MoveLimit
		{
			public Transform m_leftTop;
			public Transform m_rightBottom;

			public static Transform leftTop
			{
				get { return Instance.m_moveLimit.m_leftTop; }
			}

			public static Transform rightBottom
			{
				get { return Instance.m_moveLimit.m_rightBottom; }
			}

			// 座標指定
			public static Vector2 Modify(Vector2 in_position, float in_radius)
			{
				return Instance.m_moveLimit.modify(in_position, in_radius);
			}

			// 前進限定版
			public static Vector2 Modify(Vector2 in_oldPosition, Vector2 in_newPosition, float in_radius)
			{
				return Instance.m_moveLimit.modify(in_oldPosition, in_newPosition, in_radius);
			}

			public static bool IsInside(Vector2 in_position, float in_radius)
			{
				return Instance.m_moveLimit.is_inside(in_position, in_radius);
			}

			public static bool IsContact(Vector2 in_position, float in_radius)
			{
				return Instance.m_moveLimit.is_contact(in_position, in_radius);
			}

			/// <summary>
			/// Clamps a circle center so the whole circle of the given radius stays inside the
			/// rectangle; with corners at x 0 and 10 and radius 1, x 12 becomes 9 and x -3 becomes
			/// 1.
			/// </summary>
			Vector2 modify(Vector2 in_position, float in_radius)
			{
				float minLimitX = Mathf.Min(m_leftTop.position.x,  m_rightBottom.position.x) + in_radius;
				float maxLimitX = Mathf.Max(m_leftTop.position.x,  m_rightBottom.position.x) - in_radius;
				float minLimitY = Mathf.Min(m_leftTop.position.y,  m_rightBottom.position.y) + in_radius;
				float maxLimitY = Mathf.Max(m_leftTop.position.y,  m_rightBottom.position.y) - in_radius;

				return new Vector2(Mathf.Clamp(in_position.x, minLimitX, maxLimitX),
								   Mathf.Clamp(in_position.y, minLimitY, maxLimitY));
			}

			/// <summary>
			/// Each bound is widened to include the old position, so a point already outside is not
			/// snapped back in one step and cannot move further out. With bounds x 1..9 and old x
			/// 12, the limits become 1..12: new x 15 is held at 12 and new x 10 is kept.
			/// </summary>
			Vector2 modify(Vector2 in_oldPosition, Vector2 in_newPosition, float in_radius)
			{
				// 前進限定。座標が2点のコの字に当たっていたら、その座標を留める
				float minLimitX = Mathf.Min(in_oldPosition.x, Mathf.Min(m_leftTop.position.x,  m_rightBottom.position.x) + in_radius);
				float maxLimitX = Mathf.Max(in_oldPosition.x, Mathf.Max(m_leftTop.position.x,  m_rightBottom.position.x) - in_radius);
				float minLimitY = Mathf.Min(in_oldPosition.y, Mathf.Min(m_leftTop.position.y,  m_rightBottom.position.y) + in_radius);
				float maxLimitY = Mathf.Max(in_oldPosition.y, Mathf.Max(m_leftTop.position.y,  m_rightBottom.position.y) - in_radius);

				return new Vector2(Mathf.Clamp(in_newPosition.x, minLimitX, maxLimitX),
								   Mathf.Clamp(in_newPosition.y, minLimitY, maxLimitY));
			}

			/// <summary>
			/// True when the whole circle lies inside, that is, when the center is within the
			/// rectangle shrunk by the radius on every side; touching an edge counts as inside.
			/// </summary>
			bool is_inside(Vector2 in_position, float in_radius)
			{
				float minLimitX = Mathf.Min(m_leftTop.position.x,  m_rightBottom.position.x) + in_radius;
				float maxLimitX = Mathf.Max(m_leftTop.position.x,  m_rightBottom.position.x) - in_radius;
				float minLimitY = Mathf.Min(m_leftTop.position.y,  m_rightBottom.position.y) + in_radius;
				float maxLimitY = Mathf.Max(m_leftTop.position.y,  m_rightBottom.position.y) - in_radius;

				return	   (minLimitX <= in_position.x
						&& in_position.x <= maxLimitX)
					&& (   minLimitY <= in_position.y
						&& in_position.y <= maxLimitY);
			}

			/// <summary>
			/// Here the rectangle is grown by the radius, so the result is true when the center is
			/// within the radius of the area along each axis separately. Near a corner this is a
			/// square test, not a circle-distance test; with area x 0..10 and radius 1, x 10.5
			/// counts.
			/// </summary>
			bool is_contact(Vector2 in_position, float in_radius)
			{
				float minBaseX = Mathf.Min(m_leftTop.position.x,  m_rightBottom.position.x) - in_radius;
				float maxBaseX = Mathf.Max(m_leftTop.position.x,  m_rightBottom.position.x) + in_radius;
				float minBaseY = Mathf.Min(m_leftTop.position.y,  m_rightBottom.position.y) - in_radius;
				float maxBaseY = Mathf.Max(m_leftTop.position.y,  m_rightBottom.position.y) + in_radius;

				return	   (minBaseX <= in_position.x
						&& in_position.x <= maxBaseX)
					&& (   minBaseY <= in_position.y
						&& in_position.y <= maxBaseY);
			}
		}

		public MoveLimit m_moveLimit;
		public Transform m_appear;
		public Transform m_disappear;


		public static float appearPosY
		{
			get { return Instance.m_appear.transform.position.y; }
		}

		public static float disapperPosY
		{
			get { return Instance.m_disappear.transform.position.y; }
		}

		protected override void OnSingletonAwake() {}
		protected override void OnSingletonDestroy() {}

		void Start() {}
		void Update() {}
	}
}
