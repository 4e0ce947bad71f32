/*
 * Ranking window whose type is fixed by m_type. routine_prepare requests the event ranking from
 * the server, passing 1 as the ranking_only_me flag for MyRanking and 0 for Top100. It then builds
 * one cell per entry in m_grid and, for MyRanking, centers the scroll view on the player's cell
 * before setting selfPrepared.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework;

namespace Telrorex
{
	public class HomeEventRanking : UiWindow
	{
		public enum eType
		{
			Top100,
			MyRanking,
		}
		[Header("- HomeEventRanking")]
		public eType m_type;
		[Space(8f)]
		public GameObject m_cellPrefab;
		public UIGrid m_grid;
		public UICenterOnChild m_centerOnChild;
		public UIScrollView m_scrollView;
		Network.EventRankingData[] m_rankingDataArray = null;
		Network.EventRankingData m_myRankingData = null;
		string m_unitStr = null;

		protected override void onStartPreparing()
		{
			StartCoroutine(routine_prepare());
		}

		public void OnClickBonus()
		{
			HomeCommon.Event.OpenWebView_RewardRanking("EVENT_RANKING_BONUS_TITLE");
		}

		System.Collections.IEnumerator routine_prepare()
		{
			int event_id = PorthosComm.Event.eventId;
			// The request is sent only when an event id is set.
			if (0 < event_id)
			{
				SimServerComm comm = GetComponent<SimServerComm>();
				int ranking_only_me = ((m_type == eType.MyRanking)? 1 : 0);
				comm.RequestComm(
						Network.GameEventRankingInfoRequest.Create(event_id, ranking_only_me),
						(is_success, response) =>
						{
							if (is_success)
							{
								Network.GameEventRankingInfoResponse ranking_response = response as Network.GameEventRankingInfoResponse;
								m_rankingDataArray = ranking_response.event_ranking_list;
								m_myRankingData = ranking_response.my_ranking;
							}
						});
				while(comm.isCommunicating)
				{
					yield return null;
				}
				// On failure an empty array is used, so no cells are built; m_myRankingData keeps
				// whatever it held.
				if (comm.isSuccess == false)
				{
					m_rankingDataArray = new Network.EventRankingData[0];
				}
			}
			// Only COLLECTION events get a unit suffix; otherwise m_unitStr stays null, which adds
			// nothing when concatenated.
			switch (PorthosComm.Event.eventType)
			{
				case Network.GameDef.eEVENT_TYPE.COLLECTION:
					m_unitStr = PorthosComm.networkData.eventBase.unit_str;
					break;
			}
			List<HomeEventRankingCell> cell_list = new List<HomeEventRankingCell>();
			foreach (Network.EventRankingData ranking_data in m_rankingDataArray)
			{
				GameObject obj = UiManager.Instance.Instantiate(m_cellPrefab, UiManager.TAG_DEFAULT, m_grid.transform);
				HomeEventRankingCell cell = obj.GetComponent<HomeEventRankingCell>();
				// A cell is highlighted when its user id matches the player's ranking entry.
				cell.SetRankingData(ranking_data, m_unitStr, (m_myRankingData != null && m_myRankingData.user_id == ranking_data.user_id));
				cell_list.Add(cell);
			}
			// Reposition the grid and reset the scroll view after adding cells, so the bounds
			// match the new content.
			m_grid.Reposition();
			m_scrollView.ResetPosition();
			m_scrollView.InvalidateBounds();
			if (m_myRankingData != null)
			{
				// An optional HomeEventRankingCell on this window's own object shows the player's
				// row separately.
				var my_ranking_cell = this.GetComponent<HomeEventRankingCell>();
				if (my_ranking_cell != null)
				{
					my_ranking_cell.SetRankingData(m_myRankingData, m_unitStr, true);
				}
			}
			if (m_type == eType.MyRanking && (m_myRankingData != null))
			{
				// Centering is done only when the content is tall enough to scroll vertically.
				if (m_centerOnChild != null && m_scrollView.shouldMoveVertically)
				{
					int cell_index = cell_list.FindIndex((cell) => { return cell.userId == m_myRankingData.user_id; });
					if (0 <= cell_index)
					{
						// CenterOn runs with a very large spring strength, which is then set back
						// to zero; one frame later RestrictWithinBounds keeps the view inside the
						// content limits.
						m_centerOnChild.springStrength = 100000;
						m_centerOnChild.CenterOn(cell_list[cell_index].transform);
						m_centerOnChild.springStrength = 0;
						yield return null;
						m_scrollView.RestrictWithinBounds(true);
					}
				}
			}
			selfPrepared = true;
		}
	}
}
