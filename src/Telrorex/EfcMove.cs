/*
 * Moves the object along a cubic Bezier curve over m_span seconds. On arrival it plays the SE,
 * calls delegateOnGoal, and returns the object to the pool, where OnPopFromPool restores the
 * defaults.
 */
using UnityEngine;
using Framework;

namespace Telrorex
{
	// 始点・制御点2つ・終点の3次ベジェ曲線に沿って飛ぶエフェクト。到着でプールに戻る
	public class EfcMove : MonoBehaviour
	{
		public float		m_span = 0.5f;	// 到着までの時間
		public sound.eSE_ID	m_se_id;		// 到着時のSE
		public System.Action delegateOnGoal;

		private Vector3[]	m_pointArray = new Vector3[4];
		/// <summary>
		/// Starts at 1 so Update does nothing until Initialize sets it to 0.
		/// </summary>
		private float		m_ratio = 1f;
		private sound.eSE_ID m_defaultSeId;

		public float currentRatio { get { return m_ratio; } }

		private void Awake()
		{
			// Remembers the inspector SE so a change made for one use is undone when the object
			// next comes out of the pool.
			m_defaultSeId = m_se_id;
		}

		private void OnPopFromPool()
		{
			m_se_id = m_defaultSeId;
			delegateOnGoal = null;
		}

		public void Initialize(Vector3 in_start, Vector3 in_control1, Vector3 in_control2, Vector3 in_goal)
		{
			m_pointArray[0] = in_start;
			m_pointArray[1] = in_control1;
			m_pointArray[2] = in_control2;
			m_pointArray[3] = in_goal;
			m_ratio = 0f;
			transform.position = in_start;
		}

		private void Update()
		{
			if (m_ratio >= 1f)
			{
				return;
			}

			// E.g. with m_span 0.5, a delta of 0.1 adds 0.2, so the goal is reached after five
			// frames. An m_span of 0 or less jumps straight to the goal.
			m_ratio = (m_span > 0f) ? Mathf.Min(m_ratio + Util.deltaTime / m_span, 1f) : 1f;

			float t = m_ratio, u = 1f - m_ratio;
			transform.position = (u * u * u) * m_pointArray[0] + (3f * u * u * t) * m_pointArray[1]
							   + (3f * u * t * t) * m_pointArray[2] + (t * t * t) * m_pointArray[3];

			if (m_ratio >= 1f)
			{
				on_goal();
			}
		}

		protected virtual void on_goal()
		{
			if (m_se_id != sound.eSE_ID.None)
			{
				CriSeManager<sound.eSE_ID>.Play(m_se_id);
			}
			if (delegateOnGoal != null)
			{
				delegateOnGoal();
			}
			PoolManager.PushInstance(gameObject);
		}
	}
}
