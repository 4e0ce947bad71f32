/*
 * Lets the player pick one friend and send them an invitation. Preparing runs co_Prepare, which
 * fetches the friend list through a temporary SimServerComm and marks the window prepared when
 * communication ends; UiStart then builds one HomeInvitationCell per friend. Cells report toggles
 * to callbackOnInvitationCellChecked, which keeps the chosen user ID in _friendIDToRequest and
 * greys out the other cells, and the send button is enabled only while an ID is chosen. Sending
 * shows a success or failure dialog and, on success, raises onInvitationSent and asks for the
 * window to close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Framework;
using Telrorex.Network;

namespace Telrorex
{
	public class HomeInvitation : UiWindow
	{
		public delegate void OnInvitationSend();
		public OnInvitationSend onInvitationSent;

		[Header("- GameObject")]
		[SerializeField] private GameObject _invitationCellPrefab;

		[Header("- Component")]
		[SerializeField] private UIButton _sendBtn;
		[SerializeField] private UIGrid _grid;
		[SerializeField] private UIScrollView _scrollView;
		[SerializeField] private GameObject _noFriendObj;

		List<HomeInvitationCell> _invitationCellList = new List<HomeInvitationCell>();
		GameFriendListResponse _friendListResponse;
		/// <summary>
		/// -1 means no friend is chosen.
		/// </summary>
		int _friendIDToRequest = -1;

		protected override void UiAwake()
		{
			base.UiAwake();
		}

		protected override void onStartPreparing()
		{
			StartCoroutine(co_Prepare());
		}

		protected override void UiStart()
		{
			initializeFriendList();
		}

		//#region _ Sets.
		public void OnClickSend()
		{
			StartCoroutine(on_push_send());
		}
		//#endregion _ Sets.

		//#region Internal methods.
		public void OnClickInviteFriend()
		{
			StartCoroutine(NoahPartyManager.Instance.Coroutine_OpenInvite());
		}

		void initializeFriendList()
		{
			if (_friendListResponse != null && _friendListResponse.friend_list.Length > 0)
			{
				_noFriendObj.SetActive(false);

				List<FriendData> friendList = new List<FriendData>(_friendListResponse.friend_list);
				// Sorts ascending by last_access; the cells show that value as time elapsed since
				// access, so the most recently active friends come first.
				friendList.Sort((a, b) => { return a.last_access - b.last_access; });
				foreach (FriendData friend in friendList)
				{
					GameObject go = UiManager.Instance.Instantiate(_invitationCellPrefab, UiManager.TAG_DEFAULT, _grid.transform);
					HomeInvitationCell cell = go.GetComponent<HomeInvitationCell>();
					cell.onCellChecked += callbackOnInvitationCellChecked;
					// The cell fills its labels and UserID from this data in its own Start, so its
					// UserID is -1 until then.
					cell.RefData = friend;
					_invitationCellList.Add(cell);
				}
				_grid.repositionNow = true;
				_grid.Reposition();
				_scrollView.ResetPosition();
			}
			else
			{
				_noFriendObj.SetActive(true);
			}

			check_if_friend_selected();
		}

		void callbackOnInvitationCellChecked(HomeInvitationCell invitationCell, bool cellToggle)
		{
			if (cellToggle == true)
			{
				// Unchecking leaves the ID set, so updateFriendListToggle can still tell which
				// cell was the chosen one before it clears the ID.
				_friendIDToRequest = invitationCell.UserID;
			}
			updateFriendListToggle(cellToggle);
			check_if_friend_selected();
		}

		/// <summary>
		/// Checking user 7 greys out and locks every other cell; unchecking 7 re-enables them and
		/// then resets the ID to -1. A user ID of 0 never enters the loop.
		/// </summary>
		void updateFriendListToggle(bool cellToggle)
		{
			// 초대는 1명만 가능하므로, 체크가 있는 친구는 항상 1명이다.
			// 체크한 토글 외의 다른 토글은 끈다.
			if (_friendIDToRequest > 0)
			{
				foreach (HomeInvitationCell invitationCell in _invitationCellList)
				{
					if (invitationCell.UserID != _friendIDToRequest)
					{
						invitationCell.ChangeToggleStatus(!cellToggle);
					}
				}
			}

			if (cellToggle == false)
				// 체크 푸는 경우
			{
				_friendIDToRequest = -1;
			}
		}

		void check_if_friend_selected()
		{
			_sendBtn.isEnabled = _friendIDToRequest >= 0 ? true : false;
		}
		//#endregion Internal methods.

		System.Collections.IEnumerator co_Prepare()
		{
			SimServerComm comm = gameObject.AddComponent<SimServerComm>();
			comm.RequestComm(
				GameFriendListRequest.Create(1), (success, response) =>
				{
					if (success)
					{
						_friendListResponse = response as GameFriendListResponse;
					}
					else
					{
					}
				}
			);

			while (comm.isCommunicating)
			{
				yield return null;
			}

			// Set even when the request fails, which leaves _friendListResponse null so UiStart
			// shows the no-friend object.
			selfPrepared = true;

			Destroy(comm);
		}

		System.Collections.IEnumerator on_push_send()
		{
			UiDialogHandle handle = null;

			bool _ok = false;
			bool _ng = false;

			SimServerComm _comm = gameObject.AddComponent<SimServerComm>();
			_comm.RequestComm(
				GameSendInvitationRequest.Create(_friendIDToRequest), (success, response) =>
					{
						if (success)
						{
							// A successful call with a null response still counts as a failure.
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
					}
				);

			while (_ok == false && _ng == false)
			{
				yield return new WaitForEndOfFrame();
			}

			if (_ok)
			{
				handle = UiDialogFactory.OpenConfirmation(
					"RESULT_INVITATION_TITLE",
					"RESULT_INVITATION_SEND_SUCCESS"
				);
				yield return StartCoroutine(handle.WaitForResponse());
			}
			else if (_ng)
			{
				handle = UiDialogFactory.OpenConfirmation(
					 "ERROR_NETWORK_DIALOG_TITLE",
					 "RESULT_INVITATION_SEND_FAIL"
				);
				yield return StartCoroutine(handle.WaitForResponse());
			}

			Destroy(_comm);

			if (_ok)
			{
				if (onInvitationSent != null)
				{
					onInvitationSent();
				}
				HomeManager.PushButtonIDReq(Home.eButtonID.Close);
			}
		}
	}
}
