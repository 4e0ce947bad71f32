/*
 * Ranking window with Top100 and MyRanking tabs; each tab has its own root, button, grid and
 * scroll view in m_tabParamArray, indexed by eTab. Activating a tab disables all buttons and
 * reloads that tab's ranking from the server. It then hides every tab root and rebuilds the chosen
 * tab's cells. Next it updates the rank label and, for MyRanking, centers on the player's cell.
 * Finally it enables every button except the active one. Preparation activates Top100, then sets
 * selfPrepared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Framework;

namespace Telrorex
{
	public class HomeEventRanking2Tab : UiWindow
	{
		public enum eTab
		{
			Top100,
			MyRanking,
		}
		[Header("- HomeEventRanking2Tab")]
		public UILabel m_rankingLabel;
		[Space(8f)]
		public GameObject m_cellPrefab;
		[Space(8f)]
		[ArrayEnumLabel(typeof(eTab))]
		public tab_param_t[] m_tabParamArray;
		[Serializable]
		public class tab_param_t
		{
			public GameObject m_rootObj;
			public UIButton m_button;
			public UIGrid m_grid;
			public UICenterOnChild m_centerOnChild;
			public UIScrollView m_scrollView;
			/// <summary>
			/// Children are gathered into a list before destroying; GameObject.Destroy takes effect
			/// later in the frame, so they stay under the grid until then.
			/// </summary>
			public void Clear()
			{
				List<GameObject> obj_list = new List<GameObject>();
				for (int i = 0; i < m_grid.transform.childCount; i++)
				{
					obj_list.Add(m_grid.transform.GetChild(i).gameObject);
				}
				obj_list.ForEach((go) => { GameObject.Destroy(go); });
			}
			public void ResetScrollView()
			{
				m_grid.Reposition();
				m_scrollView.ResetPosition();
				m_scrollView.InvalidateBounds();
			}
			/// <summary>
			/// Does nothing when m_centerOnChild is unset; otherwise it centers with a large spring
			/// strength, resets it to zero, then restricts the view to its bounds a frame later.
			/// </summary>
			public System.Collections.IEnumerator RoutineCentering(Transform in_transform)
			{
				if (m_centerOnChild != null)
				{
					m_centerOnChild.springStrength = 100000;
					m_centerOnChild.CenterOn(in_transform);
					m_centerOnChild.springStrength = 0;
					yield return null;
					m_scrollView.RestrictWithinBounds(true);
				}
			}
		}
		Network.EventRankingData[] m_rankingDataArray = null;
		Network.EventRankingData m_myRankingData = null;
		string m_unitStr = null;

		protected override void UiAwake()
		{
			base.UiAwake();
			m_rankingLabel.text = string.Empty;
		}

		protected override void onStartPreparing()
		{
			StartCoroutine(routine_prepare());
		}

		public void OnClickTop100()
		{
			StartCoroutine(routine_tab_activate(eTab.Top100));
		}

		public void OnClickMyRanking()
		{
			StartCoroutine(routine_tab_activate(eTab.MyRanking));
		}

		public void OnClickBonus()
		{
			HomeCommon.Event.OpenWebView_RewardRanking("EVENT_RANKING_BONUS_TITLE");
		}


		#region CoroutineFunction
		System.Collections.IEnumerator routine_prepare()
		{
			yield return StartCoroutine(routine_tab_activate(eTab.Top100));
			selfPrepared = true;
		}

		System.Collections.IEnumerator routine_tab_activate(eTab in_tab)
		{
			// All buttons are disabled while loading, so a second activation cannot start
			// mid-load.
			Array.ForEach(m_tabParamArray, (t) => { t.m_button.isEnabled = false; });
			// Load first; on failure the data is emptied and the rank label cleared, so an empty
			// tab is shown.
			yield return StartCoroutine(routine_load_ranking_data(in_tab));
			Array.ForEach(m_tabParamArray, (t) => { t.m_rootObj.SetActive(false); });
			tab_param_t tab_param = m_tabParamArray[(int)in_tab];
			tab_param.Clear();
			tab_param.ResetScrollView();
			// Wait one frame so the cleared cells are gone before the root is shown and new cells
			// are added.
			yield return null;
			tab_param.m_rootObj.SetActive(true);
			List<HomeEventRankingCell> cell_list = new List<HomeEventRankingCell>();
			foreach (Network.EventRankingData ranking_data in m_rankingDataArray)
			{
				GameObject obj = UiManager.Instance.Instantiate(m_cellPrefab, UiManager.TAG_DEFAULT, tab_param.m_grid.transform);
				HomeEventRankingCell cell = obj.GetComponent<HomeEventRankingCell>();
				cell.SetRankingData(ranking_data, m_unitStr, (m_myRankingData != null && m_myRankingData.user_id == ranking_data.user_id));
				cell_list.Add(cell);
			}
			tab_param.ResetScrollView();
			if (m_myRankingData != null)
			{
				HomeCommon.Event.SetRankStr(m_rankingLabel, "EVENT_RANKING_MEDAL_NOW_RANK_FORMAT", m_myRankingData.rank, "--");
				// An optional HomeEventRankingCell on this window's own object shows the player's
				// row separately.
				var my_ranking_cell = this.GetComponent<HomeEventRankingCell>();
				if (my_ranking_cell != null)
				{
					my_ranking_cell.SetRankingData(m_myRankingData, m_unitStr, true);
				}
			}
			// Centering happens only on the MyRanking tab and only when the player's cell is in
			// the list.
			if (in_tab == eTab.MyRanking && (m_myRankingData != null))
			{
				int cell_index = cell_list.FindIndex((cell) => { return cell.userId == m_myRankingData.user_id; });
				if (0 <= cell_index)
				{
					yield return StartCoroutine(tab_param.RoutineCentering(cell_list[cell_index].transform));
				}
			}
			// Only the active tab's button stays disabled; e.g. with MyRanking (1) active, button
			// 0 is enabled and button 1 disabled.
			for (int t = 0; t < m_tabParamArray.Length; t++)
			{
				m_tabParamArray[t].m_button.isEnabled = !((int)in_tab == t);
			}
		}

		System.Collections.IEnumerator routine_load_ranking_data(eTab in_tab)
		{
			int event_id = PorthosComm.Event.eventId;
			// With no event id no request is made, and the fields keep their previous values.
			if (0 < event_id)
			{
				SimServerComm comm = GetComponent<SimServerComm>();
				int ranking_only_me = ((in_tab == eTab.MyRanking)? 1 : 0);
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
				// On failure both data fields and the label are cleared, and the unit string is
				// left unchanged.
				if (comm.isSuccess == false)
				{
					m_rankingDataArray = new Network.EventRankingData[0];
					m_myRankingData = null;
					m_rankingLabel.text = string.Empty;
					yield break;
				}
			}
			switch (PorthosComm.Event.eventType)
			{
				case Network.GameDef.eEVENT_TYPE.COLLECTION:
					m_unitStr = PorthosComm.networkData.eventBase.unit_str;
					break;
				// Non-COLLECTION events get an empty unit suffix.
				default:
					m_unitStr = string.Empty;
					break;
			}
		}
		#endregion // CoroutineFunction
	}
}
