/*
 * Shows the player's friend list as a grid of cells, lets the player check friends, send hearts to
 * or delete the checked ones, and sort the grid by score or last login. Preparation starts a
 * coroutine that fetches the list from the server, builds one PartyFriendListCell per friend,
 * clears the new-friend count on the menu-top window, and only then sets selfPrepared. Cells
 * report checks, body clicks and single-heart sends back through delegates, which keep
 * m_checkedFriendList and m_checkedPresentCount in step with the toggles. UpdateButtonState turns
 * those two into the send and delete button states. Bulk send and delete each confirm with a
 * dialog, wait on a server request, then reset the selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Telrorex.Network;
using Framework;

namespace Telrorex
{
	public class PartyFriendList : UiWindow
	{
		[Header("- Object")]
		public GameObject m_friendListObj;
		public GameObject m_friendNoneObj;

		[Header("- FriendList")]
		public UILabel m_totalLabel;
		public UIScrollView m_scrollView;
		public UIGrid m_grid;
		[Header("- Prefabs")]
		public GameObject m_friendCellPrefab;
		public GameObject m_friendDetailPrefab;

		[Header("- Buttons")]
		public UIButton m_sendButton;
		public UIButton m_deleteButton;

		[Header("- Sprites")]
		public UISprite m_scoreArrowSprite;
		public UISprite m_loginArrowSprite;

		/// <summary>
		/// Friends as last received from the server; its count drives the total label and whether
		/// the empty view is shown.
		/// </summary>
		protected List<FriendData> m_friendDataList = new List<FriendData>();

		/// <summary>
		/// Number of checked friends whose time_till_present is at most zero, that is, who can get
		/// a heart now.
		/// </summary>
		private int m_checkedPresentCount = 0;
		/// <summary>
		/// Sort directions, each 1 or -1; both start at -1, so the first click on a sort button
		/// flips its direction to 1.
		/// </summary>
		private int m_directionSortByScore = -1;
		private int m_directionSortByLogin = -1;
		/// <summary>
		/// Cached menu-top window, looked up lazily by updateFriendMenuTop.
		/// </summary>
		private GameObject m_friendMenuTopObj = null;

		/// <summary>
		/// Checked friends in the order they were checked; supplies the ids for bulk send and
		/// delete.
		/// </summary>
		protected List<FriendData> m_checkedFriendList = new List<FriendData>();

		/// <summary>
		/// Indexed by (direction + 1) / 2, so direction -1 picks the first name and 1 picks the
		/// second.
		/// </summary>
		private string[] m_arrowImageNames = new string[] {
			"party_button_arrow",
			"party_button_arrow_up"
		};

		override protected void onStartPreparing()
		{
			StartCoroutine(requestFriendData());
		}

		public void OnSortByScoreClicked()
		{
			// The comparer reads m_directionSortByScore each time it is called, so any later
			// re-sort of the grid uses the direction stored after this click.
			m_grid.onCustomSort = this.sortByScore;
			m_grid.repositionNow = true;
			m_grid.Reposition();
			m_scrollView.ResetPosition();
			// Starting from -1, the first click makes the direction 1 and shows index (1 + 1) / 2
			// = 1, the up arrow; a second click returns to -1 and index 0.
			m_directionSortByScore *= -1;
			m_scoreArrowSprite.spriteName = m_arrowImageNames[(m_directionSortByScore + 1) / 2];
		}

		public void OnSortByLoginClicked()
		{
			// Same steps as the score sort, with its own direction field, so the two arrows flip
			// independently.
			m_grid.onCustomSort = this.sortByLogin;
			m_grid.repositionNow = true;
			m_grid.Reposition();
			m_scrollView.ResetPosition();
			m_directionSortByLogin *= -1;
			m_loginArrowSprite.spriteName = m_arrowImageNames[(m_directionSortByLogin + 1) / 2];
		}

		public void OnPresentHeartClicked()
		{
			StartCoroutine(presentHeart());
		}

		public void OnDeleteFriendsClicked()
		{
			StartCoroutine(deleteFriends());
		}

		/// <summary>
		/// Adds a temporary SimServerComm component and polls isCommunicating each frame until the
		/// request ends. On failure or a response of another type the callback returns early and
		/// m_friendDataList keeps its previous contents, empty on the first run, which leads to the
		/// empty view.
		/// </summary>
		private IEnumerator requestFriendData()
		{
			SimServerComm comm = this.gameObject.AddComponent<SimServerComm>();
			comm.RequestComm(
				GameFriendListRequest.Create(1),
				/* onCommFinished */ (bool success, ServerWebResponse response) =>
				{
					if (!success) { return; }
					GameFriendListResponse gameFriendListResponse = response as GameFriendListResponse;

					if (gameFriendListResponse == null) { return; }

					// Clearing before copying makes a repeated fetch replace the list instead of
					// appending duplicates.
					m_friendDataList.Clear();

					for (int i = 0; i < gameFriendListResponse.friend_list.Length; i++)
					{
						m_friendDataList.Add(gameFriendListResponse.friend_list[i]);
					}
				});
			while (comm.isCommunicating)
			{
				yield return null;
			}

			Destroy(comm);

			initFriendList();

			PorthosComm.networkData.UpdateNewFriendNum();

			// Set only after the cells are built, so the window is reported ready with its grid
			// filled.
			selfPrepared = true;
		}

		/// <summary>
		/// Chooses between the empty view and the grid; the total label and the menu-top reset run
		/// in both cases.
		/// </summary>
		private void initFriendList()
		{
			if (m_friendDataList.Count == 0)
			{
				showNoFriendView();
			}
			else
			{
				m_friendListObj.SetActive(true);
				m_friendNoneObj.SetActive(false);

				foreach (FriendData friendData in m_friendDataList)
				{
					var cellobj = UiManager.Instance.Instantiate(m_friendCellPrefab, UiManager.TAG_DEFAULT, m_grid.transform);
					var cell = cellobj.GetComponent<PartyFriendListCell>();

					// Check changes update the selection, a body click opens the detail window,
					// and a finished single send lowers the present counter.
					cell.onCellChecked += CallbackOnPartyFriendCellChecked;
					cell.onClickCell += new PartyFriendListCell.OnClickPartyFriendListCell(CallbackOnClickPartyFriendCell);
					cell.onPresentFinished += new PartyFriendListCell.OnPresentFinished(callbackOnPresentFinished);

					cell.gameObject.SetActive(true);
					cell.ChangeToggleStatus(true);
					cell.UpdateFriendCell(friendData);
				}
				m_grid.repositionNow = true;
				m_grid.Reposition();
				// Sorting becomes Custom only after the first Reposition, so the first layout
				// follows the grid's configured sorting, and later repositions use onCustomSort
				// once a sort button sets it.
				m_grid.sorting = UIGrid.Sorting.Custom;
				m_scrollView.ResetPosition();

				UpdateButtonState();
			}

			// update total friend count
			updateTotalLabel();

			// update friend menu top
			updateFriendMenuTop();
		}

		private void updateTotalLabel()
		{
			if (m_totalLabel != null)
			{
				// The localized format receives the friend count as {0} and
				// PartyDef.MAX_FRIEND_COUNT as {1}.
				m_totalLabel.text = string.Format(LocalizationManager.Get("PARTY_FRIEND_LIST_COUNT"), m_friendDataList.Count, PartyDef.MAX_FRIEND_COUNT);
			}
		}

		private void showNoFriendView()
		{
			m_friendListObj.SetActive(false);
			m_friendNoneObj.SetActive(true);
		}

		/// <summary>
		/// Send is enabled only when at least one checked friend can get a heart, delete whenever
		/// any friend is checked. Example: checking two friends, one of whom already got a heart,
		/// gives a count of 1 and a list size of 2, so both buttons are enabled.
		/// </summary>
		virtual protected void UpdateButtonState()
		{
			if (m_sendButton)
			{
				m_sendButton.isEnabled = (m_checkedPresentCount > 0);
			}
			if (m_deleteButton)
			{
				m_deleteButton.isEnabled = (m_checkedFriendList.Count > 0);
			}
		}

		/// <summary>
		/// Unchecks every cell and empties the selection. With isDisableHeart, used after a bulk
		/// send succeeds, each checked and still eligible friend has its heart button disabled,
		/// gets a positive time_till_present so later checks count it as ineligible, and is grayed
		/// out on the home screen.
		/// </summary>
		private void clearToggleState(bool isDisableHeart)
		{
			foreach (Transform child in m_grid.GetChildList())
			{
				PartyFriendListCell friendListCell = child.GetComponent<PartyFriendListCell>();

				if (isDisableHeart)
				{
					if (friendListCell.toggleValue && friendListCell.RefData.time_till_present <= 0)
					{
						friendListCell.m_buttonLife.isEnabled = false;
						friendListCell.RefData.time_till_present = 3600000;

						PorthosHome.Instance.GrayoutHeart(friendListCell.RefData.user_id);
					}
				}
				friendListCell.toggleValue = false;
			}
			// The list and counter are reset here directly, not left to the toggle changes above.
			m_checkedFriendList.Clear();
			m_checkedPresentCount = 0;

			UpdateButtonState();
		}

		/// <summary>
		/// Checking adds the friend and counts them if eligible. Unchecking removes them and
		/// uncounts them only while they are still eligible and the counter is above zero, so the
		/// counter cannot go negative.
		/// </summary>
		protected void CallbackOnPartyFriendCellChecked(HomeInvitationCell invitationCell, bool cellToggle)
		{
			if (cellToggle)
			{
				m_checkedFriendList.Add(invitationCell.RefData);
				if (invitationCell.RefData.time_till_present <= 0)
				{
					m_checkedPresentCount++;
				}
			}
			else
			{
				m_checkedFriendList.Remove(invitationCell.RefData);
				if (invitationCell.RefData.time_till_present <= 0 && m_checkedPresentCount > 0)
				{
					m_checkedPresentCount--;
				}
			}
			UpdateButtonState();
		}

		protected void CallbackOnClickPartyFriendCell(PartyFriendListCell cell)
		{
			openFriendDetail(cell.RefData);
		}

		/// <summary>
		/// Called after a cell sends its own heart; the cell has already set a positive
		/// time_till_present, so a later uncheck skips the decrement and the friend is not
		/// uncounted twice.
		/// </summary>
		private void callbackOnPresentFinished(PartyFriendListCell cell)
		{
			if (cell.toggleValue && m_checkedPresentCount > 0)
			{
				m_checkedPresentCount--;
				UpdateButtonState();
			}
		}

		private void openFriendDetail(FriendData friendData)
		{
			// Pushes the detail window and passes it the friend whose cell was clicked.
			UiWindowHandle uiHandle = UiManager.CommandReq(UiManager.eCommand.Push, m_friendDetailPrefab) as UiWindowHandle;
			var friendDetail = uiHandle.Instance as PartyFriendDetail;
			friendDetail.FriendData = friendData;
		}

		/// <summary>
		/// After a Yes, sends one request with the ids of checked friends whose time_till_present
		/// is at most zero, so friends checked only for deletion are skipped.
		/// </summary>
		private IEnumerator presentHeart()
		{
			UiDialogHandle handle = UiDialogFactory.OpenYesNo("HOME_PRESENT_HEART_TITLE", "PARTY_PRESENT_HEART_TOGETHER", "DIALOG_NO", "DIALOG_YES");
			yield return StartCoroutine(handle.WaitForResponse());

			if (handle.Result != UiDialogHandle.eResult.Yes)
			{
				yield break;
			}

			List<int> present_heart_id_list = new List<int>();
			foreach (FriendData friend in m_checkedFriendList)
			{
				if (friend.time_till_present <= 0)
				{
					present_heart_id_list.Add(friend.user_id);
				}
			}

			int[] presentHeartIdList = present_heart_id_list.ToArray();

			// Set by the callback: the send counts as done only when the request succeeded and the
			// response is non-null, and anything else ends as _ng.
			bool _ok = false;
			bool _ng = false;

			SimServerComm comm = this.gameObject.AddComponent<SimServerComm>();
			comm.RequestComm(
				GameFriendPresentsRequest.Create(presentHeartIdList, 0),
				/* onCommFinished */(bool success, ServerWebResponse response) =>
				{
					if (success)
					{
						if (response != null)
						{
							_ok = true;
						}
						else
						{
							_ng = true;
						}
					}
					else
					{
						_ng = true;
					}
				});

			while (_ok == false && _ng == false)
			{
				yield return new WaitForEndOfFrame();
			}

			Destroy(comm);

			if (_ok)
			{
				handle = UiDialogFactory.OpenOneButton("HOME_PRESENT_HEART_TITLE", "HOME_PRESENT_HEART", "DIALOG_OK");
				yield return StartCoroutine(handle.WaitForResponse());

				// The selection is reset after the OK dialog is dismissed; on failure the error
				// dialog is shown and the selection stays.
				clearToggleState(true);
			}
			else if (_ng)
			{
				//赠送心失败
				handle = UiDialogFactory.OpenError("DIALOG_ERROR", "HOME_PRESENT_HEART_FAIL", "DIALOG_OK");
				yield return StartCoroutine(handle.WaitForResponse());
			}
		}

		/// <summary>
		/// After a Yes, sends the ids of every checked friend whatever their heart state. Only the
		/// success path changes anything; a failed request leaves the cells and the selection as
		/// they were.
		/// </summary>
		private IEnumerator deleteFriends()
		{
			// delete friend confirmation
			UiDialogHandle handle = UiDialogFactory.OpenYesNo("PARTY_FRIEND_DELETE", "PARTY_FRIEND_DELETE_FRIEND_TOGETHER", "DIALOG_NO", "DIALOG_YES");
			yield return StartCoroutine(handle.WaitForResponse());

			if (handle.Result != UiDialogHandle.eResult.Yes)
			{
				yield break;
			}

			bool _ok = false;
			bool _ng = false;

			List<int> del_friend_id_list = new List<int>();
			foreach (FriendData friend in m_checkedFriendList)
			{
				del_friend_id_list.Add(friend.user_id);
			}

			int[] delFriendIdList = del_friend_id_list.ToArray();

			SimServerComm comm = this.gameObject.AddComponent<SimServerComm>();
			comm.RequestComm(
				GameFriendDeleteRequest.Create(delFriendIdList),
				/* onCommFinished */(bool success, ServerWebResponse response) =>
				{
					if (success)
					{
						if (response != null)
						{
							_ok = true;
						}
						else
						{
							_ng = true;
						}
					}
					else
					{
						_ng = true;
					}
				});

			while (_ok == false && _ng == false)
			{
				yield return null;
			}

			Destroy(comm);

			// send result
			if (_ok)
			{
				handle = UiDialogFactory.OpenOneButton("PARTY_FRIEND_DELETE", "PARTY_FRIEND_DELETE_FINISHED", "DIALOG_OK");
				yield return StartCoroutine(handle.WaitForResponse());

				// Cells are removed while their toggles are still set, because
				// removeCheckedFriendCells picks cells by toggleValue; clearing first would remove
				// nothing.
				this.removeCheckedFriendCells();
				clearToggleState(false);
			}
		}

		/// <summary>
		/// Destroys each checked cell and drops its friend from m_friendDataList, then lays out the
		/// grid again, refreshes the total, and falls back to the empty view when no friends
		/// remain.
		/// </summary>
		private void removeCheckedFriendCells()
		{
			foreach (Transform child in m_grid.GetChildList())
			{
				PartyFriendListCell friendListCell = child.GetComponent<PartyFriendListCell>();

				if (friendListCell.toggleValue)
				{
					m_friendDataList.Remove(friendListCell.RefData);

					// Destroy only takes effect at the end of the frame, so detaching first keeps
					// the deleted cells out of the Reposition below.
					child.parent = null;

					Destroy(friendListCell.gameObject);
				}
			}
			m_grid.repositionNow = true;
			m_grid.Reposition();
			m_scrollView.ResetPosition();
			m_checkedFriendList.Clear();
			m_checkedPresentCount = 0;

			// update total friend count
			updateTotalLabel();

			if (m_friendDataList.Count <= 0)
			{
				showNoFriendView();
			}
			else
			{
				UpdateButtonState();
			}
		}

		/// <summary>
		/// Example: last_access values 100 and 40 differ by 60; with direction 1 the result is
		/// positive and the first cell goes after the second, giving ascending order, and direction
		/// -1 reverses it.
		/// </summary>
		private int sortByLogin(Transform a, Transform b)
		{
			var friendListCellA = a.GetComponent<PartyFriendListCell>();
			var friendListCellB = b.GetComponent<PartyFriendListCell>();

			return m_directionSortByLogin * (friendListCellA.RefData.last_access - friendListCellB.RefData.last_access);
		}

		/// <summary>
		/// Compares the long scores instead of subtracting them and returns only the direction's
		/// sign. Example: scores 500 and 300 with direction 1 return 1, placing the higher score
		/// later.
		/// </summary>
		private int sortByScore(Transform a, Transform b)
		{
			var friendListCellA = a.GetComponent<PartyFriendListCell>();
			var friendListCellB = b.GetComponent<PartyFriendListCell>();
			long scoreA = friendListCellA.RefData.score;
			long scoreB = friendListCellB.RefData.score;

			if (scoreA > scoreB)
			{
				return m_directionSortByScore;
			}
			else if (scoreA < scoreB)
			{
				return -m_directionSortByScore;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Finds the menu-top window by its instantiated object name and caches it; if none is
		/// open, nothing happens. The NewFriendNum setter hides the new-friend notice there.
		/// </summary>
		private void updateFriendMenuTop()
		{
			if (!m_friendMenuTopObj)
			{
				m_friendMenuTopObj = GameObject.Find("PartyFriendMenuTop(Clone)");
				if (!m_friendMenuTopObj)
				{
					return;
				}
			}

			PartyFriendMenuTop friendMenuTop = m_friendMenuTopObj.GetComponent<PartyFriendMenuTop>();

			friendMenuTop.NewFriendNum = 0;
		}
	}
}
