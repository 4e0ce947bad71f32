/*
 * Home friend and multiplay menu. It shows notice badges and enables the friend-request button
 * only once the party manager reports the agreement as accepted. Preparing refreshes the badges at
 * once and, if the agreement is still missing, also starts a refresh that polls every frame until
 * it is accepted. Waking the window starts that same waiting refresh. Both click handlers run
 * their coroutines on the party manager rather than on this window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Telrorex {
	public class HomeFriendMultiTop : UiWindow {
		public GameObject	m_noticeManageFriendObj = null;
		public GameObject	m_noticeRequestFriendObj = null;
		public GameObject	m_noticeMultiPlayObj = null;
		public UIButton		m_buttonRequestFriend = null;
		
		private bool		m_not_agree;
		
		protected override void onStartPreparing()
		{
			// Passing false refreshes the badges immediately without waiting for the agreement.
			StartCoroutine(check_active(false));
		
			NoahPartyManager	party = Framework.SingletonBase<NoahPartyManager>.Instance;
			if(party!=null)
			{
				m_not_agree	= !party.HasAgreedAgreement();
				if(m_not_agree)
				{
					StartCoroutine(check_active(true));
				}
			}
			
			selfPrepared = true;
		}
		
		public void OnClick_FriendManage()
		{
			// The coroutine is hosted by the party manager, so its lifetime follows that object
			// rather than this window.
			Framework.SingletonBase<NoahPartyManager>.Instance.StartCoroutine(Framework.SingletonBase<NoahPartyManager>.Instance.Coroutine_OpenMyRoom());
		}

		public void OnClick_MultiPlay()
		{
			Framework.SingletonBase<NoahPartyManager>.Instance.StartCoroutine(Framework.SingletonBase<NoahPartyManager>.Instance.Coroutine_OpenHiroba());
		}
		
		private void OnUiWindowWake()
		{
			StartCoroutine(check_active(true));
		}
		
		private IEnumerator check_active(bool wait_noah)
		{
			NoahPartyManager	party	= Framework.SingletonBase<NoahPartyManager>.Instance;
			if(party!=null)
			{
				if(wait_noah)
				{
					// Polls once per frame. While the agreement stays unaccepted this loop never
					// ends, so the badges below only update after acceptance.
					while(!party.HasAgreedAgreement())
					{
						yield return null;
					}
					m_not_agree	= false;
				}
				
				bool	agree = party.HasAgreedAgreement();

				m_noticeRequestFriendObj.SetActive(!agree);
				m_buttonRequestFriend.isEnabled = agree;
			}
			else
			{
				// With no party manager, the request notice is always shown and the request button
				// stays disabled.
				m_noticeRequestFriendObj.SetActive(true);
				m_buttonRequestFriend.isEnabled = false;
			}
			
			// A badge is shown when its server count is above zero.
			m_noticeManageFriendObj.SetActive(PorthosComm.networkData.partyFriendRequestNum>0);
			m_noticeMultiPlayObj.SetActive(PorthosComm.networkData.partyHirobaUpdateNum>0);
		}
	}
}
