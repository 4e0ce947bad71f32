/*
 * Friend invitation window. Preparing first builds one invitation button per PartyDef.ePartyIcon
 * value. It then runs a coroutine that has NoahPartyManager fetch the app image data and downloads
 * the invite image from the resulting URL. Next it queries the server's invite status to set up
 * the balloon and description areas, and only then marks the window prepared. Button clicks come
 * back through one handler, which opens the QR code screen or starts the matching share flow on
 * NoahPartyManager.
 */
using Framework;
using NoahUnity.NoahPartyPlugin;
using Telrorex.Network;
using System.Collections;
using System.Collections.Generic;
//using UI;
using UnityEngine;

namespace Telrorex {
	//
	// フレンド招待ウィンドウ
	//
	public class PartyFriendInvitation : UiWindow
	{
		//
		// Prefabs
		//
		[SerializeField]
		[Header("- Prefabs")]
		private GameObject m_invitationCellPrefab;

		[SerializeField]
		private GameObject m_friendQRCodePrefab;

		//
		// Components
		//
		[SerializeField]
		[Header("- Components")]
		private UIGrid m_grid;

		//
		// Texture
		//
		[Header("- Texture")]
		[SerializeField]
		private UITexture m_inviteImage;

		//
		// FriendInvitation
		//
		[Header("- FriendInvitation")]
		[SerializeField]
		private UIScrollView m_scrollView;

		//
		// ついふれ
		//
		[SerializeField]
		private GameObject m_baloonRoot;
		[SerializeField]
		private GameObject m_baloonCampaignRoot;
		[SerializeField]
		private GameObject m_descriptionRoot;
		[SerializeField]
		private UILabel m_descriptionLabel;
		[SerializeField]
		private UILabel m_baloonLabel;
		[SerializeField]
		private UIScrollBar m_scrollBar;

		//
		// 初期化処理
		//
		protected override void onStartPreparing()
		{
			// 招待ボタン群を初期化
			initializeButtonList();
			StartCoroutine(InviteImageDownload());
		}

		private IEnumerator InviteImageDownload()
		{
			// Must finish before inviteImageURL is read on the next line; the coroutine runs on
			// the manager, and yielding its Coroutine waits until it ends.
			yield return NoahPartyManager.Instance.StartCoroutine(NoahPartyManager.Instance.Coroutine_AppImage());

			var coroutine = PartyWebTextureLoader.DownloadTexture(NoahPartyManager.Instance.inviteImageURL);
			yield return StartCoroutine(coroutine);

			// Once the download coroutine has ended, Current holds the last value it yielded,
			// which is taken as the texture; a null result keeps the existing texture.
			Texture2D texture = (Texture2D)coroutine.Current;
			if(texture){
				m_inviteImage.mainTexture = texture;
			}

			yield return StartCoroutine( InviteStatus() );

			// Set only after both the image and the invite status have been handled.
			this.selfPrepared = true;

			yield return null;
		}

		private IEnumerator InviteStatus()
		{
			GameInviteStatusResponse resp = null;

			SimServerComm comm = gameObject.AddComponent<SimServerComm>();
			comm.RequestComm(GameInviteStatusRequest.Create(),
				(success, response) =>
				{
					if(success == false){
						return;
					}

					resp = response as GameInviteStatusResponse;
					if(resp == null){
						return;
					}
				}
			);

			while (comm.isCommunicating)
			{
				yield return null;
			}
			Destroy(comm);

			// Without a typed response, both balloons are hidden and the description root is
			// destroyed, so it is gone for the life of this window.
			if (resp == null) {
				// リストが無かったら、バルーン群やディスクリプション欄を非表示にする。
				Destroy(m_descriptionRoot.gameObject);
				m_baloonCampaignRoot.SetActive (false);
				m_baloonRoot.SetActive (false);
			} else {
				//ついふれの設定
				if(string.IsNullOrEmpty(resp.invite_num_str)){
					//ついふれ非表示
					m_baloonCampaignRoot.SetActive (false);
					m_baloonRoot.SetActive (false);
				}else{
					//招待人数を代入
					m_baloonLabel.text = resp.invite_num_str;

					// A campaign_flg above 0, for example 1, shows only the campaign balloon; 0 or
					// less shows only the normal one; both stay hidden when invite_num_str is
					// empty.
					if(resp.campaign_flg>0){
						//ついふれ(キャンペーン)表示
						m_baloonCampaignRoot.SetActive (true);
						m_baloonRoot.SetActive (false);
					}else{
						//ついふれ表示
						m_baloonCampaignRoot.SetActive (false);
						m_baloonRoot.SetActive (true);
					}
				}

				//Descriptionの設定
				if(string.IsNullOrEmpty(resp.disp_message)){
					//Descriptionを非表示
					Destroy(m_descriptionRoot.gameObject);
				}else{
					//Descriptionを表示
					m_descriptionRoot.SetActive(true);
					m_descriptionLabel.text = resp.disp_message;
				}
			}
			// Resets the scroll once the balloons and description have been shown, hidden or
			// removed.
			m_scrollView.ResetPosition ();
		}

