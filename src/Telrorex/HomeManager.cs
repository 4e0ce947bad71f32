/*
 * Drives the home scene as a per-frame state machine: Update runs whichever seq_ method was last
 * passed to m_seqMode.Req, and each step checks input, dialog handles and flags, then requests the
 * next step. Start picks the entry path from HomeStatics.m_startup. Begin shows the title curtain
 * and start button and runs seq_title; any other value goes straight to seq_prepare, whose
 * coroutine loads assets, calls the server, pushes the Home and Status UIs and fills a queue of
 * startup prefabs. seq_main then shows the queued prefabs one at a time, offers to restart an
 * unfinished puzzle, offers a gacha guide and re-enables buttons, and after that reacts to button
 * IDs latched by PushButtonIDReq. The steps share m_isCommandExecuting, m_childBusy and
 * m_dialog_handle, and whichever step finishes with one must reset it, or later input and UI
 * pushes are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Telrorex
{
    /// <summary>
    /// Static members other than isInitialized go through Instance without checking Exists first.
    /// </summary>
    public class HomeManager : Framework.SingletonBase<HomeManager>
    {
        /// <summary>
        /// Cast to int to index m_prefabArray, so this order must match the inspector array: Button
        /// is element 1, Curtain 2, NameInput 4, NameConfirm 5 and PasswordInput 6. The UNUSED
        /// members hold their slots so those positions stay fixed.
        /// </summary>
        public enum ePrefab
        {
            UNUSED_000,
            Button,
            Curtain,
            UNUSED_003,
            NameInput,
            NameConfirm,
            PasswordInput,
        };

        public static readonly int OSHIRASE_DEFAULT = -1;
        /// <summary>
        /// PlayerPrefs key written by SetOshiraseUID; coroutine_prepare compares the copy held in
        /// HomeStatics with the server's value to decide whether to queue the notice screen.
        /// </summary>
        public static readonly string OSHIRASE_UID = "home/oshirase";

        public static readonly int INFORMATION_DEFAULT = -1;
        /// <summary>
        /// PlayerPrefs key written by SetInformationUID, used the same way for the information
        /// screen.
        /// </summary>
        public static readonly string INFORMATION_UID = "home/information";

        //===================================================================================================
        // Inspector
        //===================================================================================================
        [ArrayEnumLabel(typeof(ePrefab))]
        public GameObject[] m_prefabArray;
        [Space(8)]
        public Framework.BGM m_bgm;

        //===================================================================================================
        // Property
        //===================================================================================================
        public static bool isInitialized
        {
            // Checks Exists first, so asking while no instance exists returns false instead of
            // going through Instance.
            get { return (Exists == false) ? false : Instance.m_isInitialized; }
        }

        public bool isCommandExecuting
        {
            // True while this class has latched a button or started a step, or while UiManager is
            // still running a command; push_button_id_req and push_ui_req drop requests while it
            // is true.
            get { return m_isCommandExecuting || Framework.UiManager.IsExecutingCommand; }
        }

        public bool tutorialGameEnd
        {
            // When true on seq_main's first idle frame, the home screen switches into the
            // post-puzzle tutorial; coroutine_prepare also reads it to avoid sending the player
            // back to the puzzle tutorial scene, and home_tutorial_end clears it.
            get { return m_tutorialGameEnd; }
            set { m_tutorialGameEnd = value; }
        }

        public GameObject arrorObj
        {
            // Null until InitializeArrow creates it.
            get { return m_arrowObj; }
        }

        //===================================================================================================
        // Private Variable
        //===================================================================================================
        private Framework.TinyMode m_seqMode = new Framework.TinyMode();
        /// <summary>
        /// Set at the end of coroutine_prepare and by co_tutorial_initialize; until then
        /// push_ui_req ignores every request and seq_prepare keeps waiting.
        /// </summary>
        private bool m_isInitialized;

        /// <summary>
        /// Created only on the Begin path in Start. seq_curtain or seq_tutorial_wait_curtain
        /// destroys it and nulls the field, and a non-null value is what routes seq_prepare through
        /// the curtain step.
        /// </summary>
        private TitleCurtain m_titleCurtain;
        /// <summary>
        /// Local half of isCommandExecuting. Steps also use it as a run-once guard: seq_prepare,
        /// seq_curtain and seq_tutorial_initialize start their work only while it is false and set
        /// it at once, so the next frame does not start that work again.
        /// </summary>
        private bool m_isCommandExecuting;
        /// <summary>
        /// Latched by push_button_id_req and consumed by seq_title, seq_main or seq_tutorial_main,
        /// which reset it to Invalid on each idle frame so a press is handled at most once.
        /// </summary>
        private Home.eButtonID m_pushButtonID;
        /// <summary>
        /// Handle of the dialog the current step is waiting on. The Yes/No steps open a dialog only
        /// while it is null and clear it after reading the result, so it must be null when those
        /// steps are entered.
        /// </summary>
        private Framework.UiDialogHandle m_dialog_handle;

        /// <summary>オブジェクトのポインタ</summary>
        private GameObject m_arrowObj;
        /// <summary>チュートリアル操作抑止フラグ</summary>
        private bool m_tutorialInProgress;
        /// <summary>パズルチュートリアルをするかどうかのフラグ</summary>
        private bool m_tutorialGameEnd;

        /// <summary>
        /// Set when a startup prefab is pushed. seq_main stays idle while it is true, and
        /// ClearChildBusy is the only place in this class that clears it, so the queue advances
        /// only after something calls ClearChildBusy.
        /// </summary>
        private bool m_childBusy;

        /// <summary>
        /// Touch effects spawned by show_touch_effect; Update drops entries that were destroyed or
        /// deactivated.
        /// </summary>
        private List<GameObject> m_touch_efc_obj_list = new List<GameObject>();

        /// <summary>
        /// Chosen play mode and event type. PushSelectItemUiReq reads the play mode to work out the
        /// stamina cost, and seq_puzzle passes the event type to RequestGameStart.
        /// </summary>
        private Home.ePlayMode m_playMode;
        private Telrorex.Network.GameDef.eEVENT_TYPE m_eventType;

        /// <summary>
        /// Startup screens in display order. coroutine_prepare fills the queue and pushes the first
        /// entry itself; seq_main pushes each later entry on a separate idle frame, waiting for
        /// m_childBusy to clear in between.
        /// </summary>
        private Queue<GameObject> m_startupPrfabCue = new Queue<GameObject>();

        /// <summary>
        /// True while seq_main still has to run its first-entry checks: tutorial, startup queue,
        /// puzzle restart, gacha guide and button re-enable. Steps that return to seq_main from
        /// prepare, the curtain, a failed puzzle start or the tutorial set it again; detours taken
        /// from inside the checks return with it still true.
        /// </summary>
        private bool m_start_seq_yet = true;

        /// <summary>ボタンを無効にしているかどうか</summary>
        private bool m_disabledButtons;
        /// <summary>起動時表示Prefabキューを動的に破棄したか</summary>
        private bool m_clearStartPrefabCueOn;

        /// <summary>
        /// Seconds of unscaled time since the last mouse-button hold or Escape press; Update
        /// resumes background downloads once it passes 5.
        /// </summary>
        private float m_noTouchCounter;

        //===================================================================================================
        // public
        //===================================================================================================
        public void ClearChildBusy()
        {
            // Lets seq_main continue: while m_childBusy is true, seq_main neither pushes the next
            // startup prefab nor handles buttons.
            m_childBusy = false;
        }

        /// <summary>
        /// Static shortcuts through Instance; for example, PushSelectItemUiReq forces Normal here
        /// for a hiroba play.
        /// </summary>
        public static Home.ePlayMode playMode
        {
            get { return Instance.m_playMode; }
            set { Instance.m_playMode = value; }
        }

        public static Telrorex.Network.GameDef.eEVENT_TYPE eventType
        {
            get { return Instance.m_eventType; }
            set { Instance.m_eventType = value; }
        }

        public static Framework.BGM bgm
        {
            get { return Instance.m_bgm; }
        }

        //===================================================================================================
        // override function
        //===================================================================================================
        protected override void OnSingletonAwake()
        {
            // Runs on singleton wake, before Start, so the home scene begins unpaused.
            Util.Unpause();
        }

        /// <summary>
        /// Runs as a coroutine. The Begin startup runs the title path: stop BGM, wait for the
        /// close-status and takeover-status requests, build the curtain and title, then fade in.
        /// Every other startup skips to seq_prepare.
        /// </summary>
        IEnumerator Start()
        {
            LoadingIndicatorLilith.SetMode( LoadingIndicatorLilith.eMode.Normal );

            if (Framework.SingletonBase<HomeStatics>.Instance.m_startup == Home.eStartup.Begin)
            {
                Framework.BgmManagerBase.Stop();
                //クローズドステータスを取得
                yield return PorthosComm.RequestCloseStatus();
                //クロニクルからの移行のチェック
                yield return PorthosComm.RequesTakeoverStatus();

                //カーテンのPrefabを取得
                var go_curtain = Instantiate(get_prefab(ePrefab.Curtain));
                // Passing false keeps the prefab's local layout under this object instead of
                // keeping its world position.
                go_curtain.transform.SetParent(transform, false);
                m_titleCurtain = go_curtain.GetComponent<TitleCurtain>();

                CommonContainer.Title.Show();

                //スタートボタンのPrefabを取得
                GameObject go = null;
                UIButton button_start = null;
                // When the server reports the service closed, no start button is created,
                // button_start stays null and the enable step below is skipped.
                if (!PorthosComm.networkData.isClosed)
                {
                    go = Framework.SingletonBase<Framework.UiManager>.Instance.Instantiate(get_prefab(ePrefab.Button), "home_title");
                    button_start = go.GetComponentInChildren<UIButton>();
                    // Kept disabled until the fade-in below has finished, so it cannot be pressed
                    // while the screen is still fading.
                    button_start.isEnabled = false;
                }

                // A transferedAccount of zero or more sends this start down the takeover path: the
                // indicator covers the fade, and afterwards takeover_account runs instead of
                // seq_title being requested.
                if (Framework.SingletonBase<NoahPartyManager>.Instance.transferedAccount >= 0)
                {
					Framework.SystemFunction.ShowIndicator(true);
				}

                Framework.Fade.Start(Color.clear);
                // Polls every frame until the fade to clear completes.
                while (!Framework.Fade.IsDone) { yield return null; }

                if (Framework.SingletonBase<NoahPartyManager>.Instance.transferedAccount >= 0)
                {
                    Framework.SystemFunction.ShowIndicator(false);
                    yield return StartCoroutine(takeover_account());
                }
                else
                {
                    if (button_start != null)
                    {
                        button_start.isEnabled = true;
                    }
                    m_seqMode.Req(seq_title);
                }
            }
            else
            {
                // Non-title startups begin preparation directly; the flag must be false for
                // seq_prepare to start coroutine_prepare.
                m_isCommandExecuting = false;
                m_seqMode.Req(seq_prepare);
            }
        }

        void Update()
        {
            // Runs the current sequence step first; the rest of Update only does housekeeping.
            m_seqMode.Exec(Util.deltaTime);

            if (m_touch_efc_obj_list.Count > 0)
            {
                // Unity's == null is also true for destroyed objects, so destroyed and deactivated
                // effects both leave the list.
                m_touch_efc_obj_list.RemoveAll((go) =>
                {
                    if (go == null) { return true; }
                    return (go != null && !go.activeSelf);
                });
            }

            //タッチ入力のチェック
            if (Input.GetMouseButton(0) || Input.GetKeyDown(KeyCode.Escape))
            {
                // Any hold of the primary mouse button or an Escape press resets the idle timer
                // and suspends the Generic00 background download category.
                m_noTouchCounter = 0;
                Framework.AssetBundleBackgroundDL.Suspend(Framework.AssetBundleBackgroundDL.eCategory.Generic00);
            }
            else
            {
                // Unscaled time keeps counting even when Time.timeScale is lowered. At 60 fps,
                // about 300 frames without input pass before the counter exceeds 5 seconds and
                // downloads resume; Resume is then called again on every later idle frame.
                m_noTouchCounter += Time.unscaledDeltaTime;
                if (m_noTouchCounter > 5.0f)
                {
                    Framework.AssetBundleBackgroundDL.Resume(Framework.AssetBundleBackgroundDL.eCategory.Generic00);
                }
            }
        }

        protected override void OnSingletonDestroy()
        {
            // On teardown, downloads are suspended at application level and the Generic00
            // suspension that Update may have set is lifted.
            Framework.AssetBundleBackgroundDL.SuspendByApplication();
            Framework.AssetBundleBackgroundDL.Resume(Framework.AssetBundleBackgroundDL.eCategory.Generic00);

            // The Exists checks keep teardown from going through Instance on singletons that may
            // already be gone.
            if (Framework.SingletonBase<CommonContainer>.Exists)
            {
                CommonContainer.Title.Hide();
            }

            if( Framework.SingletonBase<Framework.UiManager>.Exists ) {
                Framework.UiManager.Release( "home_title" );
            }
        }

        /// <summary>
        /// ホーム画面にシーン遷移する
        /// </summary>
        /// <param name="in_startup"></param>
        public static void ChangeHome(Home.eStartup in_startup)
        {
            //起動状態を設定する
            Framework.SingletonBase<HomeStatics>.Instance.m_startup = in_startup;
            //ホームシーンに遷移
            Framework.SceneManager.ChangeScene("home", Framework.SceneManager.Type.Level, true);
        }

        /// <summary>
        /// タイトルに戻る
        /// </summary>
        public static void ChangeTitle()
        {
            // Without an account ID the player goes to the first-play puzzle tutorial instead of
            // home; otherwise home restarts from the title path through Begin.
            if (string.IsNullOrEmpty(LoginManager.accountID) == true)
            {
                //ログインしていない場合は初回画面へ
                PuzzleTutorialManager.ChangePuzzleTutorial(PuzzleTutorialManager.eStartType.FirstPlay);
            }
            else
            {
                ChangeHome(Home.eStartup.Begin);
            }
        }

        /// <summary>
        /// ボタンIDをプッシュ。Dependencyプロパティから呼び出される。
        /// </summary>
        /// <param name="in_buttonID"></param>
        public static void PushButtonIDReq(Home.eButtonID in_buttonID)
        {
            // Forwards to the instance; Close is acted on at once, and other IDs are latched for
            // the active sequence step.
            Instance.push_button_id_req(in_buttonID);
        }

        /// <summary>
        /// UIのプッシュリクエスト
        /// </summary>
        /// <param name="in_uiPrefab"></param>
        /// <param name="in_pushUiAction"></param>
        public static void PushUiReq(GameObject in_uiPrefab, Home.ePushUiAction in_pushUiAction = Home.ePushUiAction.Overlay)
        {
            // Silently dropped until initialization finishes, and while any command is executing.
            Instance.push_ui_req(in_uiPrefab, in_pushUiAction);
        }

        /// <summary>
        /// UIのポップリクエスト
        /// </summary>
        public static void PopUiReq()
        {
            // Goes through the button path, so the pop is a Close command issued at once, and it
            // is ignored while a command is executing.
            PushButtonIDReq(Home.eButtonID.Close);
        }

        /// <summary>
        /// ルーム選択のプッシュリクエスト
        /// </summary>
        /// <param name="in_pushUiAction">In_push user interface action.</param>
        public static void PushSelectItemUiReq(Home.ePushUiAction in_pushUiAction = Home.ePushUiAction.Overlay)
        {
            // Picks the screen from the stamina cost: 0 for a hiroba play, which also forces
            // Normal mode; the event's consumptionStamina in Event mode; otherwise 1. For example,
            // an event costing 3 with 2 stamina left opens NoLife, while a hiroba play never does.
            var target_ui = Home.eUiPrefab.SelectItem;

            // 必要なスタミナ
            int need_stamina = 1;
            // 広場からの情報がある場合
            if(Framework.SingletonBase<HomeStatics>.Instance.hirobaID > 0) {
                need_stamina = 0;
                playMode = Home.ePlayMode.Normal;
            } else {
                if(playMode == Home.ePlayMode.Event) {
                    need_stamina = PorthosComm.Event.consumptionStamina;
                }
            }
            var staminaData = PorthosComm.staminaData;

            // The need_stamina > 0 test means a zero cost never shows NoLife, even with zero
            // stamina.
            if(need_stamina > 0 && staminaData.stamina < need_stamina) {
                target_ui = Home.eUiPrefab.NoLife;
            }
            else if(playMode == Home.ePlayMode.Event) {
                // Only TRAVEL events get their own item screen, chosen by isBoostByCast; any other
                // event type keeps SelectItem.
                switch(PorthosComm.Event.eventType) {
                    case Telrorex.Network.GameDef.eEVENT_TYPE.TRAVEL: {
                            if(PorthosComm.Event.isBoostByCast) {
                                target_ui = Home.eUiPrefab.TravelSelectItem_BoostByCast;
                            } else {
                                target_ui = Home.eUiPrefab.TravelSelectItem_BoostByItem;
                            }
                        }
                        break;
                }
            }
            GameObject target_prefab;
            target_prefab = HomeContainer.GetUiPrefab(target_ui);
            PushUiReq(target_prefab, in_pushUiAction);
        }

        /// <summary>
        /// コマンド実行が完了するまでウエイト
        /// </summary>
        /// <returns></returns>
        public IEnumerator WaitCommandExecuting()
        {
            // Yields once per frame, at end of frame, until both the local flag and UiManager's
            // command state are clear.
            while (isCommandExecuting)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        /// <summary>
        /// 矢印の初期化
        /// </summary>
        /// <returns></returns>
        public GameObject InitializeArrow()
        {
            // Created once and kept inactive; show_arrow and hide_arrow use the field directly, so
            // this must run before them.
            if (m_arrowObj == null)
            {
                m_arrowObj = instantiate_by_ui(HomeContainer.GetUiPrefab(Home.eUiPrefab.UiArrow), Framework.UiManager.ePanel.MiddleHigh);
                m_arrowObj.SetActive(false);
            }
            return m_arrowObj;
        }

        public void SetOshiraseUID()
        {
            // Stores the server's notice ID both in HomeStatics, which coroutine_prepare compares
            // against, and in PlayerPrefs under OSHIRASE_UID.
            Framework.SingletonBase<HomeStatics>.Instance.m_oshirase_uid = PorthosComm.networkData.homeInformation.disp_uid_info_list;
            PlayerPrefs.SetInt(OSHIRASE_UID, PorthosComm.networkData.homeInformation.disp_uid_info_list);
        }

        public void SetInformationUID()
        {
            // Same as SetOshiraseUID for the information ID, under INFORMATION_UID.
            Framework.SingletonBase<HomeStatics>.Instance.m_information_uid = PorthosComm.networkData.homeInformation.disp_uid;
            PlayerPrefs.SetInt(INFORMATION_UID, PorthosComm.networkData.homeInformation.disp_uid);
        }


        /// <summary>
        /// クイック広場プレイ開始
        /// </summary>
        public void StartQuickPlay()
        {
            // Runs on this component, so the coroutine stops if the home object is destroyed.
            StartCoroutine( Framework.SingletonBase<NoahPartyManager>.Instance.Coroutine_OpenQuickPlay() );
        }

        /// <summary>
        /// 招待広場プレイ開始
        /// </summary>
        public void StartInvitationPlay()
        {
            StartCoroutine( Framework.SingletonBase<NoahPartyManager>.Instance.Coroutine_OpenHiroba() );
        }

        /// <summary>
        /// 広場ステージからパズルを始める
        /// </summary>
        /// <param name="in_hiroba_id"></param>
        /// <param name="in_rule_id"></param>
        public void PlayFromHiroba(long in_hiroba_id, int in_rule_id)
        {
            // 必要なスタミナチェックは、広場の参加前にチェック済み。
            m_playMode = Home.ePlayMode.Normal;
            // Resets mode and event type before SetHirobaParameter. PushSelectItemUiReq then works
            // out the stamina cost from HomeStatics.hirobaID, which costs nothing when the ID is
            // above zero.
            m_eventType = Telrorex.Network.GameDef.eEVENT_TYPE.NONE;

            // ステータス情報をリセット
            Framework.SingletonBase<HomeStatics>.Instance.SetHirobaParameter(in_hiroba_id, in_rule_id);

            PushSelectItemUiReq();
        }

        /// <summary>シーケンスによって指定された起動状態でオーバーレイするダイアログを破棄する</summary>
        public void ClearStartPrefabCue()
        {
            // Also sets the flag that keeps seq_main from showing the gacha guide;
            // coroutine_prepare clears that flag again whenever it builds the queue.
            m_startupPrfabCue.Clear();
            m_clearStartPrefabCueOn = true;
        }

        //===================================================================================================
        // private function
        //===================================================================================================
        /// <summary>
        /// ボタンIDをプッシュするリクエスト。
        /// </summary>
        /// <param name="in_buttonID"></param>
        private void push_button_id_req(Home.eButtonID in_buttonID)
        {
            // While anything is executing, the press is dropped rather than queued.
            if (isCommandExecuting == false)
            {
                if (in_buttonID == Home.eButtonID.Close)
                {
                    // Close never latches an ID or sets the local flag; it goes straight to
                    // UiManager.
                    Framework.UiManager.CommandReq(Framework.UiManager.eCommand.Close);
                }
                else
                {
                    // Setting the flag blocks further presses and UI pushes until the step that
                    // handles this ID resets it.
                    m_isCommandExecuting = true;
                    m_pushButtonID = in_buttonID;
                }
            }
        }

        /// <summary>
        /// UIのプッシュリクエスト
        /// </summary>
        /// <param name="in_uiPrefab"></param>
        /// <param name="in_pushUiAction"></param>
        private void push_ui_req(GameObject in_uiPrefab, Home.ePushUiAction in_pushUiAction)
        {
            // Requires both initialization and an idle command state; any other state drops the
            // request without feedback.
            if (m_isInitialized && isCommandExecuting == false)
            {
                switch (in_pushUiAction)
                {
                    case Home.ePushUiAction.Overlay:
                        Framework.UiManager.CommandReq(Framework.UiManager.eCommand.Open, in_uiPrefab);
                        break;
                    // Requests a Close of the current window, then the Open; CloseAllWindow does
                    // the same with AllClose.
                    case Home.ePushUiAction.ClosePreviousWindow:
                        Framework.UiManager.CommandReq(Framework.UiManager.eCommand.Close);
                        Framework.UiManager.CommandReq(Framework.UiManager.eCommand.Open, in_uiPrefab);
                        break;
                    case Home.ePushUiAction.CloseAllWindow:
                        Framework.UiManager.CommandReq(Framework.UiManager.eCommand.AllClose);
                        Framework.UiManager.CommandReq(Framework.UiManager.eCommand.Open, in_uiPrefab);
                        break;
                }
            }
        }

        /// <summary>
        /// タッチエフェクトの表示
        /// </summary>
        private void show_touch_effect()
        {
            // GetKeyDown fires only on the press frame, so a held button spawns one effect, not
            // one per frame.
            if( Input.GetKeyDown( KeyCode.Mouse0 ) ){
                var panel = Framework.SingletonBase<Framework.UiManager>.Instance.GetPanel( Framework.UiManager.ePanel.Middle );
                var effect = HomeContainer.CreateEffectByPool( Home.eEfcPrefab.Touch, panel.transform );
                var screen_to_world = UICamera.currentCamera.ScreenToWorldPoint( Input.mousePosition );
                // Converts the mouse position to world space with the current UI camera, then into
                // the Middle panel's local space, so the effect sits under the touch.
                effect.transform.localPosition = panel.transform.InverseTransformPoint( screen_to_world );
                m_touch_efc_obj_list.Add( effect );
            }
        }

        /// <summary>
        /// プレハブ配列からPrefabを取得
        /// </summary>
        /// <param name="in_ePrefab"></param>
        /// <returns></returns>
        private GameObject get_prefab(ePrefab in_ePrefab)
        {
            // No range check: an inspector array shorter than the enum value plus one throws; for
            // example, PasswordInput needs at least 7 elements.
            return m_prefabArray[(int)in_ePrefab];
        }

        /// <summary>
        /// Prefabをインスタンスクリエイトして、Panelにアタッチして、認識できるようにしておく。
        /// View用のオブジェクトは、UiManagerクラスによって動的生成されなくなったので、このメソッドは必須のメソッドになる。
        /// </summary>
        /// <param name="in_prefab">プレハブ</param>
        /// <param name="in_panel">パネル名</param>
        private GameObject instantiate_by_ui(ePrefab in_prefab, Framework.UiManager.ePanel in_panel = Framework.UiManager.ePanel.MiddleHigh)
        {
            // Creates a pooled instance on the given panel with the default tag; the GameObject
            // overload below does the same for prefabs that come from HomeContainer.
            var instance = Framework.SingletonBase<Framework.UiManager>.Instance.InstantiateByPool(get_prefab(in_prefab), Framework.UiManager.TAG_DEFAULT, in_panel);
            return instance;
        }
        private GameObject instantiate_by_ui(GameObject in_prefab, Framework.UiManager.ePanel in_panel = Framework.UiManager.ePanel.MiddleHigh)
        {
            var instance = Framework.SingletonBase<Framework.UiManager>.Instance.InstantiateByPool(in_prefab, Framework.UiManager.TAG_DEFAULT, in_panel);
            return instance;
        }

        //===================================================================================================
        // sequence
        //===================================================================================================
        /// <summary>
        /// クロニクルからの移行選択のシーケンス
        /// </summary>
        /// <returns></returns>
        private IEnumerator takeover_account()
        {
            // Password dialog for the takeover path; its title and message are set from
            // localization keys before waiting.
            Framework.UiDialogHandle handle = Framework.UiManager.CreateDialog(get_prefab(ePrefab.PasswordInput), Framework.UiManager.ePanel.MiddleHigh, false, null, null);
            var dialog = handle.Instance as PartyTakeOverPWInputDialog;
            dialog.title = Framework.LocalizationManager.Get("DIALOG_INFORMATION");
            dialog.message = Framework.LocalizationManager.Get("PARTY_TAKEOVER_DIALOG_SUSPENDED");

            //レスポンスが返ってくるまで待つ
            yield return StartCoroutine(handle.WaitForResponse());

            //入力したパスワードを取得
            var input_password = dialog.m_passwordInput.value;

            // The password is read only after the dialog has responded, then passed with
            // transferedAccount to PartyTakeOverAccount; this coroutine ends when that call does.
            yield return StartCoroutine(Framework.SingletonBase<NoahPartyManager>.Instance.PartyTakeOverAccount(Framework.SingletonBase<NoahPartyManager>.Instance.transferedAccount, input_password));
        }


        /// <summary>
        /// タイトル画面のシーケンス
        /// </summary>
        private void seq_title()
        {
            // Escape is handled only when neither UiManager nor this class is executing a command.
            // An open dialog in front is closed; otherwise the quit confirmation starts. Either
            // way the rest of this frame is skipped.
            if( Input.GetKeyDown( KeyCode.Escape )
                && Framework.UiManager.IsExecutingCommand == false
                && m_isCommandExecuting == false )
            {
                var front_handle = Framework.UiManager.GetForefrontUI();
                if( front_handle != null ) {
                    var dialog = front_handle.Instance as Framework.UiDialog;
                    if( dialog != null && dialog.Opened ) {
                        Framework.CriSeManager<sound.eSE_ID>.Play( sound.eSE_ID.sys_ng );
                        dialog.Close();
                        return;
                    }
                }
                Framework.CriSeManager<sound.eSE_ID>.Play( sound.eSE_ID.sys_ng );
                m_seqMode.Req( seq_abort_dialog_wait );
                return;
            }

            //コマンド実行中じゃなければ
            if (Framework.UiManager.IsExecutingCommand == false)
            {
                //ボタンのタップをチェック
                switch (m_pushButtonID)
                {
                    // Start releases the title UI and enters preparation; the flag is cleared
                    // because seq_prepare starts coroutine_prepare only while it is false.
                    case Home.eButtonID.Start:   //ステータス
                        Framework.UiManager.Release("home_title");
                        CommonContainer.Title.Hide();
                        m_isCommandExecuting = false;
                        m_seqMode.Req(seq_prepare);
                        break;

                    default:
                        show_touch_effect();
                        break;
                }
                // Reset on every idle frame, so an ID latched during the title is handled at most
                // once.
                m_pushButtonID = Home.eButtonID.Invalid;
            }
        }

        /// <summary>
        /// Quit confirmation opened from the title. The first call opens a Yes/No dialog; later
        /// calls poll it and, once it is answered, quit on Yes or return to seq_title otherwise.
        /// Clearing the handle lets a later Escape open a fresh dialog.
        /// </summary>
        private void seq_abort_dialog_wait()
        {
            if (m_dialog_handle == null)
            {
                m_dialog_handle = UiDialogFactory.OpenYesNo("DIALOG_INFORMATION", "DIALOG_BACKBUTTON_END", "DIALOG_NO", "DIALOG_YES", Framework.UiManager.ePanel.MiddleHigh, false);
            }
            else if (m_dialog_handle.IsWaitingForResponse == false)
            {
                if (m_dialog_handle.Result == Framework.UiDialogHandle.eResult.Yes)
                {
                    // The sequence is cleared before Quit so no step keeps running while the quit
                    // takes effect.
                    m_seqMode.Req(null);
                    UnityEngine.Application.Quit();
                }
                else
                {
                    m_seqMode.Req(seq_title);
                }
                m_dialog_handle = null;
            }
        }

        /// <summary>
        /// ホーム画面準備のシーケンス
        /// </summary>
        private void seq_prepare()
        {
            // In this step Escape only closes a dialog in front; with nothing to close,
            // preparation continues in the same frame.
            if( Input.GetKeyDown( KeyCode.Escape )
                && Framework.UiManager.IsExecutingCommand == false )
            {
                var front_handle = Framework.UiManager.GetForefrontUI();
                if( front_handle != null ) {
                    var dialog = front_handle.Instance as Framework.UiDialog;
                    if( dialog != null && dialog.Opened ) {
                        Framework.CriSeManager<sound.eSE_ID>.Play( sound.eSE_ID.sys_ng );
                        dialog.Close();
                        return;
                    }
                }
            }

            //ホーム画面を初期化
            if (m_isCommandExecuting == false)
            {
                // The flag is set before the coroutine starts so the following frames only wait;
                // it also blocks UI pushes while preparation runs.
                m_isCommandExecuting = true;
                StartCoroutine(coroutine_prepare());
            }

            //初期化が終わったら
            if (m_isInitialized)
            {
                // Preparation is done: release the flag, then open the curtain if the title path
                // created one, otherwise go straight to seq_main with its first-entry checks
                // armed.
                m_isCommandExecuting = false;
                if (m_titleCurtain != null)
                {
                    m_seqMode.Req(seq_curtain);
                }
                else
                {
                    m_start_seq_yet = true;
                    m_seqMode.Req(seq_main);
                }
            }
        }

        /// <summary>
        /// ホーム画面初期化のコルーチン
        /// </summary>
        /// <returns></returns>
        private IEnumerator coroutine_prepare()
        {
            // There are two loading paths. Without a login, the first communication and download
            // run with HomeContainer.LoadReq as a callback, and the top-page request below is
            // skipped. With a login, BGM loading and the asset load or download run here, and the
            // top page is requested below.
            bool need_toppage_req = true;

            //ログインしていない非ログイン状態であれば
            if (LoginManager.isLoggedIn == false)
            {
                yield return PorthosComm.FirstCommAndDownload(true,
                    () =>
                    {
                        //HomeAssetEmbedを読み込んでおく
                        HomeContainer.LoadReq();
                    }
                );

                HomeContainer.Initialize();

                need_toppage_req = false;
                bool is_tutorial_scene = false;
                // The tutorial is pending when the PUZZLE_HIGH_SCORE flag is not set. Unless
                // tutorialGameEnd is already true, the scene changes to the first-play puzzle
                // tutorial and this coroutine ends without setting m_isInitialized.
                is_tutorial_scene = !PorthosComm.networkData.CheckTutorialFlag(Telrorex.Network.GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_HIGH_SCORE);

                if (is_tutorial_scene && tutorialGameEnd == false)
                {
                    //チュートリアルのシーンへ
                    m_seqMode.Req(null);
                    PuzzleTutorialManager.ChangePuzzleTutorial(PuzzleTutorialManager.eStartType.FirstPlay);
                    yield break;
                }

                SoundLoaderActivator.Activate(Framework.sound.eKind.BGM);
            }
            else
            {
                // ログイン済みの場合は、ローディング中に ダウンロードされてたらビルド必要。
                SoundLoaderActivator.Activate(Framework.sound.eKind.BGM);
                HomeContainer.LoadReq();

                yield return StartCoroutine(Framework.AssetBundleManager.LoadStorageOrDownloadExec());

                HomeContainer.Initialize();
            }

            //ゲームクリアから帰ってきた場合はゲームクリア要求を発行する
            if (Framework.SingletonBase<HomeStatics>.Instance.m_startup == Home.eStartup.Result)
            {
                // On return from a result screen, the clear report is sent and awaited before the
                // top-page request.
                yield return StartCoroutine(request_game_clear());
            }

            //トップページ要求を送信
            if (need_toppage_req)
            {
                yield return StartCoroutine(Framework.SingletonBase<PorthosComm>.Instance.RequestTopPage(true, true));
                // Banner textures are loaded from networkData.bannerDataList after the top-page
                // request completes.
                yield return CommonContainer.Banner.LoadTexture(PorthosComm.networkData.bannerDataList, false);
            }

            //メインUIをプッシュ
            Framework.UiManager.CommandReq(Framework.UiManager.eCommand.Push, HomeContainer.GetUiPrefab(Home.eUiPrefab.Home));

            //ステータスUIをプッシュ
            Framework.UiManager.CommandReq(Framework.UiManager.eCommand.Push, HomeContainer.GetUiPrefab(Home.eUiPrefab.Status));

            // One frame passes between pushing Home and Status and calling ReflectParameters.
            yield return null;

            HomeStatus.ReflectParameters();

            // 起動時表示するUIをプッシュ
            GameObject prefab = Framework.SingletonBase<HomeContainer>.Instance.m_uiStartupPrefabs[(int)Framework.SingletonBase<HomeStatics>.Instance.m_startup];
            // The startup-specific prefab comes from HomeContainer's table indexed by m_startup; a
            // null entry queues nothing.
            if (prefab != null) {
                m_startupPrfabCue.Enqueue( prefab );
            }

            // Set when a notice or information screen is queued; the first queued screen then
            // waits for the fade-in to finish before it is pushed. The extras below apply only to
            // startups other than Tutorial, Menu, CharaList and RoomGacha, and they queue in this
            // order: login bonus, notice, information, ranking reset, post-tutorial, friend
            // ranking, party hiroba end, first cast, medal.
            bool early_fade_wait = false;

            // チュートリアルとメニュー以外なら
            if (Framework.SingletonBase<HomeStatics>.Instance.m_startup != Home.eStartup.Tutorial
                && Framework.SingletonBase<HomeStatics>.Instance.m_startup != Home.eStartup.Menu
				&& Framework.SingletonBase<HomeStatics>.Instance.m_startup != Home.eStartup.CharaList
				&& Framework.SingletonBase<HomeStatics>.Instance.m_startup != Home.eStartup.RoomGacha
			) {
                //ログインボーナスを受け取っているか判定して、受け取っていなかったら
                if (PorthosComm.networkData.loginBonus.isExist == true)
                {
                    // ログインボーナスダイアログへ
                    m_startupPrfabCue.Enqueue(Framework.SingletonBase<HomeContainer>.Instance.m_uiStartupPrefabs[(int)Home.eStartup.LoginBonus]);
                }

                //おしらせの表示状態が スタート時のと異なるなら
                if (Framework.SingletonBase<HomeStatics>.Instance.m_oshirase_uid != PorthosComm.networkData.homeInformation.disp_uid_info_list)
                {
                    // ログインおしらせ画面を表示
                    m_startupPrfabCue.Enqueue(Framework.SingletonBase<HomeContainer>.Instance.m_uiStartupPrefabs[(int)Home.eStartup.Oshirase]);
                    // The ID in HomeStatics is updated in memory only; SetOshiraseUID is what also
                    // persists it. Because of the comparison, an unchanged notice ID does not
                    // queue the screen again.
                    early_fade_wait = true;

                    // ログインおしらせのUIDを更新
                    Framework.SingletonBase<HomeStatics>.Instance.m_oshirase_uid = PorthosComm.networkData.homeInformation.disp_uid_info_list;
                }

                //インフォメーションの表示状態が スタート時のと異なるなら
                if (Framework.SingletonBase<HomeStatics>.Instance.m_information_uid != PorthosComm.networkData.homeInformation.disp_uid)
                {
                    // ログインインフォメーション画面を表示
                    m_startupPrfabCue.Enqueue(Framework.SingletonBase<HomeContainer>.Instance.m_uiStartupPrefabs[(int)Home.eStartup.Information]);
                    early_fade_wait = true;

                    // ログインインフォメーションのUIDを更新
                    Framework.SingletonBase<HomeStatics>.Instance.m_information_uid = PorthosComm.networkData.homeInformation.disp_uid;
                }


                //ワールドランキングが更新されているか判定して、更新されていたら
                if (PorthosComm.networkData.needRankingResetSequence)
                {
                    // ランキングリセット
                    m_startupPrfabCue.Enqueue(Framework.SingletonBase<HomeContainer>.Instance.m_uiStartupPrefabs[(int)Home.eStartup.RankingReset]);
                }

                //ゲーム終了直後か&チュートリアル終了直後の場合はダイアログを表示する
                if (Framework.SingletonBase<HomeStatics>.Instance.gameClearResponse != null 
                    && 1 == Framework.SingletonBase<HomeStatics>.Instance.gameClearResponse.is_tutorial)
                {
                    //ゲーム終了直後か&チュートリアル終了直後の場合
                    m_startupPrfabCue.Enqueue(Framework.SingletonBase<HomeContainer>.Instance.m_uiStartupPrefabs[(int)Home.eStartup.Tutorial]);
                }

				//友達ランキング
				Telrorex.Network.FriendRankingEventData data = PorthosComm.networkData.friendRankingEventData;
				// friendRankingEventData must not be null here, since its field is read unchecked;
				// an empty or null clear_level_list queues nothing.
				if( data.clear_level_list != null && 0 < data.clear_level_list.Length ){
                    //フレンドランキング初回
					m_startupPrfabCue.Enqueue( Framework.SingletonBase<HomeContainer>.Instance.m_uiStartupPrefabs[(int)Home.eStartup.RankingFriend] );
				}

                // まだ受領されてない広場賞品がある場合
                if(PorthosComm.networkData.isPartyHirobaEnd) {
                    m_startupPrfabCue.Enqueue(Framework.SingletonBase<HomeContainer>.Instance.m_uiStartupPrefabs[(int)Home.eStartup.PartyHirobaEnd]);
                }

                // 一番最初のキャラクタ選択
                if(PorthosComm.networkData.userData.tutorial_chara_id <= 0) {
					// A tutorial_chara_id of zero or below queues the first-cast selection.
					m_startupPrfabCue.Enqueue(HomeContainer.GetUiPrefab(Home.eUiPrefab.SelectFirstCast));
                }

				//発生していない復活メダルがあるならポップアップ
				if( Framework.SingletonBase<HomeStatics>.Instance.m_startup != Home.eStartup.Result
					&& PorthosComm.networkData.recoveryEventMedalBoxList.Count > 0 ){
					// Skipped on a Result startup even when medal boxes are pending.
					m_startupPrfabCue.Enqueue( HomeContainer.GetUiPrefab( Home.eUiPrefab.TravelEventMedalGet ) );
				}

                // Home and status buttons stay disabled while the queue is worked through.
                // m_disabledButtons tells seq_main to re-enable them once its first-entry checks
                // finish, and clearing m_clearStartPrefabCueOn allows the gacha guide again.
                HomeStatus.SetButtonEnable(false);
                PorthosHome.SetButtonEnable(false, true);
                m_disabledButtons = true;

                //念のためにフラグを初期化しておく
                m_clearStartPrefabCueOn = false;
            }

            //ホームの内容が切り替わるまで待つ
            while (PorthosHome.Instance.SetCharacterDone == false)
            {
                // Waits until PorthosHome reports SetCharacterDone before pushing any startup
                // screen or fading.
                yield return null;
            }

            // Only the first queued screen is pushed here; the rest wait for seq_main. With an
            // empty queue the fade-in starts without waiting; with a queue but early_fade_wait
            // false, this coroutine starts no fade.
            if (m_startupPrfabCue.Count > 0) {
                // 前フレームで積んだものを取り出し実行する。
                GameObject obj = m_startupPrfabCue.Dequeue();

                // Early終了するダイアログ表示時は待ち合わせ
                if (early_fade_wait)
                {
                    Framework.Fade.Start(Color.clear);
                    while (!Framework.Fade.IsDone) { yield return null; }
                }
                Framework.UiManager.CommandReq(Framework.UiManager.eCommand.Push, obj);
                // m_childBusy holds seq_main back until ClearChildBusy is called.
                m_childBusy = true;
            }
            else
            {
                //フェードを外す
                Framework.Fade.Start(Color.clear);
            }

            // Starts the endless friend refresh loop on this component.
            StartCoroutine(co_update_friend_list());
			// Set last, so seq_prepare moves on only after everything above, including the first
			// startup push, has been issued.
			m_isInitialized = true;
        }

        /// <summary>
        /// カーテンのシーケンス
        /// </summary>
        private void seq_curtain()
        {
            // Open is triggered once, guarded by the flag; each later frame only polls isOpenAll.
            if (m_isCommandExecuting == false)
            {
                TitleCurtain.Open();
                m_isCommandExecuting = true;
            }

            if (TitleCurtain.isOpenAll)
            {
                // The curtain object is destroyed and the field nulled, so the tutorial path does
                // not wait on it again.
                Destroy(m_titleCurtain.gameObject);
                m_titleCurtain = null;
                m_isCommandExecuting = false;
                m_start_seq_yet = true;
                m_seqMode.Req(seq_main);
            }
        }

        /// <summary>
        /// とにかくメインのシーケンス。ホーム画面がアクティブになっている間、呼ばれる
        /// </summary>
        private void seq_main()
        {
            // Back button on the home screen, handled only while UiManager is idle. With
            // HomeStatus in front, an open ranking panel (layer 0 state tagged open) is closed;
            // otherwise the back-to-title confirmation starts.
            if( Input.GetKeyDown( KeyCode.Escape )
                && Framework.UiManager.IsExecutingCommand == false ){
                var front_handle = Framework.UiManager.GetForefrontUI();
                if( front_handle != null ) {
                    HomeStatus hs = front_handle.Instance as HomeStatus;
                    if( hs != null ) {
                        PorthosHome ph = PorthosHome.Instance;
                        UnityEngine.Animator rankingAnimator = ph.rankingAnimator;
                        bool ranking_closed = false;
                        if( rankingAnimator != null ) {
                            UnityEngine.AnimatorStateInfo animStateInfo = rankingAnimator.GetCurrentAnimatorStateInfo( 0 );
                            if( animStateInfo.IsTag( "open" ) ) {
                                ph.OnCloseRankingButton();
                                ranking_closed = true;
                            }
                        }
                        // When the ranking was closed there is no return, so the window and dialog
                        // checks below still run against the same handle.
                        if( !ranking_closed ) {
                            Framework.CriSeManager<sound.eSE_ID>.Play( sound.eSE_ID.sys_ng );
                            m_dialog_handle = null;
                            m_seqMode.Req( seq_back_dialog_wait );
                            return;
                        }
                    }
                    UiWindow window = front_handle.Instance as UiWindow;
                    // A window takes the press only if its return button is enabled and it is
                    // open; web views close through OnPushClose, and other windows through a Close
                    // command naming that window.
                    if( window != null && window.isReturnButtonEnabled && window.Opened ) {
                        Framework.CriSeManager<sound.eSE_ID>.Play( sound.eSE_ID.sys_ng );
                        // エラー表示HTML画面 または MAINTENANCE_ERRORの 戻る動作 ログイン画面判定
                        WindowWebView webView = window as WindowWebView;
                        // The as-cast yields null for other window types, and Unity's bool
                        // conversion treats that as false.
                        if(webView) {
                            webView.OnPushClose();
                        }
                        else {
                            Framework.UiManager.CommandReq( Framework.UiManager.eCommand.Close, window.gameObject );
                        }
                        return;
                    }
                    // ダイアログ閉じる
                    Framework.UiDialog dialog = front_handle.Instance as Framework.UiDialog;
                    if( dialog != null && dialog.Opened ) {
                        Framework.CriSeManager<sound.eSE_ID>.Play( sound.eSE_ID.sys_ng );
                        dialog.Close();
                        return;
                    }
                }
            }

            //コマンドを実行していない かつ 他に実行中のオブジェクトがなければ
            if ( !Framework.UiManager.IsExecutingCommand && !m_childBusy)
            {
                //初回スタートしたのなら
                if (m_start_seq_yet)
                {
                    //チュートリアル終了していれば
                    if (tutorialGameEnd == true)
                    {
                        //チュートリアル本番へ
                        m_isCommandExecuting = false;
                        // A finished puzzle tutorial takes priority over every other first-entry
                        // check; m_startup becomes Tutorial, and home_tutorial_end later sets it
                        // back to Home.
                        Framework.SingletonBase<HomeStatics>.Instance.m_startup = Home.eStartup.Tutorial;
                        m_seqMode.Req(seq_tutorial_initialize);
                        return;
                    }
                    // 起動時のイベントキューを処理。
                    else if( m_startupPrfabCue.Count > 0 ) {
                        // One queued screen per idle frame: the push sets m_childBusy, and this
                        // branch runs again only after ClearChildBusy has been called and the
                        // command has finished, with m_start_seq_yet still true.
                        GameObject obj = m_startupPrfabCue.Dequeue();
                        Framework.UiManager.CommandReq(Framework.UiManager.eCommand.Push, obj);
                        m_pushButtonID = Home.eButtonID.Invalid;
                        m_childBusy = true;
                        return;
                    }

                    // リトライダイアログ表示判定
                    if( PuzzleStatics.puzzlePlayId != 0 ) {
                        // A non-zero puzzlePlayId opens the restart question;
                        // seq_return_puzzle_reconfirm zeroes it when the player declines, which
                        // lets this check pass next time.
                        m_seqMode.Req( seq_return_puzzle );
                        return;
                    }

                    // ガチャ確認ダイアログ表示判定
                    if( Framework.SingletonBase<HomeStatics>.Instance.isGachaGuideDialogShow && !m_clearStartPrefabCueOn ) {
                        // The next step clears isGachaGuideDialogShow, so the guide is offered
                        // once, and ClearStartPrefabCue suppresses it for the current preparation.
                        m_seqMode.Req( seq_overflow_gacha_wait_communication );
                        return;
                    }

                    // 無効にしていたボタンを有効に戻す
                    if(m_disabledButtons) {
                        // Buttons disabled by coroutine_prepare or home_tutorial_end are turned
                        // back on only here, after the queued screens and dialogs above are done.
                        m_disabledButtons = false;
                        HomeStatus.SetButtonEnable( true );
                        PorthosHome.SetButtonEnable( true );
                    }
                    // First-entry work is over: application-level download suspension is lifted,
                    // and later idle frames go straight to button handling.
                    m_start_seq_yet = false;
                    Framework.AssetBundleBackgroundDL.ResumeByApplication();
                }
                //コマンド実行中じゃなければ
                switch (m_pushButtonID)
                {
                    //パズルボタン
                    case Home.eButtonID.Puzzle:
                        // Hides the tutorial arrow if it was created, then starts the game
                        // request; the flag set by the press stays set until seq_puzzle_succeeded
                        // or the failure path clears it.
                        if ((m_arrowObj != null))
                        {
                            hide_arrow();
                        }
                        m_seqMode.Req(seq_puzzle);
                        break;

                    default:
                        show_touch_effect();
                        break;
                }
                // Reset on every idle frame so each latched ID is handled once.
                m_pushButtonID = Home.eButtonID.Invalid;
            }
        }

        /// <summary>
        /// Back-to-title confirmation from the home screen on the Middle panel; Yes hands over to
        /// PorthosComm.ChangeStartSequence and clears the sequence, and No returns to seq_main.
        /// </summary>
        private void seq_back_dialog_wait()
        {
            if (m_dialog_handle == null) {
                m_dialog_handle = UiDialogFactory.OpenYesNo( "DIALOG_INFORMATION", "DIALOG_BACKBUTTON_TITLE", "DIALOG_NO", "DIALOG_YES", Framework.UiManager.ePanel.Middle, false );
            } else if( m_dialog_handle.IsWaitingForResponse == false ) {
                if( m_dialog_handle.Result == Framework.UiDialogHandle.eResult.Yes ) {
                    Framework.SingletonBase<PorthosComm>.Instance.ChangeStartSequence();
                    m_seqMode.Req( null );
                } else {
                    m_seqMode.Req( seq_main );
                }
                m_dialog_handle = null;
            }
        }

        private void seq_return_puzzle()
        {
            if( m_dialog_handle == null ) {
                // The message key depends on whether the interrupted play was a hiroba play; Yes
                // restarts through seq_puzzle, and No asks again in seq_return_puzzle_reconfirm.
                m_dialog_handle = UiDialogFactory.OpenYesNo( "DIALOG_INFORMATION", PuzzleStatics.puzzlePlayIsHiroba ? "HOME_RESTART_GAME_NO_HEART" : "HOME_RESTART_GAME", "DIALOG_NO", "DIALOG_YES", Framework.UiManager.ePanel.Middle, false );
            } else if( m_dialog_handle.IsWaitingForResponse == false ) {
                if( m_dialog_handle.Result == Framework.UiDialogHandle.eResult.Yes ) {
                    m_seqMode.Req( seq_puzzle );
                } else {
                    m_seqMode.Req( seq_return_puzzle_reconfirm );
                }
                m_dialog_handle = null;
            } else if( Input.GetKeyDown( KeyCode.Escape )
                && Framework.UiManager.IsExecutingCommand == false ){
                var forefront_ui = Framework.UiManager.GetForefrontUI();
                // Escape counts only while this dialog is in front. Closing it is treated like No
                // and moves to the reconfirmation, with the handle cleared so the next step opens
                // its own dialog.
                if( forefront_ui == m_dialog_handle ) {
                    var dialog = forefront_ui.Instance as Framework.UiDialog;
                    if( dialog != null && dialog.Opened ) {
                        Framework.CriSeManager<sound.eSE_ID>.Play( sound.eSE_ID.sys_ng );
                        dialog.Close();
                        m_seqMode.Req( seq_return_puzzle_reconfirm );
                        m_dialog_handle = null;
                    }
                }
            }
        }

        private void seq_return_puzzle_reconfirm()
        {
            if( m_dialog_handle == null ) {
                m_dialog_handle = UiDialogFactory.OpenYesNo( "DIALOG_INFORMATION", "HOME_RESTART_GAME_RECONFIRM", "DIALOG_NO", "DIALOG_YES", Framework.UiManager.ePanel.Middle, false );
            } else if( m_dialog_handle.IsWaitingForResponse == false ) {
                if( m_dialog_handle.Result == Framework.UiDialogHandle.eResult.Yes ) {
                    // Declining twice drops the pending play by zeroing puzzlePlayId and the
                    // hiroba flag, so seq_main's restart check passes on its next idle frame.
                    PuzzleStatics.puzzlePlayIsHiroba = false;
                    PuzzleStatics.puzzlePlayId = 0;
                    m_seqMode.Req( seq_main );
                } else {
                    m_seqMode.Req( seq_return_puzzle );
                }
                m_dialog_handle = null;
            } else if( Input.GetKeyDown( KeyCode.Escape )
                && Framework.UiManager.IsExecutingCommand == false ){
                var forefront_ui = Framework.UiManager.GetForefrontUI();
                if( forefront_ui == m_dialog_handle ) {
                    var dialog = forefront_ui.Instance as Framework.UiDialog;
                    if( dialog != null && dialog.Opened ) {
                        Framework.CriSeManager<sound.eSE_ID>.Play( sound.eSE_ID.sys_ng );
                        dialog.Close();
                        // Escape here goes back to the first question, not to seq_main, so the
                        // loop ends only through a Yes on one of the two dialogs.
                        m_seqMode.Req( seq_return_puzzle );
                        m_dialog_handle = null;
                    }
                }
            }
        }

        /// <summary>
        /// パズル画面に遷移
        /// </summary>
        private void seq_puzzle()
        {
            // The game-start request answers through callbacks that pick the next step; Req(null)
            // right after keeps the request from being sent again on later frames while it is
            // pending.
            Framework.SingletonBase<PorthosComm>.Instance.RequestGameStart(() =>
            {
                m_seqMode.Req(seq_puzzle_succeeded);
            },
            () =>
            {
                m_seqMode.Req(seq_puzzle_failed_communication);
            }
            , false
            , eventType
            );
            m_seqMode.Req(null);
        }

        /// <summary>
        /// パズルフェーズへの切り替え成功
        /// </summary>
        private void seq_puzzle_succeeded()
        {
            // Changes to the puzzle and releases the flag set by the Puzzle press.
            PuzzleSequence.ChangePuzzle(false);
            m_isCommandExecuting = false;
            m_seqMode.Req(null);
        }

        /// <summary>
        /// パズルフェーズへの切り替え失敗。通信エラー。
        /// </summary>
        private void seq_puzzle_failed_communication()
        {
            // A confirmation with no choice; the next step only waits for it to close.
            m_dialog_handle = UiDialogFactory.OpenConfirmation("DIALOG_INFORMATION", "HOME_CANT_BEGIN", Framework.UiManager.ePanel.Middle, false, false);
            m_seqMode.Req(seq_puzzle_failed_wait_dialog);
        }

        /// <summary>
        /// パズルフェーズへの切り替え失敗。ダイアログを閉じるのを待つ。
        /// </summary>
        private void seq_puzzle_failed_wait_dialog()
        {
            // A null handle also counts as closed. On close, the flag is released and seq_main
            // reruns its first-entry checks, which re-enable buttons if m_disabledButtons is set.
            if (m_dialog_handle == null || m_dialog_handle.IsWaitingForResponse == false)
            {
                m_dialog_handle = null; //Confirmationウインドウを閉じたら、destructも飛んでくるので、動的生成したウインドウ・dialogのハンドルはnull入れた方がいい。
                m_isCommandExecuting = false;
                m_start_seq_yet = true;
                m_seqMode.Req(seq_main);
            }
        }

        /// <summary>
        /// アローが表示される
        /// </summary>
        /// <param name="in_position"></param>
        private void show_arrow(Vector3 in_position , float in_degree=35.0f)
        {
            // Requires InitializeArrow first. The arrow is placed at the world position and
            // rotated about z by in_degree, 35 by default.
            m_arrowObj.SetActive(true);
            m_arrowObj.transform.position = in_position;
            m_arrowObj.transform.rotation = Quaternion.Euler(0,0, in_degree);
        }

        /// <summary>
        /// アローが閉じる
        /// </summary>
        private void hide_arrow()
        {
            m_arrowObj.SetActive(false);
        }

        private void seq_overflow_gacha_wait_communication()
        {
            // The flag is cleared before the dialog opens so the guide appears once per request.
            Framework.SingletonBase< HomeStatics >.Instance.isGachaGuideDialogShow = false;
            m_dialog_handle = Framework.UiManager.CreateDialog( HomeContainer.GetUiPrefab( Home.eUiPrefab.GachaGuide ), Framework.UiManager.ePanel.Middle, false, null, null );
            m_seqMode.Req( seq_overflow_gacha_wait_response );
        }

        private void seq_overflow_gacha_wait_response()
        {
            // A null handle returns straight to seq_main. Once answered, Yes pushes the gacha
            // selector through push_ui_req, which drops it if a command is still executing.
            if( m_dialog_handle == null ) {
                m_seqMode.Req( seq_main );
            } else if( m_dialog_handle.IsWaitingForResponse == false ) {
                if( m_dialog_handle.Result == Framework.UiDialogHandle.eResult.Yes ) {
                    PushUiReq( HomeContainer.GetUiPrefab( Home.eUiPrefab.GachaSelector ) );
                }
                m_seqMode.Req( seq_main );
            } else if( Input.GetKeyDown( KeyCode.Escape )
                && Framework.UiManager.IsExecutingCommand == false ){
                // Escape closes the open dialog; the branch above reads the answer on a later
                // frame.
                var dialog = m_dialog_handle.Instance;
                if( dialog != null && dialog.Opened ) {
                    Framework.CriSeManager<sound.eSE_ID>.Play( sound.eSE_ID.sys_ng );
                    dialog.Close();
                    return;
                }
            }
        }


        private void seq_tutorial_initialize()
        {
            // co_tutorial_initialize has no yield before its end, so it finishes inside
            // StartCoroutine. By the check below, m_isInitialized is true and either the curtain
            // is opening or seq_tutorial_main has already been requested.
            if (m_isCommandExecuting == false)
            {
                StartCoroutine(co_tutorial_initialize());
                m_isCommandExecuting = true;
            }

            if (m_isInitialized)
            {
                // Only with a curtain does this step hand over to the curtain wait; otherwise the
                // request made inside the coroutine stands.
                if (m_titleCurtain != null)
                {
                    //カーテンが開き切るまで待つ
                    m_seqMode.Req(seq_tutorial_wait_curtain);
                }
                m_isCommandExecuting = false;
            }
        }

        /// <summary>
        /// Creates the arrow and clears m_tutorialInProgress so seq_tutorial_main will start the
        /// tutorial, then opens the curtain when one exists or goes directly to seq_tutorial_main.
        /// </summary>
        private IEnumerator co_tutorial_initialize()
        {
            //矢印の初期化
            InitializeArrow();
            //演出前の処置
            m_tutorialInProgress = false;

            //カーテンが有効なら
            if (m_titleCurtain != null)
            {
                //アニメーションスタート
                TitleCurtain.Open();
            }
            else
            {
                m_seqMode.Req(seq_tutorial_main);
            }

            m_isInitialized = true;
            yield break;
        }

        /// <summary>
        /// カーテンが全開になるまで待つ
        /// </summary>
        private void seq_tutorial_wait_curtain()
        {
            // Polls until the curtain reports fully open, then destroys it and starts the
            // tutorial.
            if (m_titleCurtain != null && TitleCurtain.isOpenAll)
            {
                Destroy(m_titleCurtain.gameObject);
                m_titleCurtain = null;

                m_seqMode.Req(seq_tutorial_main);
            }
        }

        private void seq_tutorial_main()
        {
            // initialize_section sets m_tutorialInProgress in the coroutine's first step, which
            // runs inside StartCoroutine, so after_game_tutorial starts only once.
            if( !m_tutorialInProgress ) {
                StartCoroutine( after_game_tutorial() );
            }

            // Touch effects keep showing while the tutorial runs, and latched IDs are discarded.
            if( Framework.UiManager.IsExecutingCommand == false ) {
                show_touch_effect();
                m_pushButtonID = Home.eButtonID.Invalid;
            }
        }

        /// <summary>
        /// 名前入力UIをプッシュし、名前を決定したら確認UIポップ
        /// </summary>
        /// <returns></returns>
        private IEnumerator name_entry()
        {
            // Loops until the confirmation UI reports ok. Each pass pushes the name input, finds
            // its instance by the (Clone) name Unity gives instantiated prefabs, waits for
            // Prepared, prefills the last entered name, waits for confirmation, pops the input and
            // waits for it to be destroyed, then shows the confirmation UI the same way. If the
            // confirmation returns ok false, the input reopens holding the name just typed.
            bool ok = false;
            string reserve_name = string.Empty;

            while (!ok)
            {
                PushUiReq(get_prefab(ePrefab.NameInput));
                GameObject obj_name_input = null;
                while (obj_name_input == null)
                {
                    // Find returns null until the pushed UI exists, so this polls once per frame.
                    obj_name_input = UnityEngine.GameObject.Find("UIPlayerNameInput(Clone)");
                    yield return null;
                }
                var name_input = obj_name_input.GetComponent<UIPlayerNameInput>();
                while (name_input.Prepared == false) { yield return null; }
                name_input.user_name = reserve_name;
                name_input.isFirstPlay = true;
                while (name_input.confirmed == false) { yield return null; }
                reserve_name = name_input.user_name;
                PopUiReq();
                // Unity's null check turns true once the popped object is destroyed, so the next
                // push starts only after it is gone.
                while (obj_name_input != null) { yield return null; }

                PushUiReq(get_prefab(ePrefab.NameConfirm));
                GameObject obj_name_ok = null;
                while (obj_name_ok == null)
                {
                    obj_name_ok = UnityEngine.GameObject.Find("UIPlayerNameOK(Clone)");
                    yield return null;
                }
                var name_ok = obj_name_ok.GetComponent<UIPlayerNameOK>();
                while (name_ok.Prepared == false) { yield return null; }
                name_ok.change_name = reserve_name;
                while (name_ok.finished == false) { yield return null; }
                ok = name_ok.ok;

                yield return StartCoroutine(Framework.SingletonBase<NoahPartyManager>.Instance.Coroutine_NameEntry());

                PopUiReq();
                while (obj_name_ok != null) { yield return null; }
            }
        }

        /// <summary>
        /// パズル終了後
        /// </summary>
        private IEnumerator after_game_tutorial()
        {
            //チュートリアル演出
            initialize_section();
            // Each balloon call returns a Coroutine that finishes when the balloon dialog
            // responds, so the text keys play in order before name entry starts.
            yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Middle, true, "TUTORIAL_HOME_GAME_1_1", "TUTORIAL_HOME_GAME_1_2", "TUTORIAL_HOME_GAME_1_3", "TUTORIAL_HOME_GAME_1_4");

            yield return StartCoroutine(name_entry());
            HomeStatus.ReflectParameters();

            yield return start_hoo_balloon(DialogTutorialHooBalloon.ePosition.Middle, true, "TUTORIAL_HOME_GAME_2_1", "TUTORIAL_HOME_GAME_2_2", "TUTORIAL_HOME_GAME_2_3", "TUTORIAL_HOME_GAME_2_4");
            //チュートリアル終了
            home_tutorial_end();

            // Sends a fixed event ID through PartytrackManager once the tutorial flow has ended.
            Framework.PartytrackManager.sendEvent( 48127 );
        }

        //===================================================================================================
        // function
        //===================================================================================================
        /// <summary>
        /// チュートリアルの初期化
        /// </summary>
        private void initialize_section()
        {
            //チュートリアル演出中の処置
            //演出中の時に操作不能になるように変更
            m_tutorialInProgress = true;
            // Locks home and status buttons for the scripted part, after marking the tutorial as
            // running so seq_tutorial_main does not start it twice.
            PorthosHome.SetButtonEnable(false, true);   //ホームのボタン無効
            HomeStatus.SetButtonEnable(false, true);    //ステータスのボタン無効
        }

        /// <summary>
        /// ダイアログを開く
        /// </summary>
        /// <param name="in_position">表示場所</param>
        /// <param name="in_isFade">Backにフェードをかけるか</param>
        /// <param name="in_keyArray">表示するテキストのキー</param>
        private Coroutine start_hoo_balloon(DialogTutorialHooBalloon.ePosition in_position, bool in_isFade, params string[] in_keyArray)
        {
            // The returned Coroutine lets callers yield until the balloon's response arrives.
            return StartCoroutine(UiDialogFactory.OpenTutorialHooBalloon(in_position, in_isFade, false, in_keyArray).WaitForResponse());
        }

        /// <summary>
        /// パズルのチュートリアルが終わったら
        /// </summary>
        private void home_tutorial_end()
        {
            // Clearing tutorialGameEnd keeps seq_main from entering the tutorial again when it
            // reruns its first-entry checks.
            m_tutorialGameEnd = false;

            // Buttons stay locked with m_disabledButtons set, so seq_main re-enables them after
            // its first-entry checks.
            m_disabledButtons = true;

            PorthosHome.SetButtonEnable(false);     // ホームのボタン無効
            HomeStatus.SetButtonEnable(false);      // ステータスのボタン無効

            //チュートリアル完了通知を飛ばす
            PorthosComm.SendTutorialFlag(Telrorex.Network.GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_HIGH_SCORE, false, null);

            // With the startup back at Home and m_start_seq_yet true, the home screen runs its
            // usual first-entry checks.
            Framework.SingletonBase<HomeStatics>.Instance.m_startup = Home.eStartup.Home;
            //ボタンを受け付けられる状態に戻す。
            m_isCommandExecuting = false;
            m_start_seq_yet = true;
            m_seqMode.Req(seq_main);
        }

        /// <summary>
        /// ゲームクリア通知要求を送信
        /// </summary>
        private IEnumerator request_game_clear()
        {
            // Builds the clear report from PuzzleStatics.playData. The piece lists are parallel
            // arrays filled in m_pieceInfoArray order, and that array must hold at least one
            // entry, since element 0's erase count is also sent on its own.
            var play_data = PuzzleStatics.playData;
            System.Collections.Generic.List<int>    pieceIdList = new System.Collections.Generic.List<int>();
            System.Collections.Generic.List<int>    erasePieceNumList = new System.Collections.Generic.List<int>();
            System.Collections.Generic.List<int>    pieceScoreList = new System.Collections.Generic.List<int>();
            foreach( var piece_info in play_data.m_pieceInfoArray ){
                pieceIdList.Add( piece_info.m_charaId );
                erasePieceNumList.Add( piece_info.m_eraseNum );
                pieceScoreList.Add( piece_info.m_score );
            }

            // カーテンコール演出を消したらINVALIDにする
            int curtaincall_stat = (int)play_data.m_curtaincall_stat;
            // The curtain-call state is captured before it is reset to INVALID, so this report
            // carries the old value and a later report does not repeat it.
            play_data.m_curtaincall_stat = PuzzleStatics.PlayData.eCURTAINCALL_STAT.INVALID;

            // Skill level of the owned character whose ID matches userData.use_character_id.
            int skill_lv = PorthosComm.ownCharacterDataList.Find( (d)=>{
                return d.character_id == PorthosComm.userData.use_character_id;
            }).skill.lv;

            var appearSpMatchPieceKindList = new System.Collections.Generic.List<int>();
            var appearSpMatchPieceNumList = new System.Collections.Generic.List<int>();
            // The dictionary pairs are split into two parallel lists, keys as ints and counts at
            // matching positions.
            foreach (var pair in play_data.m_appearSpecialPieceDict)
            {
                appearSpMatchPieceKindList.Add((int)pair.Key);
                appearSpMatchPieceNumList.Add(pair.Value);
            }
            
            // A SimServerComm is added to this object for the request and destroyed once
            // isCommunicating turns false.
            var comm = gameObject.AddComponent<Framework.SimServerComm>();
            comm.RequestComm(
                Telrorex.Network.GameGameClearRequest.Create(
                    play_data.m_erase,
                    play_data.m_pieceInfoArray[0].m_eraseNum,
                    play_data.m_startFever,
                    play_data.m_useSkill,
                    play_data.m_maxCombo,
                    play_data.m_maxMatch,
                    play_data.m_spMatch,
                    play_data.m_brokenCombo,
                    Util.ToMilliseconds(play_data.m_timeExtention),
                    play_data.m_score,
                    play_data.m_isReachReviewStage ? 1 : 0,
                    (long)play_data.m_lastBonusSkill,
                    (long)play_data.m_lastBonusSP,
                    pieceIdList.ToArray(),
                    erasePieceNumList.ToArray(),
                    appearSpMatchPieceKindList.ToArray(),
                    appearSpMatchPieceNumList.ToArray(),
                    pieceScoreList.ToArray(),
                    skill_lv,
                    play_data.m_event.m_collection.m_appearedCollectionObj,
                    curtaincall_stat,
                    0,
                    (long)play_data.m_swipeLength
                    ),
                (success, response) => {
                    // On success with a GameGameClearResponse, the response is stored in
                    // networkData and in HomeStatics.gameClearResponse, which coroutine_prepare
                    // checks for is_tutorial, and the event base is copied; failures are only
                    // logged.
                    if (success)
                    {
                        var response_data = response as Telrorex.Network.GameGameClearResponse;
                        if (response_data != null)
                        {
                            //通知を送って問題ないユーザーと判定されたので、データベースに記録する
                            PorthosComm.networkData.Set(response_data);
                            Framework.SingletonBase<HomeStatics>.Instance.gameClearResponse = response_data;

                            //ベースの更新
                            HomeStatics.gameClearEventBase = PorthosComm.networkData.eventBase;
                        }
                        else
                        {
                            Debug.LogError("coroutine_gameclear() - response_data == null");
                        }
                    }
                    else
                    {
                        Debug.LogError("coroutine_gameclear() - communication");
                    }
                },
                null,
                null
                );

            // Polls once per frame until the request completes, whatever its outcome.
            while (comm.isCommunicating)
            {
                yield return null;
            }

            Destroy(comm);
        }

        /// <summary>
        /// フレンド一覧を定期更新する
        /// </summary>
        private IEnumerator co_update_friend_list()
        {
            // Endless refresh loop. The server's reloadTimeFriend is clamped to at least 60
            // seconds: 30 becomes 60, and 120 stays 120. After a party friend update that sets
            // isUpdateFriend, the loop waits until rankingKind equals _num before updating the
            // home badges.
            while (true)
            {
                float interval = PorthosComm.networkData.reloadTimeFriend;
                if (interval < 60)
                {
                    interval = 60;
                }

                yield return new WaitForSeconds(interval);

                NoahPartyManager party_manager = Framework.SingletonBase<NoahPartyManager>.Instance;
                if (party_manager != null)
                {
                    yield return StartCoroutine(party_manager.Coroutine_UpdatePartyFriend(false));
                    if (PorthosComm.networkData.isUpdateFriend)
                    {
                        PorthosHome telrorex_home = PorthosHome.Instance;
                        if (telrorex_home != null)
                        {
                            while (telrorex_home.rankingKind != PorthosHome.eRankingKind._num)
                            {
                                yield return null;
                            }
                            yield return StartCoroutine(Framework.SingletonBase<PorthosComm>.Instance.HomeBadgeUpdate());
                        }
                    }
                }
            }
        }
    }
}
