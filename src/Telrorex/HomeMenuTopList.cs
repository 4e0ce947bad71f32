/*
 * Builds the home menu's scrollable list of cells and routes each cell's click to its action. It
 * makes one cell per eMenuButton value except MultiPlay and FriendInvite, and each cell's
 * onMenuCellClicked is wired to callbackOnMenuButtonClicked. A click pushes an overlay window,
 * opens a web view or an external URL, starts the tutorial, or runs a coroutine. onStartPreparing
 * fills the version label, builds the list, starts the fade and marks the window prepared. The
 * name change flow loops between an input window and a confirmation window until the player
 * confirms, finding each window by its clone name and polling its flags.
 */
using System.Collections;
using UnityEngine;

namespace Telrorex
{
	public class HomeMenuTopList : UiWindow
	{
		/// <summary>
		/// Cells are created in the order Enum.GetValues returns, which is ascending value order,
		/// so reordering these members reorders the menu.
		/// </summary>
		public enum eMenuButton
		{
			Config = 0,
			HowToPlay,
			Help,
			MultiPlay,
			Event,
			Info,
			FriendInvite,
			NameChange,
			TakeOver,
			PurchaseInfo,
			Credit,
			Question,
			Policy,
		}

		[SerializeField][Header("- Prefabs")]
		private GameObject _menuCellPrefab;

		[SerializeField]
		private GameObject _settingPrefab			= null;

		[SerializeField]
		private GameObject _takeOverPrefab			= null;

		[SerializeField]
		private GameObject _purchaseInfoPrefab		= null;

		[SerializeField]
		private GameObject _nameChangePrefab		= null;

		[SerializeField]
		private GameObject _nameChangeOKPrefab		= null;

		[SerializeField][Header("- Components")]
		private UIGrid _grid						= null;

		[SerializeField]
		private UIScrollView _scrollView			= null;

		[SerializeField]
		private UILabel _version					= null;


		//------ Method ------//
		// Unity
		protected override void UiAwake()
		{
			base.UiAwake();
		}

		//------- Method -------//
		// UiWindow
		protected override void onStartPreparing()
		{
			// The localized "MENU_VERSION" text is the format pattern, and the build version fills
			// its first placeholder.
			this._version.text	= string.Format(Localization.Get("MENU_VERSION"), Framework.BuildTime.BUILD_VERSION);

			initialize_menu_list();

			// Only starts fade_wait; selfPrepared below is set without waiting for the fade to
			// begin.
			StartCoroutine(fade_wait());

			selfPrepared = true;
		}
		
		// UiWindow
		protected override void UiStart()
		{
			base.UiStart();

			// Overwrite replaces the shown info text without pushing the previous one onto
			// UiHomeInfoManager's stack, so no Pop is needed for it.
			UiHomeInfoManager.Overwrite("INFO_MENU");
		}

		// UiWindow
		protected override void UiOnDestroy()
		{
			Framework.SingletonBase<HomeManager>.Instance.ClearChildBusy();
		}

		// 初期化
		private void initialize_menu_list()
		{
			GameObject take_over_cell = null;

			foreach ( eMenuButton tmp_bantton in System.Enum.GetValues( typeof( eMenuButton ) ) )
			{
				// These two values get no cell here, so their switch cases below are not reached
				// from this list.
				if ( tmp_bantton == eMenuButton.MultiPlay|| tmp_bantton == eMenuButton.FriendInvite )
				{
					// 非表示
					continue;
				}

				// Each cell is parented to the grid's transform so that UIGrid.Reposition lays it
				// out with the others.
				GameObject tmp_object = Framework.SingletonBase<Framework.UiManager>.Instance.Instantiate(this._menuCellPrefab, Framework.UiManager.TAG_DEFAULT, this._grid.transform);

				// The TakeOver cell is kept so its visibility can be applied once the whole list
				// exists.
				if ( tmp_bantton == eMenuButton.TakeOver )
				{
					take_over_cell	= tmp_object;
				}

				HomeMenuTopCell tmp_cell = tmp_object.GetComponent<HomeMenuTopCell>();

				tmp_cell.SetCellInfo( tmp_bantton );
				tmp_cell.onMenuCellClicked += callbackOnMenuButtonClicked;
			}

			// Layout runs once, after every cell is created, and the scroll view is reset
			// afterwards so it matches the laid-out content.
			this._grid.repositionNow = true;
			this._grid.Reposition();

			this._scrollView.ResetPosition();

			if ( null != take_over_cell )
			{
				// Visibility of the TakeOver cell follows the server-side isTakeoverButtonActive
				// flag.
				take_over_cell.SetActive( PorthosComm.networkData.isTakeoverButtonActive );
			}
		}

