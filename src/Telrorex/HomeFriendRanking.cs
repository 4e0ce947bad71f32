/*
 * Rival ranking window. During preparation it finds PorthosHome among the parent's children and
 * titles the list with the weekly rival text. It builds HomeFriendCell rows from the network rival
 * score list, with the user's own row first and every other entry after it in list order. It then
 * lays out the grid and resets the scroll view. Preparation runs in one call, so selfPrepared is
 * set right after it.
 */
using System.Collections.Generic;

using UnityEngine;

using Telrorex.Network;
using Framework;

namespace Telrorex
{
	public class HomeFriendRanking : UiWindow
	{
		// prefabs
		public GameObject m_rankingCellPrefab;
		public GameObject m_rankingFriendInvPrefab;
		public GameObject m_eventCellPrefab;

		// properties
		public UIScrollView m_scrollView;
		public UIGrid m_grid;

		public UILabel m_titleLabel;

		public PorthosHome m_home;

		protected override void UiAwake(){
			base.UiAwake();
		}

		protected override void onStartPreparing(){
			m_home = gameObject.transform.parent.gameObject.GetComponentInChildren<PorthosHome>();
			
			initialize_rival_ranking();
			selfPrepared = true;
		}

		private void initialize_rival_ranking(){
			List<NetworkData.ranking_data_t> data_list = PorthosComm.networkData.rivalScoreList;
			
			//load ranking data
			m_titleLabel.text = Localization.Get("RANKING_RESET_THIS_WEEK_RIVAL");

			int myself_index = -1;
			{
				int user_id = PorthosComm.userData.user_id;
				// Gives -1 when the user is not in the list, and then no own row is created.
				myself_index = data_list.FindIndex( (NetworkData.ranking_data_t data) => { return data.user_id == user_id; } );
			}

			// マイスコアセルの作成
			if (myself_index >= 0)
			{
				NetworkData.ranking_data_t myself_data = data_list[myself_index];

				GameObject cell_object = SingletonBase<Framework.UiManager>.Instance.Instantiate(m_rankingCellPrefab, UiManager.TAG_DEFAULT, m_grid.transform);
				HomeFriendCell cell = cell_object.GetComponent<HomeFriendCell>();
				cell.m_ref_data = myself_data;
				// Cells get the Cast kind, so HomeFriendCell chooses the ri background.
				cell.rankingKind = PorthosHome.eRankingKind.Cast;
				cell.isMyself = true;
			}

			// マイスコア以外を並べて作成
			foreach (NetworkData.ranking_data_t data in data_list)
			{
				// Every entry with the user's id is skipped, since the first such entry was
				// already placed at the top.
				if(data.user_id == PorthosComm.userData.user_id)
					continue;

				GameObject cell_object = SingletonBase<Framework.UiManager>.Instance.Instantiate(m_rankingCellPrefab, UiManager.TAG_DEFAULT, m_grid.transform);
				HomeFriendCell cell = cell_object.GetComponent<HomeFriendCell>();
				cell.m_ref_data = data;
				cell.rankingKind = PorthosHome.eRankingKind.Cast;
				cell.isMyself = false;
			}

			// Forces the grid to reposition now and moves the scroll view back to its start.
			m_grid.repositionNow = true;
			m_grid.Reposition();
			m_scrollView.ResetPosition();
		}
	}
}
