/*
 * Friend-add button handler. On click it runs the party login and agreement coroutine. If
 * NoahPartyManager is not ready afterwards it shows a login-failed confirmation; otherwise it
 * pushes the friend-invite prefab as an overlay.
 */
using System.Collections;

using UnityEngine;

namespace Telrorex
{
	public class HomeFriendInvitation : MonoBehaviour
	{
		public GameObject m_partyFriendInvitePrefab;

		// Use this for initialization
		void Awake()
		{
		}

		// Use this for initialization
		void Start()
		{
		}

		// Update is called once per frame
		void Update()
		{
		}

		void OnDestroy()
		{
		}

		public void OnAddFriendClick()
		{
			StartCoroutine(partyLogin());
		}

		private IEnumerator partyLogin()
		{
			// P互換機能ＩＤ連携が済んでいればＰ１／Ｐ２ログインは無処理で完了する
			yield return StartCoroutine(Framework.SingletonBase<NoahPartyManager>.Instance.Coroutine_LoginAndAgreedAgreement(true));
			// Readiness is checked after the login coroutine ends, whatever its outcome.
			if(!NoahPartyManager.isNoahReady)
			{
				var handle = UiDialogFactory.OpenConfirmation("PARTY_LOGIN_TITLE", "PARTY_LOGIN_FAILED");
				yield return StartCoroutine(handle.WaitForResponse());
			}
			else
			{
				Telrorex.HomeManager.PushUiReq(m_partyFriendInvitePrefab, Telrorex.Home.ePushUiAction.Overlay);
			}
			yield return null;
		}
	}
}
