/*
 * Single event cell that shows the event's total points, the next clear target and a progress
 * gauge, using data handed in through ev_data before Start runs.
 */
using UnityEngine;
using Framework;
using Telrorex.Network;

namespace Telrorex
{
	public class EventTheatherWeekCell : MonoBehaviour
	{
		[SerializeField] private UILabel m_totalScore;// シーズン合計スコア
		[SerializeField] private UILabel m_goalScore;// ゴール目標値
		[SerializeField] private UIProgressBar m_gauge;// ゲージ

		private Network.FriendRankingEventData m_ev_data;

		/// <summary>
		/// イベントデータのセット
		/// </summary>
		public Network.FriendRankingEventData ev_data { set { m_ev_data = value; } }


		//////////////////////////////////////////
		/// <summary>
		/// スタート
		/// </summary>
		void Start()
		{
			// If no data was set before Start, the labels and gauge stay as they are in the
			// prefab.
			if (m_ev_data != null)
			{
				// スコアやゲージの表示を設定
				m_totalScore.text = m_ev_data.point.ToString("#,0");
				m_goalScore.text = m_ev_data.next_clear_point.ToString("#,0");
				// Gauge fill is point divided by next_clear_point, so 1,500 of 3,000 gives 0.5.
				m_gauge.value = (float)m_ev_data.point / (float)m_ev_data.next_clear_point;
			}
			return;
		}

	}
}
