/*
 * Friend-request window that shows up to four recommended users at a time, lets the player tick
 * some of them, and sends one request covering every ticked user. Preparing builds the four cells
 * once and finishes only after the first load. Each load refills the queue from the server only
 * when fewer than four users remain, then dequeues users into the cells. Pressing update therefore
 * pages through one fetched list before fetching again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Telrorex {
	public class HomeFriendRequest : UiWindow {

		/// <summary>
		/// Sets both the number of cells and the queue size below which a fresh server list is
		/// fetched.
		/// </summary>
		private const int c_cellNum = 4;

		[Space(8)]
		public GameObject	m_invitationCellPrefab = null;
		public UIGrid		m_grid = null;

		private Queue<Telrorex.Network.FriendData>	m_recommendedUserQueue = new Queue<Telrorex.Network.FriendData>();
		private List<HomeInvitationCell>			m_cellList = new List<HomeInvitationCell>();
	
		protected override void onStartPreparing()
		{
			for(int i = 0; i < c_cellNum; ++i)
			{
				// Cells are parented to the grid so that Reposition can lay them out.
				GameObject					go		= Framework.SingletonBase<Framework.UiManager>.Instance.Instantiate(m_invitationCellPrefab, Framework.UiManager.TAG_DEFAULT, m_grid.transform);

				HomeInvitationCell			cell	= go.GetComponent<HomeInvitationCell>();
				cell.onCellChecked	+= new HomeInvitationCell.OnCheckInvitationCell( on_check );
				go.SetActive(false);				//ここで非アクティブしておく。

				m_cellList.Add(cell);
			}

			StartCoroutine(rutine_init_recommended_user());
		}
		
		public void OnClick_Search()
		{
			Framework.SingletonBase<NoahPartyManager>.Instance.StartCoroutine(Framework.SingletonBase<NoahPartyManager>.Instance.Coroutine_OpenInvite());			
		}

		public void OnClick_Update()
		{
			StartCoroutine(rutine_load_recommended_user());
		}

		public void OnClick_Request()
		{
			StartCoroutine(routine_on_click_request());
		}

		private IEnumerator rutine_init_recommended_user()
		{
			yield return StartCoroutine(rutine_load_recommended_user());
			selfPrepared = true;
		}
		private IEnumerator rutine_load_recommended_user()
		{
			// Example: if the server returns 10 users, the first load shows 4 and leaves 6, and
			// the next shows 4 and leaves 2. On the next load 2 is below 4, so the queue is
			// cleared and refetched, and those 2 users are never shown.
			if(m_recommendedUserQueue.Count < c_cellNum)
			{
				m_recommendedUserQueue.Clear();

				// A fresh comm component is added for each fetch and destroyed once it stops
				// communicating. If the request fails or the response has no list, the queue stays
				// empty and every cell is hidden.
				Framework.SimServerComm comm = gameObject.AddComponent<Framework.SimServerComm>();
				comm.RequestComm(
					Telrorex.Network.GameRecommendedUserListRequest.Create(),
					delegate(bool success, Framework.ServerWebResponse response) {
						if(success)
						{
							Telrorex.Network.GameRecommendedUserListResponse ret = response as Telrorex.Network.GameRecommendedUserListResponse;
							if((ret != null) && (ret.user_list != null))
							{
								foreach(Telrorex.Network.FriendData friend in ret.user_list)
								{
									m_recommendedUserQueue.Enqueue(friend);
								}
							}
						}
					}
				);

				while(comm.isCommunicating == true) {
					yield return null;
				}

				Destroy(comm);
			}

			for(int i = 0; i < c_cellNum; ++i)
			{
				HomeInvitationCell cell = m_cellList[i];
				// Ticks are cleared on every cell so that a selection never carries over to a
				// different user.
				cell.toggleValue = false;
				if(m_recommendedUserQueue.Count > 0)
				{
					cell.gameObject.SetActive(true);
					cell.ChangeToggleStatus( true );
					cell.UpdateCell(m_recommendedUserQueue.Dequeue());
				}
				else
				{
					cell.gameObject.SetActive(false);
				}
			}

			// Runs after visibility changes so that the grid closes gaps left by hidden cells.
			m_grid.repositionNow = true;
			m_grid.Reposition();
		}
		private void on_check(HomeInvitationCell in_cell, bool in_isChecked) {
		}
		private IEnumerator routine_on_click_request() {
			// is select user ?
			if(m_cellList.Exists(delegate(HomeInvitationCell c) { return c.toggleValue; }) == false) {
				yield return StartCoroutine(UiDialogFactory.OpenConfirmation("FRIEND_REQ_DLG_TITLE", "FRIEND_REQ_DLG_SELECT_USER").WaitForClose());
				yield break;
			}

			Framework.UiDialogHandle handle = UiDialogFactory.OpenYesNo("FRIEND_REQ_DLG_TITLE", "FRIEND_REQ_DLG_CONFIRMATION", "DIALOG_NO", "DIALOG_YES");
			yield return StartCoroutine(handle.WaitForClose());
			// Any result other than Yes, including closing the dialog, cancels the request.
			if(handle.Result != Framework.UiDialogHandle.eResult.Yes) {
				yield break;
			}

			List<int> user_list = new List<int>();
			foreach(HomeInvitationCell cell in m_cellList) {
				if(cell.toggleValue) {
					user_list.Add(cell.RefData.user_id);
				}
			}

			bool is_success = false;
			Framework.SimServerComm comm = gameObject.AddComponent<Framework.SimServerComm>();
			comm.RequestComm(
				Telrorex.Network.GamePartyFriendRequestRequest.Create(user_list.ToArray()),
				delegate(bool success, Framework.ServerWebResponse response) {
					// Only the success flag is kept; the response body is not read.
					is_success = success;
				}
			);

			while(comm.isCommunicating == true) {
				yield return null;
			}

			Destroy(comm);

			// On success the sent users are unticked and a confirmation is shown. On failure the
			// ticks are left as they were and no dialog opens.
			if(is_success) {
				foreach(HomeInvitationCell cell in m_cellList) {
					if(cell.toggleValue) {
						cell.toggleValue = false;
						cell.ChangeToggleStatus(false);
					}
				}

				yield return StartCoroutine(UiDialogFactory.OpenConfirmation("FRIEND_REQ_DLG_TITLE", "FRIEND_REQ_DLG_REQUESTED").WaitForClose());
			}
		}
	}
}