		// メニューボタンクリックされた時のコールバック
		private void callbackOnMenuButtonClicked(HomeMenuTopCell	in_menuCell)
		{
			eMenuButton tmp_button_type	= in_menuCell.MenuButtonType;

			switch(tmp_button_type)
			{
			case eMenuButton.Config:		// 設定メニュー
				HomeManager.PushUiReq(this._settingPrefab, Home.ePushUiAction.Overlay);
				break;

			case eMenuButton.TakeOver:
				StartCoroutine( co_startTakeOverProcess() );
				break;

			case eMenuButton.PurchaseInfo:
				HomeManager.PushUiReq(this._purchaseInfoPrefab, Home.ePushUiAction.Overlay);
				break;

			case eMenuButton.NameChange:
				StartCoroutine( co_nameChangeProcess() );
				break;
			
			// The four web-view buttons share one case and choose their URL with a second test.
			// Only Credit passes "INFO_WINDOW_CLOSE_1" as the third argument; the others pass
			// null.
			case eMenuButton.Help:
			case eMenuButton.Event:
			case eMenuButton.Info:
			case eMenuButton.Credit:
				if ( tmp_button_type == eMenuButton.Help )
				{
					UiWindowFactory.OpenWebView(	in_menuCell.Name,
													PorthosComm.networkData.GetURL(NetworkData.eURL.Help),
													null,
													false,
													null,
													Framework.UiManager.ePanel.Middle);
				}
				else if ( tmp_button_type == eMenuButton.Event )
				{
					UiWindowFactory.OpenWebView(	in_menuCell.Name,
													PorthosComm.networkData.GetURL(NetworkData.eURL.Event),
													null,
													false,
													null,
													Framework.UiManager.ePanel.Middle);
				}
				else if ( tmp_button_type == eMenuButton.Info )
				{
					UiWindowFactory.OpenWebView(	in_menuCell.Name,
													PorthosComm.networkData.GetURL(NetworkData.eURL.Information),
													null,
													false,
													null,
													Framework.UiManager.ePanel.Middle);
				}
				else if ( tmp_button_type == eMenuButton.Credit )
				{
					UiWindowFactory.OpenWebView(	in_menuCell.Name,
													PorthosComm.networkData.GetURL(NetworkData.eURL.Credit),
													"INFO_WINDOW_CLOSE_1",
													false,
													null,
													Framework.UiManager.ePanel.Middle);
				}
			
				break;

			case eMenuButton.MultiPlay:
				StartCoroutine( Framework.SingletonBase<NoahPartyManager>.Instance.Coroutine_OpenMultiPlay() );
				break;

			case eMenuButton.FriendInvite:
				StartCoroutine( Framework.SingletonBase<NoahPartyManager>.Instance.Coroutine_OpenInvite() );
				break;

			case eMenuButton.Question:
				// Question leaves the app through Application.OpenURL instead of an in-app web
				// view.
				Application.OpenURL( PorthosComm.networkData.GetURL(NetworkData.eURL.Contact) );
				break;

			case eMenuButton.HowToPlay:
				PuzzleTutorialManager.ChangePuzzleTutorial( PuzzleTutorialManager.eStartType.MenuButton );
				break;

			case eMenuButton.Policy:
				// Policy takes its URL from GetCommonURL with the key "user_agreement" rather than
				// from an eURL value.
				UiWindowFactory.OpenWebView(	in_menuCell.Name,
												PorthosComm.networkData.GetCommonURL("user_agreement"),
												"INFO_WINDOW_CLOSE_1",
												false,
												null,
												Framework.UiManager.ePanel.Middle);
				break;

			}
		}

