/*
 * Shows the account's inquiry ID, name and two purchase totals in a window, and copies the inquiry
 * ID to the clipboard on request. The labels get their localized captions on awake. When preparing
 * starts, a coroutine asks the server for the data, appends each value to its caption and keeps
 * the inquiry ID. It then marks the window prepared once the request ends, whether or not the
 * request succeeded.
 */
using UnityEngine;
using System.Collections;


namespace Telrorex
{
	public class DialogUserInfo : UiWindow
	{
		[SerializeField] UILabel inquiryIDLabel;
		[SerializeField] UILabel nameLabel;
		[SerializeField] UILabel cpBuyLabel;
		[SerializeField] UILabel coinBuyLabel;

		/// <summary>
		/// This stays empty until a successful response arrives, so a copy made before then puts an
		/// empty string on the clipboard.
		/// </summary>
		string reserve_inquiry_id = string.Empty;

		protected override void UiAwake()
		{
			inquiryIDLabel.text = Localization.Get( "TITLE_USERINFO_INQUIRY_ID" );
			nameLabel.text = Localization.Get( "TITLE_USERINFO_NAME" );
			cpBuyLabel.text = Localization.Get( "TITLE_USERINFO_DIA" );
			coinBuyLabel.text = Localization.Get( "TITLE_USERINFO_COIN" );

			base.UiAwake();
		}

		protected override void onStartPreparing()
		{
			StartCoroutine( co_get_user_close_data() );
		}

		public void OnClickClipboardCopy()
		{
			StartCoroutine( co_clipboard_copy() );
		}

		IEnumerator co_get_user_close_data()
		{
			var comm = gameObject.AddComponent<Framework.SimServerComm>();

			var account_id = LoginManager.accountID;
			comm.RequestComm
			(
				Network.CommonUserCloseDataRequest.Create( account_id ),
				delegate(bool success, Framework.ServerWebResponse response)
				{
					if( success )
					{
						var result = response as Network.CommonUserCloseDataResponse;
						inquiryIDLabel.text = Localization.Get( "TITLE_USERINFO_INQUIRY_ID" ) + result.inquiry_id;
						nameLabel.text = Localization.Get( "TITLE_USERINFO_NAME" ) + result.name;
						cpBuyLabel.text = Localization.Get( "TITLE_USERINFO_DIA" ) + result.cp_buy.ToString();
						coinBuyLabel.text = Localization.Get( "TITLE_USERINFO_COIN" ) + result.coin_buy.ToString();

						reserve_inquiry_id = result.inquiry_id;
					}
				}
			);

			while( comm.isCommunicating == true )
			{
				yield return null;
			}
			UnityEngine.Object.Destroy( comm );

			// This is set after a failed request too, which leaves the labels showing captions
			// only.
			selfPrepared = true;
		}

		IEnumerator co_clipboard_copy()
		{
			UniClipboard.SetText( reserve_inquiry_id );

			var handle = UiDialogFactory.OpenConfirmation(
				"DIALOG_INFORMATION",
				"TITLE_USERINFO_COPY_DONE",
				Framework.UiManager.ePanel.MiddleHigh );
			yield return StartCoroutine( handle.WaitForResponse() );
		}
	}
}
