/*
 * Runs the puzzle tutorial scene as a singleton behaviour. Start chooses between two flows: a
 * title and registration flow for users who are not logged in, and a resume flow for users who
 * are. Both flows load asset bundles, build the tutorial UI and end in routine_tutorial_select,
 * which shows a selection dialog and runs one challenge coroutine per pass. Each challenge resets
 * shared puzzle state, spawns pieces, plays scripted balloons and fake-touch demonstrations, then
 * polls per-frame flags that other puzzle code writes through the static setters until success or
 * timeout. On success the challenge sends a tutorial flag, after which the select loop cleans the
 * board and reopens the dialog. SkipReq stops every coroutine on this behaviour and restarts that
 * loop from the remembered dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Framework;
using Telrorex;
using Telrorex.Network;

namespace Telrorex
{
	//----------------------------------------------
	/// <summary>
	/// パズルチュートリアルマネージャー
	/// </summary>
	public class PuzzleTutorialManager : SingletonBase<PuzzleTutorialManager>
	{
		//------------------------------------------
		/// <summary>
		/// 使用プレハブ列挙.
		/// </summary>
		public enum ePrefab : int
		{
			/// <summary>
			/// Each member's integer value indexes m_prefabFileArray in get_prefab, so reordering
			/// or inserting members changes which array slot each name reads; the ArrayEnumLabel
			/// attribute on the array labels its slots by this enum.
			/// </summary>
			TitleCurtain,           // 幕
			UiArrow,                // UI（矢印）
			UiFinger,           	// UI（指）
			Instruction,            // 説明板
			Good,       			// いいね〜！
			UiStartButton,          // スタートボタン
            DlgKiyaku,              // 規約ダイアログ
            DlgTutorialSelect,      // 遊び方を見る
            Bg,                     // 背景
            UiSelectFirstCast,      // 配役
            DlgMovieTutorialSelect, // 遊び方を見る(ムービー有)
            /// <summary>
            /// Instantiated by create_tap_arrow as a child of a transform handed in through
            /// AttachTapArrow or ShowTapArrow.
            /// </summary>
            UiTapArrow,
		}

        /// <summary>
        /// Read in Start from the scene argument "START_TYPE" (FirstPlay when absent). It decides
        /// how Escape is handled in Update and whether the exit path returns to Home.eStartup.Menu
        /// (MenuButton) or Home.eStartup.Home (the other two values).
        /// </summary>
        public enum eStartType
        {
            FirstPlay,              // 初回プレイ
            MenuButton,

            HomeButton,
        }

		/// <summary>
		/// The same array goes through three stages: LoadReq in asset_bundle_load_req, Initialize
		/// in routine_asset_bundle_instantiate, and UnloadReq in asset_bundle_unload, with
		/// get_prefab reading m_prefab in between.
		/// </summary>
		[ArrayEnumLabel(typeof(ePrefab))]
		public Util.PrefabFile[] m_prefabFileArray;	// プレハブファイル配列

		//------------------------------------------
		const int c_skillLevel = 1;		// スキル強度

        /// <summary>
        /// Both offsets are added to the current localPosition of the match display and combo
        /// singletons each time routine_asset_bundle_instantiate runs. They are not assigned as
        /// absolute positions.
        /// </summary>
        [Space(8.0f)]
        public float m_matchDisplayPosOffsetY;
        public float m_comboPosOffsetY;

        /// <summary>
        /// Resource path used only by the lazy movieTutorialDefinition getter.
        /// </summary>
        public string m_movieTutorialDifinitionFile;

		//------------------------------------------
		bool m_isAssetBundleLoaded;	// アセットバンドルがロードされているか

		/// <summary>
		/// Set once in Start from the scene argument; it stays fixed for the life of the scene.
		/// </summary>
		eStartType m_startType;
		/// <summary>
		/// Cleared at the top of every routine_title pass and set from outside through the static
		/// isPressStart setter; the title polling loop waits for it to become true.
		/// </summary>
		bool m_isPressStart;
		/// <summary>
		/// Re-entry guard for skip_req: true from the moment a skip starts until routine_skip has
		/// scheduled a fresh select loop.
		/// </summary>
		bool m_isSkipSequence;
		/// <summary>
		/// Holds the balloon opened by start_hoo_balloon until its wait finishes. routine_skip and
		/// the select loop close it and null it if a challenge ended while it was still open.
		/// </summary>
		UiDialogHandle m_dialogHooBalloonHandle;
		GameObject m_startButtonObj;
		/// <summary>
		/// Pooled "ready go" object that is non-null only while routine_ready_go is waiting on it;
		/// routine_skip pushes it back to the pool through a ref so the field ends up cleared.
		/// </summary>
		GameObject m_readyGoObj;
		GameObject m_arrowObj;
		GameObject m_fingerObj;
		GameObject m_titleCurtainObj;
		UiTutorialInstruction m_uiTutorialInstruction;
		UiPopInWindowCtrl m_uiTutorialGood;
		/// <summary>
		/// Only ever raised by the matchCount setter; nothing in this class reads it.
		/// </summary>
		int m_matchCount;
		/// <summary>
		/// These three flags are written by puzzle code through the static setters and are reset by
		/// the challenges before each play loop. The challenges poll them once per frame.
		/// </summary>
		bool m_isReleasePinball;
		bool m_isSpecialPieceExplode;
		bool m_isSpecialPieceImpactFinish;
		bool m_isUseSkill;
		/// <summary>
		/// Reset to 0 before the swipe challenge's play loop and written from outside through the
		/// static swipeLength setter; clearing needs a value above 2.0.
		/// </summary>
		float m_swipeLength;
		int m_currentPageIndex;
		/// <summary>
		/// Chosen from outside through the tutorialFlagType setter while the selection dialog is
		/// open, then read by routine_tutorial_select to pick the challenge and the flag to
		/// compare.
		/// </summary>
		Telrorex.Network.GameDef.eTUTORIAL_FLAG_TYPE m_tutorialFlagType;
		/// <summary>
		/// True while routine_title waits on the URL request, the terms dialog or the terms error
		/// dialog; during FirstPlay, Update lets Escape close the forefront UiDialog only inside
		/// that window.
		/// </summary>
		bool m_networkWaiting;
		MovieTutorialDefinition m_movieTutorialDifinition;
		/// <summary>
		/// Gates for the static tap-arrow hooks. challenge_common_initialize_core clears both, and
		/// only the pinball movie challenge and the skill challenge turn one of them on.
		/// </summary>
		bool m_isAttachTapArrowEnabled;
		bool m_isShowTapArrowEnabled;
		/// <summary>
		/// Tracks only the arrow created by show_tap_arrow; arrows created by attach_tap_arrow are
		/// not kept here, so hide_tap_arrow does not remove them.
		/// </summary>
		GameObject m_tapArrowObj;

		/// <summary>
		/// Remembered by routine_tutorial_select so routine_skip can reopen the same kind of
		/// selection dialog after a skip.
		/// </summary>
		ePrefab m_currentTutorialPrefab = ePrefab.DlgTutorialSelect;	// 現在のチュートリアル

        // パブリック
        public static bool isPressStart
        {
            set
            {
                // This setter, like the others below except swipeLength, drops the write without
                // error when no instance exists.
                if (SingletonBase<PuzzleTutorialManager>.Exists)
                {
                    SingletonBase<PuzzleTutorialManager>.Instance.m_isPressStart = value;
                }
            }
        }

        public static int currentPageIndex
        {
            get
            {
                // Reads fall back to 0 when the manager is not alive, so callers outside the
                // tutorial scene see page 0.
                return (SingletonBase<PuzzleTutorialManager>.Exists) ? SingletonBase<PuzzleTutorialManager>.Instance.m_currentPageIndex : 0;
            }

            set
            {
                if (SingletonBase<PuzzleTutorialManager>.Exists)
                {
                    SingletonBase<PuzzleTutorialManager>.Instance.m_currentPageIndex = value;
                }
            }
        }

        public static Telrorex.Network.GameDef.eTUTORIAL_FLAG_TYPE tutorialFlagType
        {
            set
            {
                if (SingletonBase<PuzzleTutorialManager>.Exists)
                {
                    SingletonBase<PuzzleTutorialManager>.Instance.m_tutorialFlagType = value;
                }
            }
        }

        public static int matchCount
        {
            set
            {
                if (SingletonBase<PuzzleTutorialManager>.Exists)
                {
                    // Keeps the largest value ever reported: with a stored 3, setting 2 leaves 3
                    // and setting 5 stores 5, so the value never goes down within one instance.
                    SingletonBase<PuzzleTutorialManager>.Instance.m_matchCount = Mathf.Max(SingletonBase<PuzzleTutorialManager>.Instance.m_matchCount, value);
                }
            }
        }

        public static bool isReleasePinball
        {
            set
            {
                if (SingletonBase<PuzzleTutorialManager>.Exists)
                {
                    SingletonBase<PuzzleTutorialManager>.Instance.m_isReleasePinball = value;
                }
            }
        }

        public static bool isSpecialPieceExplode
        {
            set
            {
                if (SingletonBase<PuzzleTutorialManager>.Exists)
                {
                    SingletonBase<PuzzleTutorialManager>.Instance.m_isSpecialPieceExplode = value;
                }
            }
        }

        public static bool isSpecialPieceImpactFinish
        {
            set
            {
                if (SingletonBase<PuzzleTutorialManager>.Exists)
                {
                    SingletonBase<PuzzleTutorialManager>.Instance.m_isSpecialPieceImpactFinish = value;
                }
            }
        }

        public static bool isUseSkill
        {
            set
            {
                if (SingletonBase<PuzzleTutorialManager>.Exists)
                {
                    SingletonBase<PuzzleTutorialManager>.Instance.m_isUseSkill = value;
                }
            }
        }

        public static float swipeLength
        {
            get
            {
                return SingletonBase<PuzzleTutorialManager>.Instance.m_swipeLength;
            }

            set
            {
                SingletonBase<PuzzleTutorialManager>.Instance.m_swipeLength = value;
            }
        }

        public MovieTutorialDefinition movieTutorialDefinition
        {
            get
            {
                // Loaded on first access and cached; asset_bundle_unload calls UnloadReq on it
                // only if this getter (and so the load) has run.
                if (m_movieTutorialDifinition == null)
                {
                    m_movieTutorialDifinition = ResourceLoader.Load<MovieTutorialDefinition>(m_movieTutorialDifinitionFile);
                }
                return m_movieTutorialDifinition;
            }
        }

		// SingletonBase
		protected override void OnSingletonAwake() { Util.Unpause(); }
		/// <summary>
		/// Teardown runs in this order: unpause, clear every pool, destroy the curtain, release
		/// bundles, stop BGM, detach the gacha callback, hide the title and destroy the start
		/// button.
		/// </summary>
		protected override void OnSingletonDestroy()
		{
            Util.Unpause();

            PoolManager.ClearAll();

			Util.SafeDestroy(ref m_titleCurtainObj);
			// Releases nothing unless asset_bundle_load_req ran first, because it checks
			// m_isAssetBundleLoaded.
			asset_bundle_unload();

            BgmManagerBase.Stop();

			// Clears the callback that routine_select_first_cast installed, so gacha events no
			// longer reach a lambda whose coroutine died with this object.
			HomeGacha.Event = null;
			CommonContainer.Title.Hide();
            Util.SafeDestroy(ref m_startButtonObj);
		}

		//------------------------------------------
		IEnumerator Start()
		{
            // Missing arguments default to FirstPlay, which is also the default of
            // ChangePuzzleTutorial.
            m_startType = SceneManager.CurrentScene.GetArgValue<eStartType>("START_TYPE", eStartType.FirstPlay);

			// The screen starts fully black; routine_title fades it to clear only when the fade
			// alpha is still at least 1, and routine_halfway always starts a fade to clear.
			Util.SetFadeImmediate(Color.black);

			// One frame passes before the curtain is instantiated and the login state is read.
			yield return null;

			// 幕
			m_titleCurtainObj = GameObject.Instantiate(get_prefab(ePrefab.TitleCurtain)) as GameObject;
			// worldPositionStays is false, so the curtain keeps its prefab-local transform under
			// this object.
			m_titleCurtainObj.transform.SetParent(transform, false);

			// ログインしているか？
			if (!LoginManager.isLoggedIn)
			{
				// Not logged in leads to the title, terms and registration loop; a logged-in user
				// skips straight to loading and resuming the tutorial.
				StartCoroutine(routine_title());
			}
			else
			{
				StartCoroutine(routine_halfway());
			}
		}

		//------------------------------------------
		void Update()
		{
			// Escape is handled only when a forefront UI exists and UiManager is not mid-command.
			// Outside FirstPlay it closes an open tutorial-select dialog unless the pause menu is
			// enabled; in FirstPlay it closes the forefront UiDialog only while m_networkWaiting
			// is true.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				var handle = UiManager.GetForefrontUI();
				// The else-if below pairs with the start-type check, so the network-waiting branch
				// is reachable only in FirstPlay.
				if (handle != null && UiManager.IsExecutingCommand == false)
				{
                    if (m_startType != eStartType.FirstPlay)
                    {
                        // A missing pause menu singleton counts the same as a disabled one.
                        if (SingletonBase<UiPauseMenu>.Instance == null || UiPauseMenu.isEnabled == false)
                        {
                            var dialog = handle.Instance as DialogTutorialSelect;
                            if (dialog != null && dialog.Opened == true)
                            {
                                Framework.CriSeManager<Telrorex.sound.eSE_ID>.Play(Telrorex.sound.eSE_ID.sys_ng);
                                dialog.Close();
                                return;
                            }
                        }
                    }

					else if (m_networkWaiting == true)
					{					
						// Any UiDialog qualifies here, including the terms and error dialogs
						// opened while m_networkWaiting is true.
						var dialog = handle.Instance as UiDialog;
						if (dialog != null && dialog.Opened == true)
						{
                            Framework.CriSeManager<Telrorex.sound.eSE_ID>.Play(Telrorex.sound.eSE_ID.sys_ng);
							dialog.Close();
							return;
						}
					}
				}
			}
		}

        /// <summary>
        /// Switches to the "puzzle_tutorial" scene and passes in_type under the key "START_TYPE",
        /// which Start reads back; the other positional arguments are passed unchanged to
        /// SceneManager.ChangeScene.
        /// </summary>
        public static void ChangePuzzleTutorial(eStartType in_type = eStartType.FirstPlay)
        {
            SceneManager.ChangeScene
            (
                "puzzle_tutorial",
                SceneManager.Type.Level,
                true,
                0.5f,
                false,
                true,
                true,
                true,
                new KeyValuePair<string, object>("START_TYPE", in_type)
            );
        }

		/// <summary>
		/// Forwards only when the instance is non-null, so calling it outside this scene has no
		/// effect.
		/// </summary>
		public static void SkipReq()
		{
            if (SingletonBase<PuzzleTutorialManager>.Instance != null)
            {
                SingletonBase<PuzzleTutorialManager>.Instance.skip_req();
            }
		}

        // 矢印のアタッチ通知
        public static void AttachTapArrow(Transform in_root)
        {
            // Creates an arrow only while m_isAttachTapArrowEnabled is set, which happens only
            // during the pinball movie challenge.
            SingletonBase<PuzzleTutorialManager>.Instance.attach_tap_arrow(in_root);
        }

        // 矢印のアタッチ通知
        public static void ShowTapArrow(Transform in_root)
        {
            SingletonBase<PuzzleTutorialManager>.Instance.show_tap_arrow(in_root);
        }

        // 矢印のアタッチ通知
        public static void HideTapArrow()
        {
            SingletonBase<PuzzleTutorialManager>.Instance.hide_tap_arrow();
        }

		//------------------------------------------
        // アセットバンドルロードリクエスト(先行で必要なもののみロードをする)
        void asset_bundle_load_req( ) 
        {
            // Only requests loads; the data actually arrives when a later
            // AssetBundleManager.LoadStorageOrDownloadExec or FirstCommAndDownload runs, which is
            // why both callers wait on one of those before instantiating.
            PuzzleContainer.AssetBundleLoadReq();

            foreach (var prefab_file in m_prefabFileArray)
            {
                prefab_file.LoadReq();
            }

            // Marks that UnloadReq is now owed, so asset_bundle_unload knows to release on
            // destroy.
            m_isAssetBundleLoaded = true;
        }

		//------------------------------------------
		// アセットバンドル化したリソースをインスタンス化
        IEnumerator routine_asset_bundle_instantiate()
		{
			// Must run after the bundles requested above have loaded, because it initializes
			// containers and instantiates prefabs drawn from them.
			yield return PuzzleContainer.Initialize();

			// Pre-fills pools with the given counts (30 pieces, 15 of each score and trail effect,
			// 1 of each single-use effect) so objects can be taken from the pools instead of
			// created during play.
			PuzzleContainer.Prepare(PuzzleContainer.ePrefab.UiPiece, 30, PoolManager.ePOOL_TYPE.NGUI);
			PuzzleContainer.Prepare(PuzzleContainer.ePrefab.UiPieceScore, 15, PoolManager.ePOOL_TYPE.NGUI);
			PuzzleContainer.Prepare(PuzzleContainer.ePrefab.UiPieceScoreFever, 15, PoolManager.ePOOL_TYPE.NGUI);
			PuzzleContainer.Prepare(PuzzleContainer.ePrefab.EfcErase, 15, PoolManager.ePOOL_TYPE.OBJECT);
			PuzzleContainer.Prepare(PuzzleContainer.ePrefab.EfcFeverTrail, 15, PoolManager.ePOOL_TYPE.OBJECT);
			PuzzleContainer.Prepare(PuzzleContainer.ePrefab.EfcSkillTrail, 15, PoolManager.ePOOL_TYPE.OBJECT);
			PuzzleContainer.Prepare(PuzzleContainer.ePrefab.UiEfcMagnet, 1, PoolManager.ePOOL_TYPE.OBJECT);
			PuzzleContainer.Prepare(PuzzleContainer.ePrefab.EfcSkillCharge, 1, PoolManager.ePOOL_TYPE.OBJECT);
			PuzzleContainer.Prepare(PuzzleContainer.ePrefab.UiFeverMiddle, 1, PoolManager.ePOOL_TYPE.NGUI);
			PuzzleContainer.Prepare(PuzzleContainer.ePrefab.UiFeverMiddleLow, 1, PoolManager.ePOOL_TYPE.OBJECT);

			// Waits one frame after pool setup before moving singleton UI and configuring the
			// puzzle HUD for tutorial use.
			yield return null;		

            // マッチ数ポップの高さ変更
            SingletonBase<UiFixedMatchDisplay>.Instance.transform.localPosition += new Vector3(0.0f, m_matchDisplayPosOffsetY, 0.0f);

            // 同時マッチポップの高さ変更
            SingletonBase<UiCombo>.Instance.transform.localPosition += new Vector3(0.0f, m_comboPosOffsetY, 0.0f);

            // パズルカーテンと同期しているストーリーボードを非表示(背景色は残す)
            PuzzleCurtain.HideStoryBoard();

            // 観客の初期化
            UiAudience.InitActiveAudience(0);

            // ゲームタイマーをチュートリアルモード
            UiGameTimer.SetTutorialMode(true);

            // ポーズメニュー開閉時のカーテンコントロールをOFF
            UiPauseMenu.isCurtainControlOff = true;

			// 幕を開く
			PuzzleCurtain.OpenImm();

			// プレハブ群初期化
			foreach (var prefab_file in m_prefabFileArray)
			{
				// Each prefab file has to be initialized here before get_prefab reads m_prefab for
				// the UI pieces created below.
				prefab_file.Initialize();
			}

			// 背景
			instantiate_by_ui(ePrefab.Bg, UiManager.ePanel.Back);

			// 説明板
			{
				// The instruction board and the "good" pop-in are created once and then reused:
				// every challenge only calls SetMessage, Open and Close on them.
				var go = instantiate_by_ui(ePrefab.Instruction, UiManager.ePanel.MiddleLow);
				m_uiTutorialInstruction = go.GetComponent<UiTutorialInstruction>();
			}

			// いいね〜
			{
				var go = instantiate_by_ui(ePrefab.Good, UiManager.ePanel.MiddleHigh);
				m_uiTutorialGood = go.GetComponent<UiPopInWindowCtrl>();
			}

			// 矢印
			m_arrowObj = instantiate_by_ui(ePrefab.UiArrow, UiManager.ePanel.MiddleHigh);
			// The arrow and finger start hidden; show_arrow, the fake-touch demos and routine_skip
			// toggle them later.
			m_arrowObj.SetActive(false);

			// 指
			m_fingerObj = instantiate_by_ui(ePrefab.UiFinger, UiManager.ePanel.MiddleHigh);
			m_fingerObj.SetActive(false);
		}

		//------------------------------------------
		void asset_bundle_unload()
		{
			// Guards against releasing twice or releasing what was never requested; the flag is
			// cleared once everything is released.
			if (m_isAssetBundleLoaded)
			{
				if (m_movieTutorialDifinition != null)
				{
					m_movieTutorialDifinition.UnloadReq();
				}

				foreach (var prefab_file in m_prefabFileArray)
				{
					prefab_file.UnloadReq();
				}

				m_isAssetBundleLoaded = false;
			}
		}

		//------------------------------------------
		IEnumerator routine_title()
		{
            // Close and takeover status are fetched first, because networkData.isClosed is read
            // below to decide whether a start button appears.
            yield return PorthosComm.RequestCloseStatus();
            yield return PorthosComm.RequesTakeoverStatus();

            // Each pass restarts from the title screen. The loop continues when the terms are
            // refused or registration fails, and breaks only after a successful login.
            while(true)
            {
    			// Reset at every pass so a press from an earlier pass cannot skip the title.
    			m_isPressStart = false;

    			CommonContainer.Title.Show();

                // 終了時は押せない
                if ( ! PorthosComm.networkData.isClosed )
                {
    			    // When the service reports closed, no start button is created, so the loop
    			    // below can only end through the isPressStart setter or by quitting.
    			    m_startButtonObj = instantiate_by_ui(ePrefab.UiStartButton, UiManager.ePanel.MiddleHigh);
                }

    			// Only the first pass starts from an opaque screen; later passes find the fade
    			// already clear and skip straight to waiting for the press.
    			if (Fade.GetAlpha() >= 1.0f)
    			{
    				Fade.Start(Color.clear);

    				while (Fade.IsDone == false)
    				{
    					yield return null;
    				}
    			}

    			// Polls once per frame. Escape opens a yes/no dialog and the loop waits for its
    			// answer before polling again; a Yes result quits the application.
    			while (m_isPressStart == false)
    			{
					if (Input.GetKeyDown(KeyCode.Escape))
					{
                        Framework.CriSeManager<Telrorex.sound.eSE_ID>.Play(Telrorex.sound.eSE_ID.sys_ng);
						// The dialog result is checked against Yes, whichever of the two label
						// keys ends up on which button.
						var dialog_handle = UiDialogFactory.OpenYesNo("DIALOG_INFORMATION", "DIALOG_BACKBUTTON_END", "DIALOG_NO", "DIALOG_YES", UiManager.ePanel.MiddleHigh, false);
						yield return StartCoroutine(dialog_handle.WaitForResponse());
						if (dialog_handle.Result == Framework.UiDialogHandle.eResult.Yes)
						{
                            Application.Quit();
						}
					}
                    yield return null;
                }

    			CommonContainer.Title.Hide();
                Util.SafeDestroy(ref m_startButtonObj);

    			// Marks the URL request and terms dialog as a waiting window so Update's FirstPlay
    			// Escape branch can close the forefront dialog during it.
    			m_networkWaiting = true;

                yield return PorthosComm.RequestGetURL(true);

                // 規約ダイアログ
    			var handle = UiManager.CreateDialog(get_prefab(ePrefab.DlgKiyaku), UiManager.ePanel.MiddleHigh);
    			yield return StartCoroutine(handle.WaitForResponse());

    			m_networkWaiting = false;

                // Any result other than Yes, including a dialog closed by Escape, shows an error
                // and restarts the loop at the title.
                if (handle.Result != UiDialogHandle.eResult.Yes) 
                {
                    // エラー表示
    				m_networkWaiting = true;
    				yield return StartCoroutine(UiDialogFactory.OpenError("REGISTER_KIYAKU_ERROR_TITLE", "REGISTER_KIYAKU_ERROR", "REGISTER_KIYAKU_ERROR_BUTTON").WaitForResponse());
    				m_networkWaiting = false;
                    continue;
                }

                // リトライでもデフォルト名で登録
    			string user_name = Constants.c_defaultUserName;

    			// ユーザー登録
    			yield return StartCoroutine(SingletonBase<LoginManager>.Instance.BeginRegister(user_name));

    			// エラー表示
    			if( !LoginManager.isReg )
    			{
                    // Registration failure also returns to the title, where the user name stays
                    // the default on retry.
                    continue;
    			}

                // 名前が変更出来ない問題があるので、1秒待つ
                yield return new WaitForSeconds(1.0f);

    			//------------------------------------------
    			// ここからチュートリアルの流れを作る

    			// 初回ログイン処理
    			yield return PorthosComm.FirstCommAndDownload(false,() => { asset_bundle_load_req( ); }); 

    			// アセットのインスタンス化
    			yield return StartCoroutine(routine_asset_bundle_instantiate());

    			// チュートリアルの流れ開始
    			if (LoginManager.isLoggedIn)
    			{
    				// routine_select_first_cast runs as its own coroutine and this routine ends.
    				// If login still failed after the download, the loop goes back to the title.
    				StartCoroutine(routine_select_first_cast());
                    break;
    			}
            }
		}

		//------------------------------------------
		IEnumerator routine_halfway()
		{
			// チュートリアルの続きから
			asset_bundle_load_req();
			// Waits until the requests made just above finish loading from storage or download,
			// then instantiates the shared puzzle assets.
			yield return StartCoroutine(AssetBundleManager.LoadStorageOrDownloadExec(null, null, true));

			yield return StartCoroutine(routine_asset_bundle_instantiate());

			// フェード画面解除
			Fade.Start(Color.clear);
            // Tutorial BGM starts at the same time as the fade to clear, and the routine waits for
            // the fade.
            CriBgmManager<Telrorex.sound.eBGM_ID>.Play(Telrorex.sound.eBGM_ID.tutorial, 1.0f, 0.0f);
			while (Fade.IsDone == false) { yield return null; }

            // A positive tutorial_chara_id means a first cast was already chosen, so the routine
            // resumes at the selection dialog; 0 or below sends the user through first-cast
            // selection.
            if (PorthosComm.networkData.userData.tutorial_chara_id > 0)
            {
                ePrefab tutorial_prefab;

    			// すでにチュートリアル1が終わっていた場合
    			if(PorthosComm.networkData.CheckTutorialFlag(Telrorex.Network.GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_HIGH_SCORE))
    			{
    				// Users who already have the PUZZLE_HIGH_SCORE flag get the plain selection
    				// dialog; everyone else gets the movie variant.
    				tutorial_prefab = ePrefab.DlgTutorialSelect;
    			}
    			else
    			{ // チュートリアル1をまだ終わってなかった場合
    				tutorial_prefab = ePrefab.DlgMovieTutorialSelect;
    			}

                // The skill loads and the tutorial-start request must complete before the
                // selection loop begins.
                yield return StartCoroutine(routine_tutorial_initialize());
                StartCoroutine(routine_tutorial_select(tutorial_prefab));
            }
            else
            {
				StartCoroutine(routine_select_first_cast());
            }
		}

		//------------------------------------------
		IEnumerator routine_select_first_cast()
		{
            // HOO(もくじ行くかどうか説明)

			PuzzleContainer.HideAutoInstantiateUi();

			// The puzzle curtain and auto-instantiated puzzle UI stay hidden during cast selection
			// and the gacha, and are restored near the end of this routine.
			PuzzleCurtain.Hide();

            var bgm_handle = CriBgmManager<Telrorex.sound.eBGM_ID>.Play(Telrorex.sound.eBGM_ID.main, 1.0f, 0.0f);

            yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Middle, false,
                "SELECT_1ST_CAST_TUTORIAL_BEFORE_01",
                "SELECT_1ST_CAST_TUTORIAL_BEFORE_02",
                "SELECT_1ST_CAST_TUTORIAL_BEFORE_03");

			// Pushes the first-cast selection UI and waits until its instance reports Closed.
			var handle = UiManager.CommandReq(UiManager.eCommand.Push, get_prefab(ePrefab.UiSelectFirstCast), new UiManager.CommandOption() { panel = UiManager.ePanel.MiddleHigh });
			while (handle.Instance.Closed == false) { yield return null; }

            // Lowers the main BGM's volume rate to 0.0 with 0.2 as the second argument, then waits
            // the same 0.2 seconds before the gacha starts.
            bgm_handle.SetVolumeRate(0.0f, 0.2f);
            yield return new WaitForSeconds(0.2f);

            // ガチャ/押してキャラクターを獲得する/中間カーテンが開くまで待つ
            bool be_open_curtain = false;
            bool be_show_message = false;
            // The callback only sets captured locals; the two while loops below turn those events
            // into ordered waits, first for the curtain and then for the information effect.
            HomeGacha.Event = (id) =>
            {
                if (id == HomeGacha.eEvent.OnFirstOpenCurtain)
                {
                    be_open_curtain = true;
                }
                else if (id == HomeGacha.eEvent.OnInformationEffectEnded)
                {
                    be_show_message = true;
                }
            };
            // The gacha runs its first-character sequence while this coroutine only waits on the
            // events above.
            HomeGacha.Start(HomeGacha.eSequence.GetFirstCharacter);
            while (be_open_curtain == false) { yield return null; }
			yield return new WaitForSeconds(0.25f);
			// The title curtain opens 0.25 seconds after the gacha reports its first curtain
			// opening.
			TitleCurtain.Open();
			while (be_show_message == false) { yield return null; }
			yield return new WaitForSeconds(0.75f);

            // 配役HOO
            yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Middle, true,
                "SELECT_1ST_CAST_TUTORIAL_AFTER_01");

			// ガチャ終了
            yield return title_curtain_close();
            // Forces the gacha to finish, then detaches the callback so later gacha events no
            // longer reach the captured locals.
            HomeGacha.ForceFinish = true;
			HomeGacha.Event = null;

			// puzzle_tutorial以外のシーンが走り終わるのを待つ(puzzle_tutorialになっているならチュートリアルとは別の再生に差し代わっているので無視する)

			while (SceneManager.CurrentScene.name != "puzzle_tutorial")
			{
				// Polls each frame until the current scene is "puzzle_tutorial" again.
				yield return null;
			}

            // The main BGM handle is stopped, then all BGM, with one frame between each step
            // before the tutorial BGM starts.
            bgm_handle.Stop();
            yield return null;
            BgmManagerBase.Stop();
            yield return null;
            CriBgmManager<Telrorex.sound.eBGM_ID>.Play(Telrorex.sound.eBGM_ID.tutorial, 1.0f, 0.0f);


			// Reverses the hiding done at the top of this routine so the play area is ready for
			// the tutorial.
			PuzzleCurtain.Show();
			PuzzleCurtain.OpenImm();
			PuzzleContainer.ShowAutoInstantiateUi();

			yield return StartCoroutine(routine_tutorial_initialize());

			// First-time users always see the movie variant of the selection dialog.
			StartCoroutine(routine_tutorial_select(ePrefab.DlgMovieTutorialSelect));
		}

		//------------------------------------------
		IEnumerator routine_tutorial_initialize()
		{
            // The chosen cast's id drives the skill that is loaded, the gauge that is initialized
            // and the tutorial start request.
            int tutorial_chara_id = PorthosComm.networkData.userData.tutorial_chara_id;

            // 選枠キャラのスキルを探す
            var chara_base = PorthosComm.GetCharacterBase(tutorial_chara_id);
            int tutorial_skill_id = chara_base.skill_id;

			// 選択枠キャラのスキルをロードリクエスト
			PuzzleSkill.LoadRequest(tutorial_chara_id, tutorial_skill_id, c_skillLevel);
            // This load uses the static Instance rather than the lazy movieTutorialDefinition
            // property.
            MovieTutorialDefinition.Instance.LoadReq();

			// Waits for the skill and definition load requests made just above.
			yield return StartCoroutine(AssetBundleManager.LoadStorageOrDownloadExec(null, null, true));

			// スキル初期化
			initialize_skill(tutorial_chara_id);

			// パズル開始通信
			SimServerComm comm = GetComponent<SimServerComm>();
			// On success the response is stored into networkData; on failure nothing is stored and
			// the routine still goes on to read tutorialData.
			comm.RequestComm(GameTutorialStartRequest.Create(),(success, response) => 
			{
				if( success )
				{	
					Telrorex.Network.GameTutorialStartResponse load = response as Telrorex.Network.GameTutorialStartResponse;
					PorthosComm.networkData.Set( load );
				}
			});

			// Polls until the request finishes, whether it succeeded or not.
			while(comm.isCommunicating) { yield return null; }

			// ゲームで今使用しているキャラを探してSkillChargeLevelに入れる
			// ここは常にレベル1
			PuzzleStatics.InitTutorialPieceInfo(PorthosComm.networkData.tutorialData.m_useCharaArray);
		}

		//------------------------------------------
		IEnumerator routine_tutorial_select(ePrefab in_prefab)
		{
            // Stored so routine_skip can restart this loop with the same dialog.
            m_currentTutorialPrefab = in_prefab;

			var ui_runtime_option = new UiRuntimeOption();
			// Hides the untouchable wall's background behind the dialog.
			ui_runtime_option.UntouchableWall.HideBackground = true;

            // No stamp on the first dialog; later passes show it only for a challenge cleared for
            // the first time in the pass just before.
            bool show_clear_stamp = false;
            for (; ; )
            {
    			var handle = UiManager.CreateDialog(get_prefab(m_currentTutorialPrefab), UiManager.ePanel.MiddleHigh, in_runtime_option:ui_runtime_option);
                var dialog_tutorial_select = handle.Instance.GetComponent<DialogTutorialSelect>();
                // The dialog is told it is a first play while the PUZZLE_HIGH_SCORE flag is still
                // unset.
                dialog_tutorial_select.isFirstPlay = !PorthosComm.networkData.CheckTutorialFlag(Telrorex.Network.GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_HIGH_SCORE);
                dialog_tutorial_select.showClearStamp = show_clear_stamp;
    			yield return StartCoroutine(handle.WaitForClose());
    			// Closing with any result other than Yes leaves the loop and heads home.
    			if (handle.Result != UiDialogHandle.eResult.Yes)
    			{
                    break;
    			}

				// The pause menu is available only while a challenge runs and is disabled again in
				// the cleanup below.
				UiPauseMenu.isEnabled = true;

                // Whether this flag was already set before the run, kept for the clear-stamp
                // calculation after the challenge.
                bool is_cleared_old = PorthosComm.networkData.CheckTutorialFlag(m_tutorialFlagType);
                PorthosComm.SendTutorialStartFlag(m_tutorialFlagType, false);	// 通信しないでチュートリアル再開フラグをオンに

                // A flag value with no case runs no challenge and goes straight to the cleanup
                // below.
                switch (m_tutorialFlagType)
				{
                case Telrorex.Network.GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_2MATCH: // はじめの2マッチ
                    yield return StartCoroutine(challenge_movie_001_erase_piece());
                    break;
                case Telrorex.Network.GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_5MATCH: // 5マッチ
                    yield return StartCoroutine(challenge_movie_002_sp_match());
                    break;

                case Telrorex.Network.GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_SP_PEICE: // スペシャルコマ
                    yield return StartCoroutine(challenge_003_sp_piece());
                    break;

                case Telrorex.Network.GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_COMBO: // コンボ
                    yield return StartCoroutine(challenge_005_combo());
                    break;

                case Telrorex.Network.GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_FEVER: // フィーバー
                    yield return StartCoroutine(challenge_006_fever());
                    break;

                case Telrorex.Network.GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_CAST_SKILL: // スキル
                    yield return StartCoroutine(challenge_movie_003_skill());
                    break;

                case Telrorex.Network.GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_SWIPE: // スワイプ
                    yield return StartCoroutine(challenge_009_swipe());
                    break;

                case Telrorex.Network.GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_HIGH_SCORE: // 高得点(おまけ)
                    yield return StartCoroutine(challenge_movie_004_play_game());
                    // The high-score run hands off to a real game, so this loop, the cleanup and
                    // the home navigation are all skipped.
                    yield break;
				}

		        // Cleanup after every challenge, passed or failed: close the pause menu, hide the
		        // play area, close any balloon still open and reset the river and fever.
		        UiPauseMenu.ForceClose();
                UiPauseMenu.isEnabled = false;

                yield return title_curtain_close();	// チュートリアル終了に伴いプレイエリアを隠す

                if (m_dialogHooBalloonHandle != null)
                {
                    // チュートリアルHOOが開いてるかもしれないので
                    m_dialogHooBalloonHandle.Close();
                    m_dialogHooBalloonHandle = null;
                }

                // ResetRiver clears the board state and ForceStop ends any fever the challenge
                // left running.
                PuzzleRiver.ResetRiver();
				PuzzleFever.ForceStop();

                // Example: flag unset before and set now gives true; already set before gives
                // false, even though it is still set.
                show_clear_stamp = !is_cleared_old && PorthosComm.networkData.CheckTutorialFlag(m_tutorialFlagType);
			}

            // Reached only when the dialog was declined; BGM stops and the puzzle is finalized
            // before the scene change.
            BgmManagerBase.Stop();
			PuzzleCommon.DoFinalization();

            // MenuButton returns to the menu startup; FirstPlay and HomeButton go to the home
            // startup.
            if (m_startType == eStartType.MenuButton)
            {
                // 通常のマッチングに行かない時は、ロビーかタイトルに戻る
                HomeManager.ChangeHome(Home.eStartup.Menu);
            }
            else
            {
                HomeManager.ChangeHome(Home.eStartup.Home);
            }
		}

		//------------------------------------------
		// Skipされた際にチュートリアルに戻る
	
		void skip_req()
		{
			// Repeat calls during a running skip are ignored until routine_skip clears the flag.
			if (m_isSkipSequence == false)
			{
				m_isSkipSequence = true;

				// Stops every coroutine on this behaviour, including the running challenge, the
				// select loop and nested waits, before the cleanup coroutine starts.
				StopAllCoroutines();
				StartCoroutine(routine_skip());
			}
		}

		//------------------------------------------
		IEnumerator routine_skip()
		{
			// ロビーへボタンを非表示に(1.0fフェードアウトするので一度見えなくなる)
			UiPauseMenu.ForceClose();	
            UiPauseMenu.isEnabled = false;


			// パズルフローを止めて
			PuzzleRiver.SetFlowStopFlag(PuzzleRiver.eFlowStopFlag.Sequence, true);

			// カーソルのタッチを不能に
			PuzzleCursor.isControllable = false;

			// 「レディ・ゴー」を消し
			PoolManager.SafePushInstance(ref m_readyGoObj);

			// 矢印を消し
			hide_arrow();

			// フィンガー消す
			m_fingerObj.SetActive(false);

			// 説明を消し
			m_uiTutorialInstruction.Close();

			// イイネの表示を消す
			m_uiTutorialGood.Close();


			if (m_dialogHooBalloonHandle != null)
			{
				// チュートリアルHOOが開いてるかもしれないので
				m_dialogHooBalloonHandle.Close();
				m_dialogHooBalloonHandle = null;
			}

			// 一度幕を閉じて
			yield return title_curtain_close();

			// Undoes any pause left by the pause menu and re-enables its button's collider before
			// the board is cleared.
			Util.Unpause();
			UiPauseMenuButton.SetColliderDisable(UiPauseMenuButton.eColliderEnabledMask.PauseMenu, false);

			// コマを全て削除して
			var unissued_obj_list = PuzzleRiver.GetTouchablePieceList();
			// Removes every touchable piece at once, with no success effect.
			PuzzlePiece.EraseImmediate(unissued_obj_list);

			yield return null;

			// 最初から
			StartCoroutine(routine_tutorial_select(m_currentTutorialPrefab));

			// Cleared only after the new loop is scheduled, so a later SkipReq can interrupt it.
			m_isSkipSequence = false;
		}

		//------------------------------------------
		/// <summary>
		/// チャレンジムービー001「コマを4つ消そう！」
		/// </summary>
		IEnumerator challenge_movie_001_erase_piece()
		{
            // Every challenge begins with this common reset, which closes the curtain and reloads
            // the named stage definition.
            yield return challenge_common_initialize("stgdef_challenge_001");

			// Special pieces are suppressed for this challenge only; the next common initialize
			// sets the flag back to false.
			PuzzleRiver.isCreateSpecialPieceOff = true;

			UiSkillGauge.ignoreAddFillAmount = true;

			yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Middle, false,
				"TUTORIAL_PUZZLE_MOVIE_001_TALK_001",
				"TUTORIAL_PUZZLE_MOVIE_001_TALK_002",
				"TUTORIAL_PUZZLE_MOVIE_001_TALK_003");

			// コマを初回生成
			yield return create_piece_first_set(1, "TUTORIAL_PUZZLE_MOVIE_001_INSTRUCTION", null, 30.0f);

			// 初期化
			PuzzleRiver.SetProgress(2);

			// レディゴー
			yield return StartCoroutine(routine_ready_go());

			// プレイ開始
			var is_clear = false;
			// Checks success before the timer each frame, so a combo on the same frame the timer
			// runs out still counts as a clear.
			for (; ; )
			{
				// マッチした時は終了
				if (UiCombo.Count > 0)
				{
					is_clear = true;
					break;
				}

				// ゲームタイマー更新
				if (update_game_timer() == true)
				{
					// Timeout ends the loop with is_clear still false.
					break;
				}

				yield return null;
			}

			// 成功か失敗かで表示を切り替え
			if (is_clear)
			{
				yield return StartCoroutine(routine_good());
                // The flag is sent only after the "good" display and piece clearing finish.
                yield return StartCoroutine(routine_send_tutorial_flag(Telrorex.Network.GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_2MATCH));
			}
			else
			{
				// Failure only freezes the board; no flag is sent and the select loop cleans up.
				yield return StartCoroutine(routine_common_failed());
			}
		}

		//------------------------------------------
		/// <summary>
		/// チャレンジムービー002「スペシャルコマ(発掘)をはなそう！」
		/// </summary>
		IEnumerator challenge_movie_002_sp_match()
		{
			// Stage definition for the special-match movie challenge.
			yield return challenge_common_initialize("stgdef_challenge_002_spmatch");

            UiSkillGauge.ignoreAddFillAmount = true;
            // Lets AttachTapArrow create arrows during this challenge; the next common initialize
            // turns it off again.
            m_isAttachTapArrowEnabled = true;

			yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Middle, false,
				"TUTORIAL_PUZZLE_MOVIE_002_TALK_001",
				"TUTORIAL_PUZZLE_MOVIE_002_TALK_002",
				"TUTORIAL_PUZZLE_MOVIE_002_TALK_003");

            // スペシャルコマ種類設定
            PuzzleContainer.InitializeSpecialPieceKind(in_mul: 1, in_specialPieceKindIdArray: new PieceParam.eSpecialKindID[] { PieceParam.eSpecialKindID.Pinball });

            // Cleared before play; puzzle code sets it through the static isReleasePinball setter.
            m_isReleasePinball = false;

			// コマを初回生成
            yield return create_piece_first_set(0, "TUTORIAL_PUZZLE_MOVIE_002_INSTRUCTION", null, 30.0f);

            // 初期化
			PuzzleRiver.SetProgress(1);

			// レディゴー
			yield return StartCoroutine(routine_ready_go());
			

			// プレイ開始
			var is_clear = false;
			for (; ; )
			{
                // Success is the pinball release itself; the wait below covers the pinball's run.
                if (m_isReleasePinball == true)
				{
					is_clear = true;
					break;
				}

				if (update_game_timer() == true)
				{
					break;
				}

				yield return null;
			}

			// 成功か失敗かで表示を切り替え
			if (is_clear == true)
			{
                // ピンボール待ち
                yield return new WaitForSeconds(RuleDefinition.piece.m_pinballParam.m_span);

                // The wait above lasts m_pinballParam.m_span seconds before the "good" display.
                yield return StartCoroutine(routine_good());
                yield return StartCoroutine(routine_send_tutorial_flag(Telrorex.Network.GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_5MATCH));
			}
			else
			{
				yield return StartCoroutine(routine_common_failed());
			}
		}

		/// <summary>
		/// チャレンジ003「スペシャルコマの出し方」
		/// </summary>
		IEnumerator challenge_003_sp_piece()
		{
            // はじめのHOO
            yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Middle, false,
                "TUTORIAL_PUZZLE_003_TALK_FIRST_001",
                "TUTORIAL_PUZZLE_003_TALK_FIRST_002",
                "TUTORIAL_PUZZLE_003_TALK_FIRST_003");

			// Runs three sub-challenges in order; each later one runs only if the flag checked
			// after the earlier one is set.
			yield return StartCoroutine(challenge_003_sp_piece_time_plus());

            if ( ! m_isSpecialPieceExplode )
            {
                // Failure path: wait one second and return with no flag sent; the select loop then
                // cleans up.
                yield return new WaitForSeconds(1.0f);
                yield break;
            }

			// The magnet stage counts as passed when m_isSpecialPieceImpactFinish is set.
			yield return StartCoroutine(challenge_003_sp_piece_magnet());

            if ( ! m_isSpecialPieceImpactFinish )
            {
                yield return new WaitForSeconds(1.0f);
                yield break;
            }

			// The pinball stage counts as passed when m_isSpecialPieceExplode is set.
			yield return StartCoroutine(challenge_003_sp_piece_pinball());

            if ( ! m_isSpecialPieceExplode )
            {
                yield return new WaitForSeconds(1.0f);
                yield break;
            }

            // 最後のHOO
            yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Middle, false, 
                "TUTORIAL_PUZZLE_003_TALK_LAST_001",
                "TUTORIAL_PUZZLE_003_TALK_LAST_002");

			// The PUZZLE_SP_PEICE flag is sent only after all three stages pass.
			yield return StartCoroutine(routine_send_tutorial_flag(Telrorex.Network.GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_SP_PEICE));

			yield break;
		}

		//------------------------------------------
		IEnumerator challenge_003_sp_piece_time_plus()
		{
            // Time-plus stage with its own stage definition.
            yield return challenge_common_initialize("stgdef_challenge_003_timeplus");

			UiSkillGauge.ignoreAddFillAmount = true;
			// Automatic time-plus explosion is held off during the demonstration and released just
			// before the player's own turn.
			PuzzleRiver.isTimePlusAutoExplodeOff = true;

			// タイムプラスON
			PuzzleContainer.InitializeSpecialPieceKind(in_mul: 1, in_specialPieceKindIdArray: new PieceParam.eSpecialKindID[] { PieceParam.eSpecialKindID.TimePlus });

			// 初期化
			PuzzleRiver.SetProgress(0);

            // マッチングを満たしたコマを一度に出す
            PuzzleRiver.CreatePieceFirstSetFull();

            // 幕を開く
            TitleCurtain.Open();


            // はじめのHOO
            yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Low, false,
				"TUTORIAL_PUZZLE_003_TALK_FIRST_004",
				"TUTORIAL_PUZZLE_003_TALK_FIRST_005");

            // 例示説明を表示して
            yield return StartCoroutine(open_example_instruction());
            // 例示
            yield return StartCoroutine(play_example(eFirstPiecePosition.Left));
            // 例示説明を消す
            yield return StartCoroutine(close_example_instruction());

			// タイムプラスを中心に移動
			yield return StartCoroutine(move_special_piece_center(PieceParam.eSpecialKindID.TimePlus));

            // HOO
			yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Low, false,
				"TUTORIAL_PUZZLE_003_TALK_TIMEPLUS_001",
				"TUTORIAL_PUZZLE_003_TALK_TIMEPLUS_002",
				"TUTORIAL_PUZZLE_003_TALK_TIMEPLUS_003");

            // 自動爆破の抑止を解除
            PuzzleRiver.isTimePlusAutoExplodeOff = false;
			// Both flags are cleared before play so the demonstration cannot count as a clear.
			m_isSpecialPieceExplode = m_isSpecialPieceImpactFinish = false;

			// コマを初回生成
			yield return create_piece_first_set(0, "TUTORIAL_PUZZLE_003_INSTRUCTION_TIMEPLUS", null, 30.0f);

			// 初期化
			PuzzleRiver.SetProgress(1);

			// レディゴー
			yield return StartCoroutine(routine_ready_go());
	

			// プレイ開始
			for (; ; )
			{
                // Any special piece explosion reported by puzzle code ends the loop.
                if (m_isSpecialPieceExplode == true)
				{
					break;
				}

				if (update_game_timer() == true)
				{
					break;
				}

				yield return null;
			}

            // A timeout leaves the flag false and shows nothing here; challenge_003_sp_piece
            // checks the flag afterwards.
            if (m_isSpecialPieceExplode == true)
            {
                // タイムプラスすっきり待ち
                yield return new WaitForSeconds(1.0f);

                yield return StartCoroutine(routine_good());
            }
		}

		//------------------------------------------
		IEnumerator challenge_003_sp_piece_magnet()
		{
            // Magnet-bomb stage with its own stage definition.
            yield return challenge_common_initialize("stgdef_challenge_003_magnet");

			UiSkillGauge.ignoreAddFillAmount = true;

			// マグネットボムON
            PuzzleContainer.InitializeSpecialPieceKind(in_mul: 1, in_specialPieceKindIdArray: new PieceParam.eSpecialKindID[] { PieceParam.eSpecialKindID.MagnetBomb });

            // 初期化
            PuzzleRiver.SetProgress(0);

			// マッチング分を一度に出してコマを落下させる
            PuzzleRiver.CreatePieceFirstSetFull();
			
			// マグネットボムを作り出す
			var piece_obj_magnet = PuzzleRiver.CreateSpecialPiece(PieceParam.eSpecialKindID.MagnetBomb, 0, new Vector3(0.0f, -0.35f, 0.0f));

			// 幕を開く
			TitleCurtain.Open();


			// HOO
            yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Low, false,
				"TUTORIAL_PUZZLE_003_TALK_MAGNET_001",
				"TUTORIAL_PUZZLE_003_TALK_MAGNET_002",
				"TUTORIAL_PUZZLE_003_TALK_MAGNET_003");

			// スワイプ
			m_isSpecialPieceExplode = m_isSpecialPieceImpactFinish = false;

            // 例示説明を表示して
            yield return StartCoroutine(open_example_instruction());

			// The finger starts on the magnet piece's current world position and drags to (0,
			// -0.1, 0).
			var finger_pos = piece_obj_magnet.transform.position;
			var finger_pos_to = new Vector3(0.0f, -0.1f, 0.0f);

			// Fake-touch order used by every demo: enable control, enable FakeTouch, Begin, show
			// the finger, position it, move, then Finish.
			PuzzleCursor.isControllable = true;
			PuzzleCursor.FakeTouch.Enabled = true;
			PuzzleCursor.FakeTouch.Begin();
			m_fingerObj.SetActive(true);
			set_fake_touch_pos(finger_pos);
			yield return new WaitForSeconds(1.0f);

			// At 0.4 units per second, a drag from (0, -0.35) to (0, -0.1) covers 0.25 units in
			// about 0.63 seconds, assuming the piece is still where it was created.
			yield return StartCoroutine(move_finger(finger_pos, finger_pos_to, 0.4f));

			yield return new WaitForSeconds(1.0f);

			// The touch is released after a one-second hold, then the routine waits for puzzle
			// code to report the magnet's impact.
			PuzzleCursor.FakeTouch.Finish();
			m_fingerObj.SetActive(false);


			// マグネットボムの処理が終わるまで待つ
			while (m_isSpecialPieceImpactFinish == false)
			{
				yield return null;
			}

			// 例示説明を消す
			yield return StartCoroutine(close_example_instruction());

            // Clears the combo count built up by the demonstration before the player's turn.
            UiCombo.Reset();

            // 次があるかもしれないので「いいね」を出せない

			// HOO
			yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Low, false,
				"TUTORIAL_PUZZLE_003_TALK_MAGNET_004");

			// コマを初回生成
			m_isSpecialPieceExplode = m_isSpecialPieceImpactFinish = false;
			// Flags are cleared again so the demonstration's impact is not counted in the player's
			// turn.
			yield return create_piece_first_set(1, "TUTORIAL_PUZZLE_003_INSTRUCTION_MAGNET", null, 30.0f);

			// 初期化
			PuzzleRiver.SetProgress(2);

			// レディゴー
			yield return StartCoroutine(routine_ready_go());
			

			// プレイ開始
			for (; ; )
			{
				// 開始してすぐ、消えているので爆破先行しないと漏れる
				if (m_isSpecialPieceImpactFinish == true)
				{
					// Breaks on impact finish rather than explosion, as the comment above
					// explains.
					break;
				}

				if (update_game_timer() == true)
				{
					break;
				}

				yield return null;
			}

			// 成功か失敗かで表示を切り替え
			if (m_isSpecialPieceImpactFinish == true)
			{
				// Success waits one second before the "good" display; a timeout shows nothing.
				yield return new WaitForSeconds(1.0f);
				yield return StartCoroutine(routine_good());
			}
		}

		//------------------------------------------
		IEnumerator challenge_003_sp_piece_pinball()
		{
            // Pinball stage with its own stage definition.
            yield return challenge_common_initialize("stgdef_challenge_003_pinball");

			UiSkillGauge.ignoreAddFillAmount = true;

			// ピンボールON
            PuzzleContainer.InitializeSpecialPieceKind(in_mul: 1, in_specialPieceKindIdArray: new PieceParam.eSpecialKindID[] { PieceParam.eSpecialKindID.Pinball });

			// 初期化
			PuzzleRiver.SetProgress(0);

			// コマを初回生成
            PuzzleRiver.CreatePieceFirstSetFull();


			// The pinball is placed at a fixed world position for the demonstration.
			var piece_obj_pinball = PuzzleRiver.CreateSpecialPiece(PieceParam.eSpecialKindID.Pinball, 0, new Vector3(-0.001761f, -0.09329676f, 0.0f));

			// 幕を開く
			TitleCurtain.Open();


			// HOO
            yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Low, false,
				"TUTORIAL_PUZZLE_003_TALK_PINBALL_001",
				"TUTORIAL_PUZZLE_003_TALK_PINBALL_002",
				"TUTORIAL_PUZZLE_003_TALK_PINBALL_003");

			// タッチ
			m_isSpecialPieceExplode = m_isSpecialPieceImpactFinish = false;

            // 例示説明を表示して
            yield return StartCoroutine(open_example_instruction());


			var finger_pos = piece_obj_pinball.transform.position;
			// The drag offset (-0.05, 0.05) is about 0.071 units long, so at 0.4 units per second
			// it takes roughly 0.18 seconds.
			var finger_pos_to = finger_pos + new Vector3(-0.05f, 0.05f, 0.0f);

			PuzzleCursor.isControllable = true;
			PuzzleCursor.FakeTouch.Enabled = true;
			PuzzleCursor.FakeTouch.Begin();
			m_fingerObj.SetActive(true);
			set_fake_touch_pos(finger_pos);
			yield return new WaitForSeconds(1.0f);

			yield return StartCoroutine(move_finger(finger_pos, finger_pos_to, 0.4f));

			// Here the touch is released before the finger is hidden, 0.1 seconds apart.
			PuzzleCursor.FakeTouch.Finish();

			yield return new WaitForSeconds(0.1f);

			m_fingerObj.SetActive(false);


			// ピンボールの処理が終わるまで待つ
			while (m_isSpecialPieceImpactFinish == false)
			{
				yield return null;
			}

			// 例示説明を消す
			yield return StartCoroutine(close_example_instruction());

            // Clears the demonstration's combo count before the player's turn.
            UiCombo.Reset();

            // 次があるかもしれないので「いいね」を出せない

			// HOO
			yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Low, false,
				"TUTORIAL_PUZZLE_003_TALK_PINBALL_004");

			// コマを初回生成
			m_isSpecialPieceExplode = m_isSpecialPieceImpactFinish = false;
			yield return create_piece_first_set(1, "TUTORIAL_PUZZLE_003_INSTRUCTION_PINBALL", null, 30.0f);

			// 初期化
			PuzzleRiver.SetProgress(2);

			// レディゴー
			yield return StartCoroutine(routine_ready_go());
			

			// プレイ開始
			for (; ; )
			{
				// 開始してすぐ、消えているので爆破先行しないと漏れる
				if (m_isSpecialPieceExplode == true)
				{
					// An explosion ends the loop at once; success then waits for the impact to
					// finish.
					break;
				}

				if (update_game_timer() == true)
				{
					break;
				}

				yield return null;
			}

			// 成功か失敗かで表示を切り替え
			if (m_isSpecialPieceExplode == true)
			{
				// ピンボールの爆破までウェイト
				while (m_isSpecialPieceImpactFinish == false)
				{
					// Polls until puzzle code reports the pinball's impact finished.
					yield return null;
				}
				yield return StartCoroutine(routine_good());
			}
		}

		//------------------------------------------
		/// <summary>
		/// チャレンジ005「コンボで高得点を出そう」
		/// </summary>
		IEnumerator challenge_005_combo()
		{
			// Combo challenge with its own stage definition.
			yield return challenge_common_initialize("stgdef_challenge_005_combo");

			UiSkillGauge.ignoreAddFillAmount = true;

			yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Middle, false,
				"TUTORIAL_PUZZLE_005_TALK_COMBO_001",
				"TUTORIAL_PUZZLE_005_TALK_COMBO_002",
				"TUTORIAL_PUZZLE_005_TALK_COMBO_002_001",
				"TUTORIAL_PUZZLE_005_TALK_COMBO_002_002",
				"TUTORIAL_PUZZLE_005_TALK_COMBO_003",
				"TUTORIAL_PUZZLE_005_TALK_COMBO_004");

			// 初期化
			PuzzleRiver.SetProgress(0);

			// コマが落ちてくるの一気に出す
            PuzzleRiver.CreatePieceFirstSetFull();

			// 幕を開く
			TitleCurtain.Open();


			// 例示説明を表示して
			yield return StartCoroutine(open_example_instruction());

			// FakeTouch is enabled here; move_finger_piece_touch_move_release calls Begin and
			// Finish itself.
			PuzzleCursor.isControllable = true;
			PuzzleCursor.FakeTouch.Enabled = true;

            // ねおん
            var comparison_0 = new Comparison<PuzzlePiece>((lhs, rhs) =>
            {
                // Ascending x, so find_piece picks the leftmost touchable piece of the requested
                // kind.
                return (lhs.transform.position.x).CompareTo(rhs.transform.position.x);
            });
            // Demonstrates kind 1, stopping once the cursor's match count reaches 2.
            yield return StartCoroutine(move_finger_piece_touch_move_release(1, 2, comparison_0));

            yield return new WaitForSeconds(0.5f);

			// 「コンボ」の上矢印
            show_arrow(SingletonBase<UiCombo>.Instance.m_tutorialArrowTarget.position, -35.0f);

			yield return new WaitForSeconds(0.5f);

			// HOO
			yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Low, false,
				"TUTORIAL_PUZZLE_005_TALK_COMBO_005",
				"TUTORIAL_PUZZLE_005_TALK_COMBO_006");

			hide_arrow();
			yield return new WaitForSeconds(0.5f);

            // ゆかり
            var comparison_1 = new Comparison<PuzzlePiece>((lhs, rhs) =>
            {
                // Descending y, so the topmost piece of the kind is chosen.
                return (rhs.transform.position.y).CompareTo(lhs.transform.position.y);
            });
            yield return StartCoroutine(move_finger_piece_touch_move_release(2, 2, comparison_1));
            yield return new WaitForSeconds(0.5f);

            // にために戻す
            var comparison_2 = new Comparison<PuzzlePiece>((lhs, rhs) =>
            {
                // Descending x, so the rightmost piece of the kind is chosen.
                return (rhs.transform.position.x).CompareTo(lhs.transform.position.x);
            });
			yield return StartCoroutine(move_finger_piece_touch_move_release(3, 2, comparison_2));

			yield return new WaitForSeconds(0.5f);


			// 例示説明を消す
			yield return StartCoroutine(close_example_instruction());

			// Clears the demonstration's combos before the player's turn.
			UiCombo.Reset();

            // 次があるかもしれないので「いいね」を出せない

			// HOO
			yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Low, false,
				"TUTORIAL_PUZZLE_005_TALK_COMBO_007");

			// コマを初回生成
			yield return create_piece_first_set(1, "TUTORIAL_PUZZLE_005_INSTRUCTION_COMBO", null, 30.0f);

			// 初期化
			PuzzleRiver.SetProgress(2);

			// レディゴー
			yield return StartCoroutine(routine_ready_go());
			

			// プレイ開始
			var is_clear = false;
			for (; ; )
			{
				// コンボが5以上になったらグッチョブ。
				if (UiCombo.Count >= 5)
				{
					// Clearing needs a combo count of 5 or more.
					is_clear = true;
					break;
				}

				// ゲームタイマー更新
				if (update_game_timer() == true)
				{
					break;
				}

				yield return null;
			}

			// 成功か失敗かで表示を切り替え
			if (is_clear)
			{
				yield return StartCoroutine(routine_good());

				yield return StartCoroutine(routine_send_tutorial_flag(Telrorex.Network.GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_COMBO));
			}
			else
			{
				yield return StartCoroutine(routine_common_failed());
			}
		}

		//------------------------------------------
		/// <summary>
		/// チャレンジ006「フィーバに挑戦しよう」
		/// </summary>
		IEnumerator challenge_006_fever()
		{
			// Fever challenge with its own stage definition.
			yield return challenge_common_initialize("stgdef_challenge_006_fever");

			// The skill gauge stops filling, fever is enabled, and each piece adds 1/8.5 (about
			// 0.118) to the fever gauge for this challenge.
			UiSkillGauge.ignoreAddFillAmount = true;

			// フィーバーを有効に
			PuzzleFever.isEnabled = true;

			// フィーバーゲージが100%になる
			RuleManager.addFeverGaugeAmountPerPiece = 1.0f / 8.5f;

			yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Middle, false,
				"TUTORIAL_PUZZLE_006_TALK_FEVER_SECTION_1_001",
				"TUTORIAL_PUZZLE_006_TALK_FEVER_SECTION_1_002",
				"TUTORIAL_PUZZLE_006_TALK_FEVER_SECTION_1_003",
				"TUTORIAL_PUZZLE_006_TALK_FEVER_SECTION_1_004");

			// 初期化
			PuzzleRiver.SetProgress(0);

			// マッチング分を一度に出す
            PuzzleRiver.CreatePieceFirstSetFull();

			// 幕を開く
			TitleCurtain.Open();

			// Waits one second after the curtain opens before pointing at the fever gauge.
			yield return new WaitForSeconds(1.0f);

			// 「フィーバーゲージ」の上矢印
			show_arrow(SingletonBase<UiFeverGauge>.Instance.m_tutorialArrowTarget.position, 35.0f);

			yield return new WaitForSeconds(0.5f);

			// HOO
            yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Low, false,
				"TUTORIAL_PUZZLE_006_TALK_FEVER_SECTION_1_005",
				"TUTORIAL_PUZZLE_006_TALK_FEVER_SECTION_1_006",
				"TUTORIAL_PUZZLE_006_TALK_FEVER_SECTION_1_007");

			hide_arrow();

			// 例示説明を表示して
			yield return StartCoroutine(open_example_instruction());

			PuzzleCursor.isControllable = true;
			PuzzleCursor.FakeTouch.Enabled = true;


			// 4コンボ
            var comparison_1 = new Comparison<PuzzlePiece>((lhs, rhs) =>
            {
                return (lhs.transform.position.x).CompareTo(rhs.transform.position.x);
            });
            // First demo: kind 4, leftmost first, until 3 matches.
            yield return StartCoroutine(move_finger_piece_touch_move_release(4, 3, comparison_1));
			

			// にために戻してみて、フィーバー中にならなかったら
			if (PuzzleFever.isFever == false)
			{
                var comparison_2 = new Comparison<PuzzlePiece>((lhs, rhs) =>
                {
                    return (rhs.transform.position.x).CompareTo(lhs.transform.position.x);
                });
				// Runs only if fever has not started: kind 3, rightmost first, until 3 matches.
				yield return StartCoroutine(move_finger_piece_touch_move_release(3, 3, comparison_2));
				
				// 3コンボにしてみて、フィーバー中にならなかったら
				if (PuzzleFever.isFever == false)
				{
                    var comparison_3 = new Comparison<PuzzlePiece>((lhs, rhs) =>
                    {
                        return (lhs.transform.position.x).CompareTo(rhs.transform.position.x);
                    });
					// Last fallback: kind 2, leftmost first, until 3 matches; there is no further
					// check after this.
					yield return StartCoroutine(move_finger_piece_touch_move_release(2, 3, comparison_3));

				}
			}

			// 例示説明を消す
			yield return StartCoroutine(close_example_instruction());

			// Waits 1.5 seconds after the example text closes, then force-stops the
			// demonstration's fever.
			yield return new WaitForSeconds(1.5f);

			// フィーバーを終わらせる
			PuzzleFever.ForceStop();

			UiCombo.Reset();

			// HOO
			yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Low, false,
				"TUTORIAL_PUZZLE_006_TALK_FEVER_SECTION_1_008");

			// コマを初回生成
			yield return create_piece_first_set(0, "TUTORIAL_PUZZLE_006_INSTRUCTION_FEVER_001", null, 30.0f);

			// 初期化
			PuzzleRiver.SetProgress(1);

			// レディゴー
			yield return StartCoroutine(routine_ready_go());

			// プレイ開始
			var is_clear = false;
			// Success is fever starting; a timeout goes to the failure branch.
			for (; ; )
			{
				// フィーバーになったら終了
				if (PuzzleFever.isFever)
				{
					is_clear = true;
					break;
				}

				// ゲームタイマー更新
				if (update_game_timer() == true)
				{
					break;
				}

				yield return null;
			}


			// 成功か失敗かで表示を切り替え
			if (is_clear == true)
			{
                // フィーバー中の処理

                // 付けっぱなしのフラグがあるので全部消しとく
                PuzzleCursor.isControllable = false;
                // Freezes input and flow and stops the gauge from draining, so the fever lasts
                // through the balloon explanation.
                PuzzleRiver.SetFlowStopFlag(PuzzleRiver.eFlowStopFlag.Sequence, true);
                PuzzleFever.SetFeverGaugeDecreaseOff(true);
                m_uiTutorialInstruction.Close();

                // HOO
                yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Low, false,
                    "TUTORIAL_PUZZLE_006_TALK_FEVER_SECTION_2_001",
                    "TUTORIAL_PUZZLE_006_TALK_FEVER_SECTION_2_002",
                    "TUTORIAL_PUZZLE_006_TALK_FEVER_SECTION_2_003",
                    "TUTORIAL_PUZZLE_006_TALK_FEVER_SECTION_2_004");

                m_uiTutorialInstruction.SetMessage("TUTORIAL_PUZZLE_006_INSTRUCTION_FEVER_002");
                m_uiTutorialInstruction.Open();

                // Undoes that freeze in reverse order; isEnabled is cleared, and the loop below
                // waits for isFever to go false or for the timer to run out.
                PuzzleFever.SetFeverGaugeDecreaseOff(in_onoff: false);
                PuzzleRiver.SetFlowStopFlag(PuzzleRiver.eFlowStopFlag.Sequence, in_onoff: false);
                PuzzleCursor.isControllable = true;
                PuzzleFever.isEnabled = false;

                // プレイ開始
                for (; ; )
                {
                    // フィーバーが終わったら終了
                    if (PuzzleFever.isFever == false)
                    {
                        break;
                    }

                    // ゲームタイマー更新
                    if (update_game_timer() == true)
                    {
                        break;
                    }

                    yield return null;
                }

                // Both ways out of the inner loop lead to the "good" display and the PUZZLE_FEVER
                // flag.
                yield return new WaitForSeconds(0.5f);

                yield return StartCoroutine(routine_good());
                yield return StartCoroutine(routine_send_tutorial_flag(Telrorex.Network.GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_FEVER));
            }
			else
			{
				yield return StartCoroutine(routine_common_failed());
			}
		}

		//------------------------------------------
		/// <summary>
		/// チャレンジ007「スキルを使って特技を出そう」
		/// </summary>
		IEnumerator challenge_movie_003_skill()
		{
			// Skill challenge with its own stage definition.
			yield return challenge_common_initialize("stgdef_challenge_007_skill");

            // Lets ShowTapArrow create an arrow during this challenge.
            m_isShowTapArrowEnabled = true;

			// HOO
            yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Middle, false,
				"TUTORIAL_PUZZLE_MOVIE_003_TALK_SKILL_001",
				"TUTORIAL_PUZZLE_MOVIE_003_TALK_SKILL_002",
				"TUTORIAL_PUZZLE_MOVIE_003_TALK_SKILL_003");

            // コマを初回生成
			m_isUseSkill = false;
            yield return create_piece_first_set(0, "TUTORIAL_PUZZLE_MOVIE_003_INSTRUCTION_SKILL", null, 30.0f);

            // 初期化
			PuzzleRiver.SetProgress(1);

			// レディゴー
			yield return StartCoroutine(routine_ready_go());
			

			// プレイ開始
			for (; ; )
			{
				if (m_isUseSkill == true)
				{
                    // Stops further arrows once the skill is used; an existing arrow stays until
                    // hide_tap_arrow runs in the next common initialize.
                    m_isShowTapArrowEnabled = false;
					break;
				}

				// ゲームタイマー更新
				if (update_game_timer() == true)
				{
					break;
				}

				yield return null;
			}


			// 成功か失敗かで表示を切り替え
			if (m_isUseSkill == true)
			{
				// Waits for the skill effect to finish, plus 1.5 seconds, before the "good"
				// display.
				while (PuzzleSkill.isPlayingUseSkillEffect == true)
				{
					yield return null;
				}
				yield return new WaitForSeconds(1.5f);

				yield return StartCoroutine(routine_good());
                yield return StartCoroutine(routine_send_tutorial_flag(Telrorex.Network.GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_CAST_SKILL));
			}
			else
			{
				yield return StartCoroutine(routine_common_failed());
			}
		}

		//------------------------------------------
		/// <summary>
		/// チャレンジ009「コマを2つスワイプしてみよう」
		/// </summary>
		IEnumerator challenge_009_swipe()
		{
			// Swipe challenge with its own stage definition.
			yield return challenge_common_initialize("stgdef_challenge_009_swipe");

			yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Middle, false,
				"TUTORIAL_PUZZLE_009_TALK_SWIPE_001",
				"TUTORIAL_PUZZLE_009_TALK_SWIPE_002",
				"TUTORIAL_PUZZLE_009_TALK_SWIPE_003");

			// 初期化
			PuzzleRiver.SetProgress(0);

			// コマを初期化して、一度に出現させる
            PuzzleRiver.CreatePieceFirstSetFull();

			// 進行度を設定
			PuzzleRiver.SetProgress(1);

			// 幕を開く
			TitleCurtain.Open();

			// Waits one second after the curtain opens before the balloon.
			yield return new WaitForSeconds(1.0f);


			// HOO
            yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Low, false,
				"TUTORIAL_PUZZLE_009_TALK_SWIPE_004");

			// 例示説明を表示して
			yield return StartCoroutine(open_example_instruction());

			// The demonstration needs both real control and FakeTouch enabled.
			PuzzleCursor.isControllable = true;
			PuzzleCursor.FakeTouch.Enabled = true;

			// 開始
			PuzzleRiver.SetFlowStopFlag(PuzzleRiver.eFlowStopFlag.Sequence, false);

			// Two identical demo swipes from y 0.2 down to y -0.35 at x -0.213: 0.55 units at 0.7
			// units per second, so about 0.79 seconds each.
			for (int i = 0; i < 2; ++i)
			{
				var touch_pos_from = new Vector3(-0.213f, 0.200f, 0.0f);
				var touch_pos_to = new Vector3(-0.213f, -0.350f, 0.0f);

				var touch_pos = touch_pos_from;

				// スワイプ速度
				float touch_move_speed = 0.7f;

				PuzzleCursor.FakeTouch.Begin();
				m_fingerObj.SetActive(true);

				// 最初のピースに指を合わせる
				set_fake_touch_pos(touch_pos_from);

				// コマにタッチ
				yield return new WaitForSeconds(0.5f);


				for (; ; )
				{
					bool be_break = false;

					// ドラッグ中の移動
					{
						// Each frame steps toward the target by speed times deltaTime; when the
						// remaining distance is no more than one step, the finger lands exactly on
						// the target.
						var dir = touch_pos_to - touch_pos;

						// 1フレーム分の移動量(最終地点を飛び越えないように調整)
						var f_speed = touch_move_speed * Util.deltaTime;
						var v_speed = Vector3.zero;
						// Squared lengths are compared, so no square root is needed.
						if (dir.sqrMagnitude <= f_speed * f_speed)
						{
							v_speed = dir;
							// 今回のフレームで移動して終了
							be_break = true;
						}
						else
						{
							v_speed = f_speed * dir.normalized;
						}

						touch_pos += v_speed;
					}

					// 3. 指を更新
					set_fake_touch_pos(touch_pos);

					// The final position is applied before the loop breaks, so the last frame
					// lands on the target.
					if (be_break == true)
					{
						break;
					}

					yield return null;

				}

				// ドラッグ終了
				yield return new WaitForSeconds(0.2f);				
			}
			
			// Holds 0.5 seconds after both swipes, then hides the finger and turns all touch input
			// off.
			yield return new WaitForSeconds(0.5f);
			m_fingerObj.SetActive(false);
			PuzzleCursor.FakeTouch.Finish();
			// Control and FakeTouch are both disabled, and the flow is stopped before the
			// explanation.
			PuzzleCursor.isControllable = false;
			PuzzleCursor.FakeTouch.Enabled = false;

			// フローは止める
			PuzzleRiver.SetFlowStopFlag(PuzzleRiver.eFlowStopFlag.Sequence, true);

			// 例示説明を消す
			yield return StartCoroutine(close_example_instruction());

			yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Low, false,
				"TUTORIAL_PUZZLE_009_TALK_SWIPE_005");

			// 左へ流すドボウを発生
            m_swipeLength = 0.0f;
            // Reset just before the first set so only the player's own swipe counts.
            yield return create_piece_first_set(0, "TUTORIAL_PUZZLE_009_INSTRUCTION_SWIPE", null, 30.0f);

			// 初期化
			PuzzleRiver.SetProgress(1);

			// レディゴー
			yield return StartCoroutine(routine_ready_go());
			

			// プレイ開始していい
			var is_clear = false;
			for (; ; )
			{
				// 2ドット以上移動した時は終了
				if (m_swipeLength > 2.0f)
				{
					// Clears when the reported swipe length is above 2.0; exactly 2.0 does not
					// count.
					is_clear = true;
					break;
				}

				// ゲームタイマー更新
				if (update_game_timer() == true)
				{
					break;
				}

				yield return null;
			}

			// 成功か失敗かで表示を切り替え
			if (is_clear)
			{
				yield return StartCoroutine(routine_good());
				yield return StartCoroutine(routine_send_tutorial_flag(Telrorex.Network.GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_SWIPE));
			}
			else
			{
				yield return StartCoroutine(routine_common_failed());
			}
		}
			
		//------------------------------------------
		/// <summary>
		/// チャレンジ010「ハイスコアを出そう」おまけ
		/// </summary>
        IEnumerator challenge_movie_004_play_game()
        {
			// The final challenge only shows balloons and requests a real game start; it does not
			// wait for the response.
			yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Middle, false,
				"TUTORIAL_PUZZLE_MOVIE_004_TALK_001",
				"TUTORIAL_PUZZLE_MOVIE_004_TALK_002",
				"TUTORIAL_PUZZLE_MOVIE_004_TALK_003",
				"TUTORIAL_PUZZLE_MOVIE_004_TALK_004");

			// On success BGM stops, the puzzle is finalized and play switches to a normal puzzle;
			// the failure callback does nothing.
			SingletonBase<PorthosComm>.Instance.RequestGameStart(()=>
			{
				// 開始
				BgmManagerBase.Stop();
				PuzzleCommon.DoFinalization();
                PuzzleSequence.ChangePuzzle(true);
            }, () => 
            {
            }, true, GameDef.eEVENT_TYPE.NONE);
        }


		//=============================================
		
		//------------------------------------------
		void initialize_skill(int in_charaId)
		{
			// スキル初期化
			UiSkillGauge.Initialize(in_charaId);

            // チュートリアル用の強力な特技
            PuzzleSkill.currentSkillData.firstLevelParam.m_chargePieceNum = 5;

            // The charge-piece override of 5 on the first-level parameters is written before
            // PuzzleSkill.Initialize is called.
            PuzzleSkill.Initialize();
		}

		//------------------------------------------
		// チュートリアル共通ハンドルを生成
		Coroutine challenge_common_initialize(string in_stageDefFile)
		{
			// Wraps the core routine so callers can yield on the returned Coroutine; it runs on
			// this behaviour, so StopAllCoroutines also stops it.
			return StartCoroutine(challenge_common_initialize_core(in_stageDefFile));
		}

		//------------------------------------------
		// チュートリアル共通ハンドルを生成
		IEnumerator challenge_common_initialize_core(string in_stageDefFile)
		{
			// The curtain closes first; then the stage definition is loaded and every shared flag
			// a challenge may have changed is reset, so challenges can run in any order.
			yield return title_curtain_close();

            // ステージ定義をロード
            var stage_def = CommonContainer.LoadStageDefinition(in_stageDefFile);

			// スペシャルコマ種類設定
			PuzzleContainer.InitializeSpecialPieceKind(2);

            // 初期化
			PuzzleRiver.ResetRiver();



            // ここから配置
            PuzzleRiver.InitializeProgress(stage_def.m_sceneProgressParamArray);

			// フローを止める
			PuzzleRiver.SetFlowStopFlag(PuzzleRiver.eFlowStopFlag.Sequence, true);

			// 流速の強制変化
			PuzzleRiver.isOverrideFlowSpeed = false;

			// スペシャルコマの発生を抑止
			PuzzleRiver.isCreateSpecialPieceOff = false;

            // タイムプラス爆破を抑止
            PuzzleRiver.isTimePlusAutoExplodeOff = false;

			// カーソルのタッチを不能に
			PuzzleCursor.isControllable = false;
			// Touch and fake touch stay off until routine_ready_go or a demo turns them on.
			PuzzleCursor.FakeTouch.Enabled = false;

			// 強制使用不可を解除
			UiSkillGauge.ignoreUseSkilReq = false;
			// Both skill-gauge overrides are cleared here; challenges that need the gauge to stop
			// filling set ignoreAddFillAmount again afterwards.
			UiSkillGauge.ignoreAddFillAmount = false;

			// タッチからの使用を不可にする
			SingletonBase<UiSkillGauge>.Instance.m_buttonCollider2D.enabled = false;

			// スキルゲージを減らす
			SingletonBase<UiSkillGauge>.Instance.Reset();

			// コンボ数リセット
            UiCombo.Reset();

			// フィーバーを無効に
			PuzzleFever.isEnabled = false;
			// Fever is disabled, its gauge-decrease suppression reset and any running fever
			// stopped.
			PuzzleFever.ResetFeverGaugeDecreaseOff();
			PuzzleFever.ForceStop();

			// スコア初期化
			UiScore.Set(0);

			// 矢印を消す
			hide_tap_arrow();
            // Removes any tracked tap arrow and shuts both tap-arrow gates.
            m_isAttachTapArrowEnabled = false;
            m_isShowTapArrowEnabled = false;

			m_isReleasePinball = false;

			// 残り時間カウントダウンストップモード
			UiGameTimer.SetTutorialMode(true);
		}


		//------------------------------------------
		// HOO吹き出し
		Coroutine start_hoo_balloon(DialogTutorialHooBalloon.ePosition in_position, bool in_isFade, params string[] in_keyArray)
		{
			// The handle is stored before waiting so routine_skip or the select loop can close it
			// if the challenge ends while it is still open.
			m_dialogHooBalloonHandle = UiDialogFactory.OpenTutorialHooBalloon(in_position, in_isFade, false, in_keyArray);
			return StartCoroutine(routine_dialog_hoo_balloon_wait());
		}

		// HOO吹き出し閉じるの待つ
		// のちのち照合を取るのに個別にしておく
		IEnumerator routine_dialog_hoo_balloon_wait()
		{
			// With no handle the wait ends at once; after a response the field is cleared.
			if (m_dialogHooBalloonHandle != null)
			{
				yield return StartCoroutine(m_dialogHooBalloonHandle.WaitForResponse());
				m_dialogHooBalloonHandle = null;
			}
		}

		//------------------------------------------
		// HOO吹き出しを指定のキーまで進んだらロック
		IEnumerator lock_hoo_balloon(UiDialogHandle in_dialogHandle, string in_localizationKey)
		{
			// Waits until the dialog shows the given key or stops waiting for a response; in
			// either case isLock is then set.
			var dialog = in_dialogHandle.Instance as DialogTutorialHooBalloon;
			while (in_dialogHandle.IsWaitingForResponse && dialog.currentKey != in_localizationKey)
			{
				yield return null;
			}
			// Stays locked until unlock_hoo_balloon is called with the same handle.
			dialog.isLock = true;
		}

		//------------------------------------------
		// HOO吹き出しのロック解除
		void unlock_hoo_balloon(UiDialogHandle in_dialogHandle)
		{
			// Clears the lock set by lock_hoo_balloon.
			var dialog = in_dialogHandle.Instance as DialogTutorialHooBalloon;
			dialog.isLock = false;
		}

		//------------------------------------------
		IEnumerator move_special_piece_center(Telrorex.PieceParam.eSpecialKindID in_specialPieceKind)
		{
			// Target position is (0, 0.095, 0); a missing piece of the requested kind is created
			// there before the move.
			Vector3 pos_to = new Vector3(0.0f, 0.095f, 0.0f);
			float c_speed = 1.5f;

            // 探して
            var piece_magnet = find_piece(in_specialPieceKind);

            // なかったら作る
            if(piece_magnet == null)
            {
                // A newly created piece starts at the target, so the move below changes nothing
                // visible.
                var magnet_bomb_obj = PuzzleRiver.CreateSpecialPiece(in_specialPieceKind, in_level:0, in_position:pos_to);
                piece_magnet = magnet_bomb_obj.GetComponent<PuzzlePiece>();
            }

			Vector3 pos_from = piece_magnet.transform.position;
			Vector3 pos_diff = pos_to - pos_from;

            //---
            // 移動
			float ratio = 0.0f;
			while (ratio < 1.0f)
			{
				// ratio rises by 1.5 per second, so the move takes about 0.67 seconds. The
				// position uses sqrt(ratio): at ratio 0.25 the piece is already halfway.
				ratio = Mathf.Clamp01(ratio + c_speed * Util.deltaTime);

                piece_magnet.transform.position = pos_from + pos_diff * Mathf.Sqrt(ratio);

				yield return null;
			}
		}

		//------------------------------------------
		delegate bool move_finger_stop_func_t();

		//------------------------------------------
		IEnumerator move_finger(Vector3 in_from, Vector3 in_to, float in_speed, move_finger_stop_func_t in_moveFingerStopFunc = null)
		{
			// Moves the finger and fake touch by in_speed units per second toward in_to, one step
			// per frame.
			var pos = in_from;

			for (; ; )
			{
				bool be_break = false;

				var dir = in_to - pos;
				// 1フレーム分の移動量(最終地点を飛び越えないように調整)
				var delta_speed = (in_speed * dir.normalized) * Util.deltaTime;
				// Near the target the step is replaced by the exact remainder; once there, the
				// direction is zero and the position stays put.
				if (dir.sqrMagnitude <= delta_speed.sqrMagnitude)
				{
					delta_speed = dir;
					// 今回のフレームで移動して終了
					be_break = true;
				}
				

				pos += delta_speed;

				set_fake_touch_pos(pos);

				// When a stop function is given, its result replaces the arrival flag, so the loop
				// ends only when that function returns true.
				if (in_moveFingerStopFunc != null)
				{
					be_break = in_moveFingerStopFunc();
				}

				if (be_break)
				{
					break;
				}

				yield return null;
			}
		}

		//------------------------------------------
		PuzzlePiece find_piece(int in_pieceKind, System.Comparison<PuzzlePiece> in_comparison = null)
		{
			// Sorts the touchable piece list with the comparison when one is given and returns the
			// first piece whose kindId matches; returns null for a null or empty list or when
			// nothing matches.
			PuzzlePiece res = null;
			var piece_list = PuzzleRiver.GetTouchablePieceList();
			if (piece_list != null && piece_list.Count > 0)
			{
				if (in_comparison != null)
				{
					piece_list.Sort(in_comparison);
				}

				// Without a comparison the match is the first in the list's own order.
				var find_index = piece_list.FindIndex(p => p.kindId == in_pieceKind);
				if (find_index >= 0)
				{
					res = piece_list[find_index];
				}
			}
			return res;
		}

		/// <summary>
		/// Casts the special kind to int and searches with the same kindId comparison.
		/// </summary>
		PuzzlePiece find_piece(Telrorex.PieceParam.eSpecialKindID in_specialPieceKind, System.Comparison<PuzzlePiece> in_comparison = null)
		{
			return find_piece((int)in_specialPieceKind, in_comparison);
		}

		//------------------------------------------
		// ゲームタイマー更新
		// 終了したらtrueを返す
		bool update_game_timer()
		{
			// Subtracts deltaTime and writes the result back each call. Returns true once the
			// timer reaches 0 or below, and disables the cursor at that point.
			bool is_finish = false;
			var old_timer = UiGameTimer.Timer;
			var new_timer = old_timer;

            new_timer -= Util.deltaTime;

			// The countdown triggers only while the old value is positive, so no countdown fires
			// after expiry.
			if (old_timer > 0.0f)
			{				
				if (new_timer < 6.0f)
				{
					// Example: old 5.02 and new 4.98 truncate to 5 and 4, so Show(4) runs; old
					// 0.01 and new -0.01 both truncate to 0, so nothing is shown.
					var new_time_floor = (int)new_timer;
					var old_time_floor = (int)old_timer;
					if (new_time_floor != old_time_floor)
					{
						UiGameTimer.CountDownAnimationReq();

						// 数字を表示
						UiCountDown.Show(new_time_floor);
					}
				}
			}

            UiGameTimer.Timer = new_timer;

            // Negative values are stored as they are, and every later call also returns true.
            if ( new_timer <= 0.0f )
			{
				PuzzleCursor.isControllable = false;
				is_finish = true;
			}

			return is_finish;
		}

		//------------------------------------------
		/// <summary>
		/// コマを初回生成
		/// </summary>
		Coroutine create_piece_first_set(int in_progressIdx, string in_instructionKey, System.Action in_extraAction = null, float in_gameTimerMax = 0.0f)
		{
			// Returns a Coroutine so challenges can yield on the full board setup.
			return StartCoroutine(routine_create_piece_first_set(in_progressIdx, in_instructionKey, in_extraAction, in_gameTimerMax));
		}

		//------------------------------------------
		/// <summary>
		/// コマを初回生成
		/// </summary>
		IEnumerator routine_create_piece_first_set(int in_progressIdx, string in_instructionKey, System.Action in_extraAction, float in_gameTimerMax)
		{
			// 一度幕を閉じて
			yield return title_curtain_close();

			// スコア初期化
			UiScore.Set(0);

			// ゲームタイマー
			if (in_gameTimerMax > 0.0f)
			{
				// A positive maximum switches the timer to countdown and sets both Timer and
				// TimerMax to it (every caller here passes 30, so the timer starts at 30); 0 or
				// below leaves tutorial mode on.
				UiGameTimer.SetTutorialMode(false);
				UiGameTimer.Timer = UiGameTimer.TimerMax = in_gameTimerMax;
				UiGameTimer.SetImmediate();
			}
			else
			{
				UiGameTimer.SetTutorialMode(true);
			}

			// 余韻を排除
			PuzzlePiece.EraseImmediate(PuzzleRiver.GetTouchablePieceList());

			// Leftover pieces are erased, then one frame passes before the progress index is set
			// and the first set is spawned.
			yield return null;

			// 初期化
			PuzzleRiver.SetProgress(in_progressIdx);

			// マッチング分を一度に出す
			PuzzleRiver.CreatePieceFirstSetFull();

			// エクストラアクションが設定されていれば実行
			if (in_extraAction != null)
			{
				// Runs after the first set exists, just before the curtain opens.
				in_extraAction();
			}

			yield return new WaitForSeconds(0.1f);

			// 幕を開く
			TitleCurtain.Open();

			// 説明を出して
			m_uiTutorialInstruction.SetMessage(in_instructionKey);
			m_uiTutorialInstruction.Open();

			// メニュー表示が幕演出にかぶるのでちょっと待つ
			yield return new WaitForSeconds(1.4f);
		}

		//------------------------------------------
		/// <summary>
		/// レディ・ゴー
		/// </summary>
		IEnumerator routine_ready_go()
		{
			// Locks flow and input, enables the skill button collider and spawns the pooled "ready
			// go"; flow and input come back only after the pool deactivates it.
			PuzzleRiver.isOverrideFlowSpeed = false;
			PuzzleRiver.SetFlowStopFlag(PuzzleRiver.eFlowStopFlag.Sequence, true);
            PuzzleCursor.isControllable = false;
			PuzzleCursor.FakeTouch.Enabled = false;
			SingletonBase<UiSkillGauge>.Instance.m_buttonCollider2D.enabled = true;

			// "レディ・ゴー"
			m_readyGoObj = PuzzleContainer.CreateByPool(PuzzleContainer.ePrefab.UiReadyGo, PoolManager.ePOOL_TYPE.NGUI);
			// Polls until PoolManager reports the object inactive.
			while (PoolManager.IsActive(m_readyGoObj))
			{
				yield return null;
			}
			// Cleared so routine_skip's SafePushInstance does not push an object the pool already
			// took back.
			m_readyGoObj = null;
			PuzzleRiver.SetFlowStopFlag(PuzzleRiver.eFlowStopFlag.Sequence, false);
			PuzzleCursor.isControllable = true;
		}

		//------------------------------------------
		/// <summary>
		/// イイね〜
		/// </summary>
		IEnumerator routine_good()
		{
			// The shared "good" display runs first; then every touchable piece is erased with the
			// success effect, followed by a one-second wait.
			yield return StartCoroutine(routine_good_common());

			erase_all_piece();
			yield return new WaitForSeconds(1.0f);
		}

        //------------------------------------------
        /// <summary>
        /// イイね〜 見えなくなる魔法陣残留
        /// </summary>
        IEnumerator routine_good_leave_magnet()
        {
            yield return StartCoroutine(routine_good_common());

            // Same as routine_good, except pieces whose kindId is 10002 are kept; erasing is
            // skipped when nothing else is left.
            var erase_piece_list = PuzzleRiver.GetTouchablePieceList().FindAll(p => p.kindId != 10002);
            if (erase_piece_list.Count > 0)
            {
                PuzzlePiece.EraseOnSuccess(erase_piece_list, 0.0f, PuzzleContainer.GetPrefab(PuzzleContainer.ePrefab.EfcErase), PuzzlePiece.eScoreDispType.Individual);
            }

            yield return new WaitForSeconds(1.0f);
        }
        
        //------------------------------------------
		IEnumerator routine_good_common()
		{
			// Freezes flow, input and the skill button before the one-second pop-in, then closes
			// the instruction board and clears the combo count.
			PuzzleRiver.SetFlowStopFlag(PuzzleRiver.eFlowStopFlag.Sequence, true);
			PuzzleCursor.isControllable = false;
			SingletonBase<UiSkillGauge>.Instance.m_buttonCollider2D.enabled = false;

			m_uiTutorialGood.Open();
			yield return new WaitForSeconds(1.0f);
			m_uiTutorialGood.Close();

			m_uiTutorialInstruction.Close();

			UiCombo.Reset();
		}

		//------------------------------------------
		/// <summary>
		/// 失敗
		/// </summary>
		IEnumerator routine_common_failed()
		{
			// Freezes the board and waits one second; it sends no flag and shows nothing.
			PuzzleRiver.SetFlowStopFlag(PuzzleRiver.eFlowStopFlag.Sequence, true);
			PuzzleCursor.isControllable = false;
			SingletonBase<UiSkillGauge>.Instance.m_buttonCollider2D.enabled = false;

			yield return new WaitForSeconds(1.0f);
		}

		//------------------------------------------
		/// <summary>
		/// 強制消しコマ
		/// </summary>
		void erase_all_piece()
		{
			// Erases all touchable pieces with the success effect and individual score display.
			PuzzlePiece.EraseOnSuccess(PuzzleRiver.GetTouchablePieceList(), 0.0f, PuzzleContainer.GetPrefab(PuzzleContainer.ePrefab.EfcErase), PuzzlePiece.eScoreDispType.Individual);
		}

		//------------------------------------------
		GameObject get_prefab(ePrefab in_ePrefab)
		{
			// The enum value is used directly as the array index.
			return m_prefabFileArray[(int)in_ePrefab].m_prefab;
		}

		//------------------------------------------
		GameObject instantiate_by_ui(ePrefab in_prefab, UiManager.ePanel in_panel = UiManager.ePanel.MiddleHigh) 
		{
			// Instantiates through the UI manager's pool on the given panel, with the default tag.
			var go = SingletonBase<Framework.UiManager>.Instance.InstantiateByPool(get_prefab(in_prefab), UiManager.TAG_DEFAULT, in_panel);
			return go;
		}

		//------------------------------------------
		enum eFirstPiecePosition
		{
			/// <summary>
			/// Picks which piece the example demonstration starts on.
			/// </summary>
			LeftBottom,
			Left,
			Right,
		}

		//------------------------------------------
		/// <summary>
		/// ムービー
		/// </summary>
		IEnumerator play_example(eFirstPiecePosition in_firstPiecePosition)
		{
			// パズル残りコマの先頭を調べて
			PuzzlePiece first_piece = null;
			// LeftBottom sorts by x minus y and takes the second entry, so it needs more than 2
			// pieces; Left and Right take the smallest or largest x.
			switch (in_firstPiecePosition)
			{
			case eFirstPiecePosition.LeftBottom:
				{
					var piece_list = PuzzleRiver.GetTouchablePieceList();
					if (piece_list.Count > 2)
					{
						// Example: pieces at (-0.2,-0.3) and (0.1,0.2) give keys 0.1 and -0.1, so
						// the second piece sorts first.
						piece_list.Sort((lhs, rhs) => { return (lhs.transform.position.x - lhs.transform.position.y).CompareTo(rhs.transform.position.x - rhs.transform.position.y); });
						first_piece = piece_list[1];
					}
				}
				break;
			case eFirstPiecePosition.Left:
				{
					var piece_list = PuzzleRiver.GetTouchablePieceList();
					if (piece_list.Count > 0)
					{
						piece_list.Sort((lhs, rhs) => { return (lhs.transform.position.x).CompareTo(rhs.transform.position.x); });
						first_piece = piece_list[0];
					}
				}
				break;
			case eFirstPiecePosition.Right:
				{
					var piece_list = PuzzleRiver.GetTouchablePieceList();
					if (piece_list.Count > 0)
					{
						piece_list.Sort((lhs, rhs) => { return (rhs.transform.position.x).CompareTo(lhs.transform.position.x); });
						first_piece = piece_list[0];
					}
				}
				break;
			}		

			// 指を出して
			PuzzleCursor.isControllable = true;
			PuzzleCursor.FakeTouch.Enabled = true;
			PuzzleCursor.FakeTouch.Begin();
			m_fingerObj.SetActive(true);

			// 最初のピースに指を合わせる
			set_fake_touch_pos(first_piece.transform.position);

			yield return new WaitForSeconds(1.0f);


			// Each pass targets the piece nearest the finger on x and creeps toward it at 0.4
			// units per second until the cursor's match count rises; the pass ends when no
			// touchable pieces remain.
			for (; ; )
			{	
				var piece_list = PuzzleRiver.GetTouchablePieceList();
				if (piece_list.Count == 0)
				{
					break;
				}

				// ソートして
				piece_list.Sort((lhs, rhs) => { return compare_distance_x(m_fingerObj.transform, lhs.transform, rhs.transform); });

				var target_piece = piece_list[0];
				int old_match_count = PuzzleCursor.currentMatchCount;

				// ターゲットのピースに指を移動
				while (true)
				{
					Vector3 dir = target_piece.transform.position - m_fingerObj.transform.position;

					// 1フレーム分の移動量(最終地点を飛び越えないように調整)
					Vector3 delta_speed = 0.4f * dir.normalized * Util.deltaTime;

					set_fake_touch_pos(m_fingerObj.transform.position + delta_speed);

					yield return null;

					int current_match_count = PuzzleCursor.currentMatchCount;
					// Only a rise in match count ends the approach; there is no arrival check.
					if(old_match_count < current_match_count ) break; 
				}
			}

			yield return new WaitForSeconds(0.5f);

			PuzzleCursor.FakeTouch.Finish();
			m_fingerObj.SetActive(false);
			yield return new WaitForSeconds(1.0f);
			UiCombo.Reset();
		}

		//------------------------------------------
		IEnumerator move_finger_piece_touch_move_release(int in_pieceKind, int in_matchCount = 2, System.Comparison<PuzzlePiece> in_comparison = null)
		{
			// Touches the first piece of the kind, then repeatedly re-queries with the same
			// comparison and drags toward the result until the match count reaches in_matchCount
			// or no piece is found.
			var piece_from = find_piece(in_pieceKind, in_comparison);
			if (piece_from == null)
			{
				yield break;
			}

			PuzzleCursor.FakeTouch.Begin();
			m_fingerObj.SetActive(true);

			// 最初のピースに指を合わせる
			set_fake_touch_pos(piece_from.transform.position);

			yield return new WaitForSeconds(0.5f);

			for (;;)
			{
				// 隣の積を探して
				var piece_to = find_piece(in_pieceKind, in_comparison);
				if (piece_to == null)
				{
					break;
				}

				// ターゲットのピースに指を移動
                int old_match_count = PuzzleCursor.currentMatchCount;
				// Each drag starts from piece_from's current position and ends as soon as the
				// match count rises above its value before the drag.
				yield return StartCoroutine(move_finger(piece_from.transform.position, piece_to.transform.position, 0.4f, () => 
                {
                    int current_match_count = PuzzleCursor.currentMatchCount;
					return (old_match_count < current_match_count);
                }));

				yield return null;

				// マッチしたら終了
				int current_match_count = PuzzleCursor.currentMatchCount;
				// Example: with in_matchCount 3, two successful drags bring the count from 1 to 3
				// and end the loop.
				if(current_match_count >= in_matchCount )
				{
                    break;
				} 
			}

			yield return new WaitForSeconds(0.5f);

			PuzzleCursor.FakeTouch.Finish();
			m_fingerObj.SetActive(false);

			yield return new WaitForSeconds(0.5f);
		}
		//------------------------------------------
		IEnumerator use_skill_by_flick()
		{	
			// Endless loop with no exit: the finger rises 0.2 units twice (each rise about 0.5
			// seconds at ratio speed 2), then hides for 0.5 seconds; it stops only when its
			// coroutine is stopped.
			Vector3 c_base_position = Vector3.zero;
			float c_max_offset_y = 0.2f;
			float c_speed = 2.0f;

			for (;;)
			{	
				m_fingerObj.SetActive(true);
				for (int i = 0; i < 2; ++i)
				{ 
					m_fingerObj.transform.position = c_base_position;

					float ratio = 0.0f;
					while (ratio < 1.0f)
					{
						// Position is set absolutely from the base plus ratio times 0.2 on y.
						ratio = Mathf.Clamp01(ratio + c_speed * Util.deltaTime);
						m_fingerObj.transform.position = new Vector3(c_base_position.x, c_base_position.y + c_max_offset_y * ratio, c_base_position.z);
						yield return null;
					}

					yield return new WaitForSeconds(0.1f);
				}

				m_fingerObj.SetActive(false);
				yield return new WaitForSeconds(0.5f);
			}
		}

		//------------------------------------------
		IEnumerator routine_send_tutorial_flag(Telrorex.Network.GameDef.eTUTORIAL_FLAG_TYPE in_tutorialFlagType)
		{
			// Closes and disables the pause menu, sends the flag with true and a null callback,
			// then waits for the curtain to close.
			UiPauseMenu.ForceClose();
            UiPauseMenu.isEnabled = false;

			PorthosComm.SendTutorialFlag(in_tutorialFlagType, true, null);

			yield return title_curtain_close();
		}

		//------------------------------------------
		void set_fake_touch_pos(Vector3 in_position)
		{
			// The finger is placed in world space while the fake touch gets the matching screen
			// point through the UI camera.
			m_fingerObj.transform.position = in_position;
            PuzzleCursor.FakeTouch.Position = UICamera.mainCamera.WorldToScreenPoint(in_position);
		}

		//------------------------------------------
		int compare_distance(Transform in_origin, Transform in_lhs, Transform in_rhs)
		{
			// Despite the name, both overloads order by dot product with the origin, not by
			// distance.
			return compare_distance(in_origin.transform.position, in_lhs.transform.position, in_rhs.transform.position);
		}	

		//------------------------------------------
		int compare_distance(Vector3 in_origin, Vector3 in_lhs, Vector3 in_rhs)
		{
			// Example: origin (1,0,0), lhs (0.5,2,0) and rhs (0.2,5,0) give 0.5 and 0.2, so rhs
			// sorts first.
			float lhs_ = Vector3.Dot(in_origin, in_lhs);
			float rhs_ = Vector3.Dot(in_origin, in_rhs);

			return lhs_.CompareTo(rhs_);
		}	

		//------------------------------------------
		int compare_distance_x(Transform in_origin, Transform in_lhs, Transform in_rhs)
		{
			return compare_distance_x(in_origin.transform.position, in_lhs.transform.position, in_rhs.transform.position);
		}	

		//------------------------------------------
		int compare_distance_x(Vector3 in_origin, Vector3 in_lhs, Vector3 in_rhs)
		{
			// Orders by absolute x difference: origin x 0.1, lhs 0.3 (0.2) and rhs -0.05 (0.15)
			// put rhs first.
			float lhs_ = Mathf.Abs(in_origin.x - in_lhs.x);
			float rhs_ = Mathf.Abs(in_origin.x - in_rhs.x);

			return lhs_.CompareTo(rhs_);
		}	

		//------------------------------------------
		// TitleCurtainが閉じるのをまつ
		Coroutine title_curtain_close()
		{
			// Returns a Coroutine so callers can yield until the curtain is fully closed.
			return StartCoroutine(title_curtain_close_core());
		}

		//------------------------------------------
		// TitleCurtainが閉じるのをまつ
		IEnumerator title_curtain_close_core()
		{
			TitleCurtain.Close();
			// Polls until isCloseAll reports the curtain fully closed.
			while (TitleCurtain.isCloseAll == false)
			{
				yield return null;
			}
		}

		//------------------------------------------
		void show_arrow(Vector3 in_position, float in_degree = 35.0f)
		{
			// Places the arrow in world space and rotates it about z by in_degree.
			m_arrowObj.SetActive(true);
			m_arrowObj.transform.position = in_position;
            m_arrowObj.transform.rotation = Quaternion.Euler(0, 0, in_degree);
		}

		//------------------------------------------
		void show_arrow_at_skill_button()
		{
			// Picks the arrow target by the skill button position index: Left gets 35 degrees and
			// any other position gets -35.
			show_arrow(SingletonBase<UiSkillGauge>.Instance.m_tutorialArrowTargetArray[(int)RuleManager.skillButtonPosition].position, RuleManager.skillButtonPosition == RuleManager.eSkillButtonPosition.Left ? 35.0f : -35.0f);
		}

		//------------------------------------------
		void hide_arrow()
		{
			m_arrowObj.SetActive(false);
		}

		IEnumerator open_example_instruction()
		{
            // Half-second pauses before and after opening the example text, so the text and the
            // demonstration do not overlap.
            yield return new WaitForSeconds(0.5f);
			m_uiTutorialInstruction.SetMessage("TUTORIAL_PUZZLE_INSTRUCTION_EXAMPLE");
			m_uiTutorialInstruction.Open();
            yield return new WaitForSeconds(0.5f);
        }

		IEnumerator close_example_instruction()
		{
            yield return new WaitForSeconds(0.5f);
			m_uiTutorialInstruction.Close();
            yield return new WaitForSeconds(0.5f);
        }

        //------------------------------------------
        void attach_tap_arrow(Transform in_root) {
            // Arrows made here are not stored in m_tapArrowObj, so hide_tap_arrow leaves them in
            // place.
            if (m_isAttachTapArrowEnabled) {
                create_tap_arrow(in_root);
            }
        }

        //------------------------------------------
        void show_tap_arrow(Transform in_root) {
            // Creates at most one arrow, and only while the gate is open and none is tracked.
            if (m_isShowTapArrowEnabled && m_tapArrowObj == null) {
                m_tapArrowObj = create_tap_arrow(in_root);
            }
        }

        //------------------------------------------
        void hide_tap_arrow() {
            // Destroys the tracked arrow and clears the field through ref, so show_tap_arrow can
            // create a new one.
            Util.SafeDestroy(ref m_tapArrowObj);
        }

        //------------------------------------------
        GameObject create_tap_arrow(Transform in_root) {
            // Parents the arrow under in_root at zero local offset and identity rotation, then
            // passes the same root to its Initialize.
            var go = SingletonBase<Framework.UiManager>.Instance.Instantiate(get_prefab(ePrefab.UiTapArrow), UiManager.TAG_DEFAULT, in_root);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            var tap_arrow = go.GetComponent<UiTutorialTapArrow>();
            tap_arrow.Initialize(in_root);
            return go;
        }
	}
}
