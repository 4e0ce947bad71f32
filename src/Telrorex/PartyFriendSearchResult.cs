/*
 * Shows the results of a friend search by user name and lets the player send friend requests to
 * the results they check. A search runs as a coroutine: it pushes the search input dialog as an
 * overlay, waits for it to appear, be prepared and be confirmed, pops it, waits until it is gone,
 * then queries the server and assigns the result to FriendDataList. That setter rebuilds the grid
 * of result cells. Checked cells collect in the inherited checked list, which decides whether the
 * send button is enabled. Sending asks for a yes/no confirmation first, then submits every checked
 * user id in one request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Framework;
using Telrorex.Network;

namespace Telrorex
{
	public class PartyFriendSearchResult : PartyFriendList
	{
		/* MEMBER FIELDS
		---------------------------------------------------------------------*/
		[Header("- Prefabs")]
		public GameObject	m_searchInputPrefab;

		/* MEMBER PROPERTIES
		---------------------------------------------------------------------*/
		string m_searchText;
		public string SearchText {
			get { return m_searchText; }
			set { m_searchText = value; }	}

		/// <summary>
		/// Setting the list has a side effect: it destroys the current cells and builds one cell
		/// per entry, so assigning even the same list rebuilds the whole grid.
		/// </summary>
		public List<FriendData> FriendDataList {
			get { return m_friendDataList; }
			set {
				m_friendDataList = value;
				updateFriendList();
			}
		}

		/// <summary>
		/// The result grid stays hidden until a search produces entries, and the window marks
		/// itself ready at once with no loading step.
		/// </summary>
		protected override void	onStartPreparing()
		{
			m_friendListObj.SetActive(false);
			selfPrepared = true;
		}

		/* BOTTOM BUTTON CALLBACKS
		---------------------------------------------------------------------*/		
		// 「もう一度探す」ボタンクリックコールバック
		public void OnClick_Retry()
		{
			StartCoroutine(inputSearchFriend());
		}

		// 「申請する」ボタンクリックコールバック
		public void OnClick_Request()
		{
			StartCoroutine(routineOnClickRequest());
		}

		IEnumerator inputSearchFriend()
		{
			HomeManager.PushUiReq(m_searchInputPrefab, Home.ePushUiAction.Overlay);

			GameObject dialogObject = null;
			// The pushed prefab is found by its instantiated name, so this polls every frame until
			// an object with exactly that name exists; a different prefab name would keep it
			// waiting.
			while (dialogObject == null) {
				dialogObject = GameObject.Find("PartySearchInputDialog(Clone)");
				yield return null;
			}

			PartySearchInput dialog = dialogObject.GetComponent<PartySearchInput>();
			while (!dialog.Prepared) {
				yield return null;
			}

			// Clears the name field so a retry starts blank instead of showing the previous query.
			dialog.user_name = string.Empty;

			while (!dialog.confirmed) {
				yield return null;
			}
			m_searchText = dialog.user_name;

			HomeManager.PopUiReq();

			// Waits until the popped dialog is actually destroyed before the search starts.
			while (dialogObject != null) {
				yield return null;
			}

			yield return StartCoroutine(searchFriend());
		}

		IEnumerator searchFriend()
		{
			bool isError = false;
			List<FriendData> userDataList = new List<FriendData>();
			// A comm component is attached for this one request and destroyed once isCommunicating
			// turns false; the callback fills the locals captured here.
			SimServerComm comm = gameObject.AddComponent<SimServerComm>();
			comm.RequestComm(
				GameFriendSearchRequest.Create(SearchText),
				(bool in_success, ServerWebResponse in_response) =>
				{
					if (!in_success) {
						isError = true;
						return;
					}

					var response = in_response as GameFriendSearchResponse;
					// A successful call with an unexpected response type is not flagged as an
					// error, so it ends with an empty list and the not-found dialog.
					if (response == null) {
						return;
					}

					if (response.user_list != null)
						for (var i = 0; i < response.user_list.Length; ++i)
							userDataList.Add(response.user_list[i]);
				});
			while (comm.isCommunicating) {
				yield return null;
			}
			Destroy(comm);

			FriendDataList = userDataList;
			// The not-found dialog appears only when the call succeeded with zero users; a failed
			// call just leaves the grid empty. After the dialog is answered, two UI levels are
			// popped.
			if (m_friendDataList.Count == 0 && !isError) {
				UiDialogHandle dialogHandle = UiDialogFactory.OpenConfirmation("PARTY_SEARCH_RESULT_TITLE", "PARTY_SEARCH_RESULT_NOTFOUND", UiManager.ePanel.Middle, false, false);
				yield return StartCoroutine(dialogHandle.WaitForResponse());
				HomeManager.PopUiReq();
				HomeManager.PopUiReq();
			}
		}

		void updateFriendList()
		{
			clearResultlist();

			if (m_friendDataList.Count == 0) {
				m_friendListObj.SetActive(false);

			} else {
				m_friendListObj.SetActive(true);

				// 生成
				foreach (FriendData friendData in m_friendDataList) {
					GameObject go = UiManager.Instance.Instantiate(m_friendCellPrefab, UiManager.TAG_DEFAULT, m_grid.transform);
					PartyFriendSearchResultCell cell = go.GetComponent<PartyFriendSearchResultCell>();
					cell.onCellChecked += CallbackOnPartyFriendCellChecked;
					cell.onClickCell += CallbackOnClickPartyFriendCell;
					cell.gameObject.SetActive(true);

					// Every new cell gets toggle status true before its data is filled in, so
					// fresh results can be checked.
					cell.ChangeToggleStatus(true);
					cell.UpdateCell(friendData);
				}

				m_grid.repositionNow = true;
				m_grid.Reposition();
				m_grid.sorting = UIGrid.Sorting.Custom;

				UpdateButtonState();
			}
		}

		protected override void UpdateButtonState()
		{
			if (m_sendButton) {
				// The button is enabled exactly when at least one cell is checked; an unassigned
				// button is skipped.
				m_sendButton.isEnabled = m_checkedFriendList.Count > 0;
			}
		}

		IEnumerator routineOnClickRequest()
		{
			// With nothing checked, only a notice is shown and the server is never contacted.
			if (m_checkedFriendList.Count <= 0) {
				yield return StartCoroutine(UiDialogFactory.OpenConfirmation("FRIEND_REQ_DLG_TITLE", "FRIEND_REQ_DLG_SELECT_USER", UiManager.ePanel.Middle, false, false).WaitForClose());
				yield break;
			}

			UiDialogHandle openRequestHandle = UiDialogFactory.OpenYesNo(
				"FRIEND_REQ_DLG_TITLE",
				"FRIEND_REQ_DLG_CONFIRMATION",
				"DIALOG_NO",
				"DIALOG_YES");
			yield return StartCoroutine(openRequestHandle.WaitForClose());
			// Any result other than Yes cancels without sending.
			if (!(openRequestHandle.Result == UiDialogHandle.eResult.Yes)) {
				yield break;
			}

			bool is_success = false;
			List<int> checked_user_id_list = new List<int>();
			foreach (FriendData friend in m_checkedFriendList) {
				checked_user_id_list.Add(friend.user_id);
			}

			// 申請
			SimServerComm comm = this.gameObject.AddComponent<SimServerComm>();
			comm.RequestComm(
				GamePartyFriendRequestRequest.Create(checked_user_id_list.ToArray()),
				(bool success, ServerWebResponse response) =>
				{
					if (!success) {
						return;
					}
					is_success = true;
				});
			while (comm.isCommunicating) {
				yield return null;
			}
			UnityEngine.Object.Destroy(comm);

			// On failure the checks are left as they are, so the same selection can be sent again.
			if (is_success) {
				// 完了後に チェックボックスのチェック状態オフ と グレーアウトのクリア
				clearCheckAndGrayout(true);

				// 申請完了ダイアログ
				UiDialogHandle completeRequestDialogHandle = UiDialogFactory.OpenConfirmation("FRIEND_REQ_DLG_TITLE", "FRIEND_REQ_DLG_REQUESTED", UiManager.ePanel.Middle, false, false);
				yield return StartCoroutine(completeRequestDialogHandle.WaitForClose());
			}
		}

		/// <summary>
		/// Unchecks every checked cell; with in_grayout true it also sets their toggle status to
		/// false, the opposite of the status set when the cell was created.
		/// </summary>
		void clearCheckAndGrayout(bool in_grayout = false)
		{
			foreach (Transform child in m_grid.GetChildList()) {
				PartyFriendListCell cell = child.GetComponent<PartyFriendListCell>();
				if (cell.toggleValue) {
					cell.toggleValue = false;
					if (in_grayout)
						cell.ChangeToggleStatus(false);
				}
			}
			m_checkedFriendList.Clear();
			UpdateButtonState();
		}

		/// <summary>
		/// The checked list is emptied together with the cells, so it never refers to destroyed
		/// entries.
		/// </summary>
		void clearResultlist()
		{
			foreach (Transform child in m_grid.GetChildList()) {
				Destroy(child.gameObject);
			}

			m_checkedFriendList.Clear();
			UpdateButtonState();
		}
	}
}