		//
		// 招待ボタン群を初期化
		//
		private void initializeButtonList()
		{
			//列挙型の数だけ、UI生成
			foreach (PartyDef.ePartyIcon ePartyIcon in System.Enum.GetValues(typeof(PartyDef.ePartyIcon)))
			{
				// Runs once per enum value, so a new value gets a button here without other
				// changes.
				GameObject cell_obj = UiManager.Instance.Instantiate(m_invitationCellPrefab, UiManager.TAG_DEFAULT, m_grid.transform);
				PartyInvitationCell cell = cell_obj.GetComponent<PartyInvitationCell>();

				cell.SetCellInfo(ePartyIcon);
				cell.onInvitationCellClicked += callbackOnInvitationButtonClicked;
			}

			//これがないと、正常に値が出ない。
			m_grid.repositionNow = true;
			m_grid.Reposition();
		}

		//
		// 各ボタンが押された時の、コールバックを登録。
		//
		private void callbackOnInvitationButtonClicked(PartyInvitationCell invitationCell)
		{
			//ボタンの種類によって、切り替える。
			PartyDef.ePartyIcon ePartyIcon = invitationCell.InvitationButtonType;
			// Icon types without a case do nothing. Share flows run as coroutines on
			// NoahPartyManager rather than on this window, so destroying this window doesn't stop
			// them.
			switch (ePartyIcon)
			{
				case PartyDef.ePartyIcon.QRCode:
				{
					//QRコード画面に移動
					HomeManager.PushUiReq(m_friendQRCodePrefab, Home.ePushUiAction.Overlay);
					break;
				}
				
				case PartyDef.ePartyIcon.Twitter:
				{
					//Twitter画面に移動
					NoahPartyManager.Instance.StartCoroutine(NoahPartyManager.Instance.Coroutine_InviteFriend(NoahPartyInviteType.Twitter));
					break;
				}
				
				case PartyDef.ePartyIcon.LINE:
				{
					//LINE画面に移動
					NoahPartyManager.Instance.StartCoroutine(NoahPartyManager.Instance.Coroutine_InviteFriend(NoahPartyInviteType.Line));
					break;
				}
				
				case PartyDef.ePartyIcon.Facebook:
				{
					//Facebook画面に移動
					NoahPartyManager.Instance.StartCoroutine(NoahPartyManager.Instance.Coroutine_InviteFriend(NoahPartyInviteType.Facebook));
					break;
				}
				
				case PartyDef.ePartyIcon.SMS:
				{
					//SMS画面に移動
					NoahPartyManager.Instance.StartCoroutine(NoahPartyManager.Instance.Coroutine_InviteFriend(NoahPartyInviteType.Sms));
					break;
				}
				
				case PartyDef.ePartyIcon.Email:
				{
					//Email画面に移動
					NoahPartyManager.Instance.StartCoroutine(NoahPartyManager.Instance.Coroutine_InviteFriend(NoahPartyInviteType.Email));
					break;
				}
			}
		}
	}
}
