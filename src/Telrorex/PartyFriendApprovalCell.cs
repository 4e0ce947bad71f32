/*
 * Row for one pending friend request. Each button starts a coroutine that asks for confirmation,
 * sends an accept or deny request for RefData.user_id, waits for the server callback, shows a
 * completion dialog on success and then raises the matching event. Declining the confirmation ends
 * the coroutine with no request and no event. A failed request skips the completion dialog but
 * still raises the event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//using UI;
using Framework;
using Telrorex.Network;

namespace Telrorex
{
	public class PartyFriendApprovalCell : PartyFriendListCell
	{
		// after approval process finished...
		public delegate void OnFinishedApproval(PartyFriendApprovalCell cell);
		/// <summary>
		/// Raised after every accept attempt, whether or not the server accepted it; stays null
		/// unless a listener is added.
		/// </summary>
		public OnFinishedApproval onFinishedApproval = null;

		// after rejecting process finished...
		public delegate void OnFinishedRejecting(PartyFriendApprovalCell cell);
		public OnFinishedRejecting onFinishedRejecting = null;

		//
		// アクション
		//
		public void OnCancelClicked()
		{
			StartCoroutine(rejectFriendRequest());
		}

		public void OnApprovalClicked()
		{
			StartCoroutine(approvalFriendRequest());
		}

		//
		// 招待された時に、承認の処理
		//
		private IEnumerator approvalFriendRequest()
		{
			//承認しますか？
			var handle = UiDialogFactory.OpenYesNo("PARTY_APPROVAL_TITLE", string.Format(LocalizationManager.Get("PARTY_APPROVAL_CONFIRM"),Name), "DIALOG_NO", "DIALOG_YES");
			yield return StartCoroutine(handle.WaitForResponse());

			// Anything but Yes leaves the cell as it is and raises no event.
			if (handle.Result != UiDialogHandle.eResult.Yes)
			{
				yield break;
			}

			//承認処理
			var comm = gameObject.AddComponent<SimServerComm>();
			// Set from the request callback; exactly one becomes true, and a success with a null
			// response counts as a failure.
			bool ok = false;
			bool ng = false;

			comm.RequestComm(GameFriendRequestAcceptRequest.Create(RefData.user_id),	// (引数) user_id = 承認するフレンドのID
				(success, response) =>
				{
					if (success)
					{
						if (response != null)
						{
							ok = true;
						}
						else
						{
							ng = true;
						}
					}
					else
					{
						ng = true;
					}

				}
			);

			// Polls once per frame until the callback has set one of the flags.
			while (!ok && !ng)
			{
				yield return null;
			}

			if (ok)
			{
				//承認完了
				handle = UiDialogFactory.OpenOneButton("PARTY_APPROVAL_TITLE", "PARTY_APPROVAL_FINISHED", "DIALOG_OK");
				yield return StartCoroutine(handle.WaitForResponse());
			}

			// Runs on failure too, so a listener that removes the cell drops it in either case.
			if (onFinishedApproval != null)
			{
				onFinishedApproval(this);
			}
		}

		//
		// 招待された時に、拒否の処理
		//
		private IEnumerator rejectFriendRequest()
		{
			//拒否しますか？
			var handle = UiDialogFactory.OpenYesNo("PARTY_APPROVAL_TITLE", string.Format(LocalizationManager.Get("PARTY_REJECT_CONFIRM"), Name), "DIALOG_NO", "DIALOG_YES");
			yield return StartCoroutine(handle.WaitForResponse());

			// Same flow as approval, with the deny request, its own dialog texts and its own
			// event.
			if (handle.Result != UiDialogHandle.eResult.Yes)
			{
				yield break;
			}

			//拒否処理
			var comm = gameObject.AddComponent<SimServerComm>();
			bool ok = false;
			bool ng = false;

			comm.RequestComm(GameFriendRequestDenyRequest.Create(RefData.user_id),	// (引数) user_id = 拒否するフレンドのID
				(success, response) =>
				{
					if (success)
					{
						if (response != null)
						{
							ok = true;
						}
						else
						{
							ng = true;
						}
					}
					else
					{
						ng = true;
					}

				}
			);

			while (!ok && !ng)
			{
				yield return null;
			}

			if (ok)
			{
				//拒否完了
				handle = UiDialogFactory.OpenOneButton("PARTY_APPROVAL_TITLE", "PARTY_REJECT_FINISHED", "DIALOG_OK");
				yield return StartCoroutine(handle.WaitForResponse());
			}

			if (onFinishedRejecting != null)
			{
				onFinishedRejecting(this);
			}
		}
	}
}
