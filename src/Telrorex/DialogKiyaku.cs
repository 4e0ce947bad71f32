/*
 * Shows a multi-page user agreement in a dialog. On preparation it requests the agreement list
 * from the server, shows the first entry's text as the message, and then cycles through the
 * entries on each click. The page label always names the entry that the next click will show.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Framework;
using Telrorex.Network;

using Telrorex.sound;

namespace Telrorex
{
	public class DialogKiyaku : UiDialog 
	{
		[Header("- DialogKiyaku")]
		public UILabel m_labelPage;

		CommonUserAgreementResponse m_userResponseAgreement;
		int m_pageIndex = 0;

		protected override void onStartPreparing ()
		{
			StartCoroutine(get_kiyaku());
		}

		protected override void UiAwake ()
		{
			m_labelPage.text = "ページ切り替え";

			this.message = string.Empty;

			base.UiAwake ();
		}

		public void OnClick()
		{
			this.PlaySE(UiConfig.eSE.Select);

			// Advances and wraps around: with 3 entries, index 2 becomes (2+1)%3 = 0, which is the
			// first entry again.
			m_pageIndex = (m_pageIndex + 1) % m_userResponseAgreement.user_agreement_list.Length;
			change_page(m_pageIndex);
		}

		private IEnumerator get_kiyaku()
		{
			bool ok = false;
			bool ng = false;

			// The request component is added to this object only for the duration of the call and
			// is destroyed at the end of the coroutine.
			SimServerComm comm = this.gameObject.AddComponent<SimServerComm>();
			comm.RequestComm(
				CommonUserAgreementRequest.Create(),
				(bool success, Framework.ServerWebResponse response) =>
				{
					if( success )
					{
						m_userResponseAgreement = response as CommonUserAgreementResponse;
					}
					// A failed call, or a response of another type, leaves the field null, so ng
					// is set and the wait loop ends.
					if( m_userResponseAgreement != null )
					{
						ok = true;
					}
					else
					{
						ng = true;
					}
				});

			while( ok == false && ng == false ) { yield return new WaitForEndOfFrame(); }

			if( ok )
			{
				change_page(0);
			}
			else
			{
				this.message = string.Empty;
			}

			while (LoadingIndicator.IsPlaying == true) { yield return null; }

			// After a failure selfPrepared is left unset.
			if( !ng ) { selfPrepared = true; }

			GameObject.Destroy(comm);
		}

		private void change_page(int in_pageIndex)
		{
			UserAgreement curUserAgreement = m_userResponseAgreement.user_agreement_list[in_pageIndex];

			// With 3 entries, showing index 2 puts entry 0's title on the label.
			int nxtIndex = (in_pageIndex + 1) % m_userResponseAgreement.user_agreement_list.Length;
			UserAgreement nxtUserAgreement = m_userResponseAgreement.user_agreement_list[nxtIndex];

			m_labelPage.text = string.Format("{0} >>", nxtUserAgreement.title);
			this.message = curUserAgreement.text;
		}
	}
}
