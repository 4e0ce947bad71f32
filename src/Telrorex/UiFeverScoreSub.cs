/*
 * Relays AddScoreReq to the assigned parent UiFeverScore, and does nothing when none is set.
 */
using UnityEngine;

namespace Telrorex
{
	public class UiFeverScoreSub : MonoBehaviour
	{
		public UiFeverScore m_parent;

		public void AddScoreReq()
		{
			if (m_parent != null)
			{
				m_parent.AddScore();
			}
		}
	}
}
