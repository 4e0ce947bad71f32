/*
 * Shows a pooled fever score label and passes its value to UiScore on AddScore. Once DestroyReq
 * has been called, Set no longer changes the value or the label.
 */
using UnityEngine;

namespace Telrorex
{
	public class UiFeverScore : MonoBehaviour
	{
		public UILabel m_label;

		public static readonly string c_scoreLabelFormat = "#,0";
		Framework.SelfDestruction m_selfDestruction;
		ulong m_score = 0;
		bool m_isDestroyReq;

		void Awake()
		{
			m_selfDestruction = GetComponent<Framework.SelfDestruction>();
		}

		/// <summary>
		/// Returning to the pool clears the destroy flag before Set(0), so the zero is written.
		/// </summary>
		void OnPushToPool()
		{
			m_isDestroyReq = false;
			Set(0);
		}

		public void Set(ulong in_score)
		{
			if (!m_isDestroyReq)
			{
				m_score = in_score;
				m_label.text = m_score.ToString(c_scoreLabelFormat);
			}
		}

		public void DestroyReq()
		{
			m_selfDestruction.DestroyReq();
			m_isDestroyReq = true;
		}

		public void AddScore()
		{
			UiScore.Add(m_score);
			// Zeroing means a second call adds nothing.
			m_score = 0;
		}
	}
}
