/*
 * Takes over an account from a transfer ID and password. Preparation waits for a URL request and
 * then marks the dialog ready. Each take-over click starts at most one TakeOverAccount run at a
 * time. That run checks that the ID parses as a long, then sends the ID, password, device uuid,
 * current login account and platform to the server. On success it stores the returned account and
 * party ids, resets login and registers the take-over with the party manager. Any other status
 * shows a message and returns to the title screen.
 */
using System.Collections;
using UnityEngine;
using Framework;
using Telrorex.Network;

namespace Telrorex
{
	public class PartyMoveIDInputDialog : UiDialog
	{
		/* MEMBER FIELDS
		---------------------------------------------------------------------*/
		[SerializeField]
		[Header("- Input")]
		public UIInput		m_inputID;
		public UIInput		m_inputPassword;

		[SerializeField]
		[Header("- Label")]
		public UILabel		m_buttonNo;
		public UILabel		m_buttonYes;
		public UILabel		m_inputTitle1;
		public UILabel		m_inputTitle2;

		/// <summary>
		/// Blocks a second transfer while one is running; it is cleared at the end of
		/// TakeOverAccount on every path.
		/// </summary>
		private	bool		m_isTakeOver = false;

		/* PROPERTIES
		---------------------------------------------------------------------*/
		public string	buttonNo {
			// Each label setter ignores a missing label and shows null as empty text.
			set { if (m_buttonNo != null) m_buttonNo.text = (value != null) ? value : string.Empty; }
		}

		public string	buttonYes {
			set { if (m_buttonYes != null) m_buttonYes.text = (value != null) ? value : string.Empty; }
		}

		public string	inputTitle1 {
			set { if (m_inputTitle1 != null) m_inputTitle1.text = (value != null) ? value : string.Empty; }
		}

		public string	inputTitle2 {
			set { if (m_inputTitle2 != null) m_inputTitle2.text = (value != null) ? value : string.Empty; }
		}


		/* OVERRIDE FUNCTIONS
		---------------------------------------------------------------------*/
		protected override void	onStartPreparing()
		{
			StartCoroutine(routine_prepare());
		}

		/* MEMBER FUNCTIONS 
		---------------------------------------------------------------------*/
		public void OnClickTakeOver()
		{
			if( m_isTakeOver == false )
			{
				m_isTakeOver = true;
				StartCoroutine( TakeOverAccount() );
			}
		}

		//=================================================================================================
		private IEnumerator		routine_prepare()
		{
			yield return PorthosComm.RequestGetURL(true);
			selfPrepared = true;
		}

		//=================================================================================================
		private IEnumerator TakeOverAccount()
		{
			CommonAccountTransfer2Response	accountTransferResponse = null;

			long transferId;
			// Input such as "12a", an empty field or a number too large for a long shows the ID
			// error and never reaches the server.
			if( long.TryParse( m_inputID.value, out transferId ) == false )
			{
				UiDialogHandle _accountTransferDialogHandle = UiDialogFactory.OpenConfirmation(
					"DIALOG_INFORMATION",
					"PARTY_TAKEOVER_DIALOG_ID_ERROR",
					UiManager.ePanel.MiddleHigh, false, false);

				yield return StartCoroutine(_accountTransferDialogHandle.WaitForClose());
			}
			else
			{
				string accountPass = m_inputPassword.value;

				// アカウント引継応答が来るまで待つ.
				SimServerComm	comm = this.gameObject.AddComponent<SimServerComm>();
				comm.RequestComm(
					CommonAccountTransfer2Request.Create( transferId, accountPass, SaveContext.uuid, SaveContext.loginAccount, (Application.platform==RuntimePlatform.Android) ? CommonDef.PLATFORM_ANDROID : CommonDef.PLATFORM_IOS ),
					(bool success, ServerWebResponse response) =>
					{
						// A failed call leaves the response null, which skips every dialog below
						// and only clears the in-progress flag.
						if(success == false) { return; }
						accountTransferResponse = response as CommonAccountTransfer2Response;
					});
				
				while(comm.isCommunicating == true)
				{
					yield return null;
				}
				UnityEngine.Object.Destroy(comm);

				if( accountTransferResponse != null )
				{
					GameDef.eACCOUNT_TRANSFER_STATUS status = (GameDef.eACCOUNT_TRANSFER_STATUS)accountTransferResponse.status;
					// The failure text is the default; NO_CHANGE and NOT_FOUND replace it, and any
					// other non-success status keeps it.
					string localize_key = "DIALOG_ACCOUNT_TRANSFER_FAILED";
					switch( status )
					{
					case GameDef.eACCOUNT_TRANSFER_STATUS.SUCCESS:
						{
							//引継ぎ成功!
							SaveContext.loginAccount = accountTransferResponse.account_id;
							NoahPartyManager.Instance.transferedAccount = accountTransferResponse.party_id;

							//アカウント引継を元のアカウントにメッセージをリクエストするので、引継アカウントのinquiryIDを引き継ぎます。
							if( string.IsNullOrEmpty( accountTransferResponse.inquiry_id) == false )
							{
								LoginManager.inquiryID = accountTransferResponse.inquiry_id;
							}

							//再ログインさせる
							LoginManager.ResetLogin();

							// NOAHパーティの引継ぎ登録をする
							yield return StartCoroutine(NoahPartyManager.Instance.PartyTakeOverAccount(NoahPartyManager.Instance.transferedAccount,accountPass));
							break;
						}
					case GameDef.eACCOUNT_TRANSFER_STATUS.NO_CHANGE:
						localize_key = "DIALOG_ACCOUNT_TRANSFER_NO_CHANGE";
						break;
					case GameDef.eACCOUNT_TRANSFER_STATUS.NOT_FOUND:
						localize_key = "DIALOG_ACCOUNT_TRANSFER_NOT_FOUND";
						break;
					default:
						break;
					}

					if( status != GameDef.eACCOUNT_TRANSFER_STATUS.SUCCESS )
					{
						//失敗!
						UiDialogHandle _accountTransferDialogHandle = UiDialogFactory.OpenConfirmation(
							"DIALOG_INFORMATION",
							localize_key,
							UiManager.ePanel.Front, false, false);

						yield return StartCoroutine(_accountTransferDialogHandle.WaitForResponse());
						// Once any non-success message is answered, the game goes back to the
						// title screen.
						HomeManager.ChangeTitle();
					}
				}
			}
			m_isTakeOver = false;
			yield break;
		}
	}
}