		// 名前変更処理
		private IEnumerator co_nameChangeProcess()
		{
			// Both values persist across loop passes, so a name rejected on the confirmation
			// screen becomes the starting text of the next input window.
			bool	ok				= false;
			string	reserve_name	= string.Empty;

			while ( !ok )
			{
				// 名前入力画面
				HomeManager.PushUiReq(this._nameChangePrefab, Home.ePushUiAction.Overlay);

				{
					GameObject		obj		= null;
					// The pushed window is located by its clone name, polling once per frame until
					// it exists.
					while ( obj == null )
					{
						obj		= GameObject.Find("UIPlayerNameInput(Clone)");
						yield return null;
					}

					UIPlayerNameInput	name_input	= obj.GetComponent<UIPlayerNameInput>();
					// Fields are written only after the window reports Prepared.
					while ( !name_input.Prepared )
					{
						yield return null;
					}

					// The first pass seeds an empty string; later passes seed the previously
					// entered name.
					name_input.user_name		= reserve_name;
					name_input.isFirstPlay		= false;

					while ( !name_input.confirmed )
					{
						yield return null;
					}

					// The entered name is copied out before PopUiReq, while the window still
					// exists.
					reserve_name = name_input.user_name;

					HomeManager.PopUiReq();

					// Unity's overloaded == makes a destroyed object compare equal to null, so
					// this waits until the input window is actually gone before the next one is
					// pushed.
					while ( obj != null )
					{
						yield return null;
					}
				}

				// 名前確認画面
				HomeManager.PushUiReq(this._nameChangeOKPrefab, Home.ePushUiAction.Overlay);

				{
					GameObject		obj		= null;
					while ( obj == null )
					{
						obj		= GameObject.Find("UIPlayerNameOK(Clone)");
						yield return null;
					}

					UIPlayerNameOK		name_ok		= obj.GetComponent<UIPlayerNameOK>();
					while ( !name_ok.Prepared )
					{
						yield return null;
					}
					name_ok.change_name		= reserve_name;

					while ( !name_ok.finished )
					{
						yield return null;
					}

					// If ok is false, the outer loop goes back to the input window with
					// reserve_name kept.
					ok	= name_ok.ok;

					HomeManager.PopUiReq();

					while ( obj != null )
					{
						yield return null;
					}
				}

				// On confirmation the party nickname is overridden and the sync state is read. The
				// completion dialog is then shown and awaited before the status is refreshed.
				// Because ok is now true, the outer loop ends.
				if ( ok )
				{
					// パーティのニックネームを上書き
					yield return StartCoroutine( Framework.SingletonBase<NoahPartyManager>.Instance.Coroutine_OverridePartyNickName() );

					// パーティ情報で名前を強制同期（UI更新のみ）
					bool		isRenameInParty	= Framework.SingletonBase<NoahPartyManager>.Instance.IsNameSyncComplete();

					// The completion dialog opens only after the loading indicator has stopped.
					while ( Framework.LoadingIndicator.IsPlaying )
					{
						yield return null;
					}

					Framework.UiDialogHandle	handle	= UiDialogFactory.OpenNameChangeComplete( reserve_name, isRenameInParty, Framework.UiManager.ePanel.Middle, false );
					yield return StartCoroutine( handle.WaitForResponse() );

					// プレイヤーステータス再表示
					HomeStatus.ReflectParameters();
				}
			}
		}


		/// <summary>
		/// Because the check is an if and not a loop, this waits at most one frame before starting
		/// the fade to clear.
		/// </summary>
		private IEnumerator fade_wait()
		{
			if ( !this.Opened )
			{
				yield return null;
			}

			Framework.Fade.Start( Color.clear );
		}

		/// <summary>
		/// Logs in through NoahPartyManager, passing true. The takeover window is pushed only if
		/// isNoahReady is true afterwards; otherwise a failure dialog is shown and awaited, and the
		/// coroutine ends.
		/// </summary>
		private IEnumerator co_startTakeOverProcess()
		{
			// Party ログイン
			yield return StartCoroutine( Framework.SingletonBase<NoahPartyManager>.Instance.Coroutine_LoginAndAgreedAgreement( true ) );

			if ( !NoahPartyManager.isNoahReady )
			{
				// ログイン失敗ならダイアログつける
				Framework.UiDialogHandle	handle	= UiDialogFactory.OpenConfirmation( "PARTY_LOGIN_TITLE", "PARTY_LOGIN_FAILED", Framework.UiManager.ePanel.Middle, false, false );
				yield return StartCoroutine( handle.WaitForResponse() );
				yield break;
			}

			HomeManager.PushUiReq(this._takeOverPrefab, Home.ePushUiAction.Overlay);
		}
	}
}
