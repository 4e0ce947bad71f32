/*
 * Builds the friend menu's top screen. It refreshes party friend data, asks the server for
 * menu-top data for the current user, and then shows the friend-request and new-friend notices
 * plus either the first active banner or no banner space. The NewFriendNum and FriendRequestNum
 * setters refresh their notice at once, so other windows can change the counts after preparation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Telrorex.Network;
using Framework;

namespace Telrorex
{
	public class PartyFriendMenuTop : UiWindow
	{
		public GameObject m_noticeFriendApprovalObj;
		public GameObject m_noticeFriendListObj;
		public GameObject m_infoBannerObj;

		public UILabel m_friendApprovalLabel;
		public UiBanner m_infoBanner;
		public UIGrid m_grid;

		private BannerData m_bannerData;

		private int m_newFriendNum = 0;
		private int m_friendRequestNum = 0;

		public int NewFriendNum
		{
			get
			{
				return m_newFriendNum;
			}
			set
			{
				m_newFriendNum = value;
				this.updateNewFriendStatus();
			}
		}

		public int FriendRequestNum
		{
			get
			{
				return m_friendRequestNum;
			}
			set
			{
				m_friendRequestNum = value;
				this.updateFriendRequestStatus();
			}
		}

		override protected void onStartPreparing()
		{
			StartCoroutine(requestMenuTop());
		}

		/// <summary>
		/// Results go to locals in the callback and reach the fields only after the request ends.
		/// On failure or a response of another type, the counts stay 0 and no banner is chosen, so
		/// both notices hide and the banner area collapses.
		/// </summary>
		private IEnumerator requestMenuTop()
		{
			yield return StartCoroutine(NoahPartyManager.Instance.Coroutine_UpdatePartyFriend(true));

			int[] targetUserId = new int[] {
				PorthosComm.userData.user_id
			};

			SimServerComm comm = this.gameObject.AddComponent<SimServerComm>();

			int newFriendNum = 0;
			int friendRequestNum = 0;
			BannerData bannerData = null;
			GameFriendMenuTopResponse resp = null;
			comm.RequestComm(
				GameFriendMenuTopRequest.Create(targetUserId),
				/* onCommFinished */(bool success, ServerWebResponse response) =>
				{
					if (!success) { return; }
					resp = response as GameFriendMenuTopResponse;

					if (resp == null) { return; }
					{
						newFriendNum = resp.new_friend_num;
						friendRequestNum = resp.party_friend_request_num;


						if (resp.banner_list != null)
						{
							// The first banner for which IsActiveBanner is true is used, and later
							// ones are ignored.
							foreach (BannerData tmpBannerData in resp.banner_list)
							{
								if (UiBanner.IsActiveBanner(tmpBannerData))
								{
									bannerData = tmpBannerData;
									break;
								}
							}
						}
					}
				});
			while(comm.isCommunicating)
			{
				yield return null;
			}

			Destroy(comm);

			// Written to the fields directly rather than through the properties, since initMenuTop
			// refreshes both notices right after.
			m_friendRequestNum = friendRequestNum;
			m_newFriendNum = newFriendNum;
			m_bannerData = bannerData;

			if (resp != null)
			{
				PorthosComm.networkData.Set(resp);
			}

			this.initMenuTop();
		}

		private void initMenuTop()
		{
			this.updateFriendRequestStatus();
			this.updateNewFriendStatus();

			if (m_bannerData != null)
			{
				m_infoBanner.bannerData = m_bannerData;
			}
			else
			{
				// Without a banner, the grid moves up by the banner texture's height and each cell
				// grows by an equal share. Example: a height of 120 with 4 buttons adds 30 to
				// cellHeight; integer division drops any remainder.
				int infoHeight = m_infoBannerObj.  GetComponentInChildren<UITexture>().height;

				// reposition buttons
				m_grid.transform.localPosition += new Vector3(0.0f, infoHeight, 0.0f);

				// update grid
				m_grid.cellHeight += infoHeight / m_grid.GetChildList().Count;
				m_grid.repositionNow = true;

				// banner object
				m_infoBannerObj.SetActive(false);
			}

			selfPrepared = true;
		}

		private void updateFriendRequestStatus()
		{
			// The notice is hidden at zero, and any other count shows it with the count formatted
			// in.
			if (m_friendRequestNum == 0)
			{
				m_noticeFriendApprovalObj.SetActive(false);
			}
			else
			{
				m_noticeFriendApprovalObj.SetActive(true);
				m_friendApprovalLabel.text = string.Format(LocalizationManager.Get("PARTY_HAS_NEW_FRIEND_REQUESTS"), m_friendRequestNum);
			}
		}

		private void updateNewFriendStatus()
		{
			m_noticeFriendListObj.SetActive(m_newFriendNum > 0);
		}
	}
}
