/*
 * A friend row built on HomeInvitationCell that shows a new-friend icon and a heart button,
 * reports body clicks through onClickCell, and sends a single heart itself. After a confirmed send
 * succeeds, it disables its button, marks its friend ineligible, tells its list through
 * onPresentFinished and grays out that friend's heart on the home screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Telrorex.Network;
using Framework;

namespace Telrorex
{
	public class PartyFriendListCell : HomeInvitationCell
	{
		public UISprite m_newIcon;
		public UIButton m_buttonLife;

		public delegate void OnClickPartyFriendListCell(PartyFriendListCell cell);
		public OnClickPartyFriendListCell onClickCell;

		public delegate void OnPresentFinished(PartyFriendListCell cell);
		public OnPresentFinished onPresentFinished;

		public void OnPushExchange()
		{
			StartCoroutine(on_push_notify());
		}

		public void OnPushCellBody()
		{
			if (onClickCell != null)
			{
				onClickCell(this);
			}
		}

		/// <summary>
		/// The new icon shows when new_flg is nonzero, and the heart button is enabled only when
		/// time_till_present is at most zero.
		/// </summary>
		public void UpdateFriendCell(FriendData friendData)
		{
			UpdateCell(friendData);
			m_newIcon.gameObject.SetActive(friendData.new_flg != 0);

			m_buttonLife.isEnabled = (RefData.time_till_present <= 0);
		}

		private IEnumerator on_push_notify()
		{
			SimServerComm _comm = this.gameObject.AddComponent<SimServerComm>();

			UiDialogHandle handle = UiDialogFactory.OpenYesNo("HOME_PRESENT_HEART_TITLE", string.Format(LocalizationManager.Get("HOME_PRESENT_HEART_CONFIRM"), Name), "DIALOG_NO", "DIALOG_YES");
			yield return StartCoroutine(handle.WaitForResponse());

			if (handle.Result == UiDialogHandle.eResult.Yes)
			{
				bool _ok = false;
				bool _ng = false;

				// A one-element id list, so the request goes to this row's friend alone.
				int[] user_id_list = new int[] { RefData.user_id };

				_comm.RequestComm(
					GameFriendPresentsRequest.Create(user_id_list, 0),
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

				// Polled each frame until the callback sets a result; success needs both a
				// successful request and a non-null response.
				while (_ok == false && _ng == false)
				{
					yield return new WaitForEndOfFrame();
				}

				if (_ok)
				{
					//赠送心成功
					handle = UiDialogFactory.OpenOneButton("HOME_PRESENT_HEART_TITLE", "HOME_PRESENT_HEART", "DIALOG_OK");
					yield return StartCoroutine(handle.WaitForResponse());


					if (m_buttonLife != null)
					{
						m_buttonLife.isEnabled = false;
					}

					// Set before onPresentFinished fires, so the list already sees this friend as
					// ineligible when it adjusts its counter.
					RefData.time_till_present = 3600000;

					if (onPresentFinished != null)
					{
						onPresentFinished(this);
					}

					PorthosHome.Instance.GrayoutHeart(RefData.user_id);
				}
				else if (_ng)
				{
					//赠送心失败
					handle = UiDialogFactory.OpenError("DIALOG_ERROR", "HOME_PRESENT_HEART_FAIL", "DIALOG_OK");
					yield return StartCoroutine(handle.WaitForResponse());
				}
			}
		}
	}
}
