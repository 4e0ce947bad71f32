/*
 * Acts as the single component through which the game talks to its simulation server. At awake it
 * builds the web-access objects and hooks up callbacks for error dialogs, the busy indicator and
 * root detection; its static wrappers then start coroutines on the one instance. Most requests add
 * a temporary SimServerComm, call RequestComm with a callback that merges the typed response into
 * the shared NetworkData, poll isCommunicating each frame, and destroy the component. Startup
 * needs a fixed order: the URL request sets the base and asset URLs, then login, master data and
 * the top page, and only after login the first asset download. Network errors are queued and shown
 * one dialog at a time, and a fatal error or a give-up sends everything back to the title.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Framework;
using Telrorex.Network;

namespace Telrorex {

    /// <summary>
    /// コミュニケーションクラス（Porthos）
    /// </summary>
    public partial class PorthosComm : SingletonBase<PorthosComm>
    {
        //=====================================================================
        //定義
        //=====================================================================
        private bool JBDetected
        {
            // The flag is stored in CppPorthos.Security, not in this object, so a value set by
            // on_root_detected is the one that Coroutine_1stCommunication later passes into
            // LoginManager.BeginLogin.
            get { return CppPorthos.Security.JBDetected; }
            set { CppPorthos.Security.JBDetected = value; }
        }

        // プラットフォーム(1:iOS, 2:Android)
        public int platform
        {
            // Only RuntimePlatform.Android maps to ANDROID; every other runtime platform,
            // including the editor, reports IOS to the server.
            get { return (Application.platform == RuntimePlatform.Android) ? (int)global::Telrorex.Network.CommonGetUrlRequest.ePlatform.ANDROID : (int)global::Telrorex.Network.CommonGetUrlRequest.ePlatform.IOS; }
        }

        // const
        public static readonly string KEY_CHECK = "config/check";
        /// <summary>
        /// Used as a PlayerPrefs key; get_option_value treats its absence as a first launch and
        /// pulls settings from the server instead of pushing local ones.
        /// </summary>
        public static readonly string KEY_NOTIFICATION = "config/notification";

        //=====================================================================
        //メンバ変数
        //=====================================================================
        private bool m_isFirstCommAndDownloadFinished = false;	// 初回コミュニケーション＆ダウンロード完了フラグ
        /// <summary>
        /// Armed to 0.1 seconds when the last busy request ends and counted down in Update; reset
        /// to 0 when a new request starts, so back-to-back requests do not make the indicator fade
        /// out and back in.
        /// </summary>
        private float m_uiCommDestroyTimer = 0.0f;			// 通信中アイコン消去時間
        /// <summary>
        /// Number of show_communicating(true) calls not yet matched by a false call; the indicator
        /// fades in only when this rises from 0.
        /// </summary>
        private int m_uiCommRefCntr = 0;

        /// <summary>
        /// Shared store that every response callback merges into through NetworkData.Set overloads;
        /// all static data accessors below read from this one instance.
        /// </summary>
        private NetworkData m_network_data = new NetworkData();
        /// <summary>
        /// Set false at the start of request_rename and true only when a GameUserRenameResponse
        /// arrives, so callers read it after BeginRename finishes.
        /// </summary>
        private bool m_renameOK = false;

        /// <summary>
        /// Item ids sent with every RequestGameStart; the list is not cleared here after a start.
        /// </summary>
        private List<int> m_buyItemIdList = new List<int>();

        // ネットワークエラーダイアログキュー
        private Queue<NetworkExceptionDialog.NetworkExceptionInfo> m_networkExceptionQueue = new Queue<NetworkExceptionDialog.NetworkExceptionInfo>();

        // ネットワークエラーコルーチン
        private Coroutine m_coroutineOpenNetworkExceptionDialog = null;

        // トップページ取得完了フラグ
        private bool m_isGotURL = false;

        // Webビュー用ハンドルリスト
        private List<UiWindowHandle> m_webViewHandleList = new List<UiWindowHandle>();

        // [デポリバ対応]通信障害/停止アラートのリトライ強制復帰フラグ
        private bool m_isFatalError = false;     // 通信障害発生での終了
        /// <summary>
        /// Both this flag and m_isFatalError are read and cleared once the error-dialog queue
        /// drains, which then triggers change_start_sequence.
        /// </summary>
        private bool m_isGiveUp = false;     // リトライ放棄

        // ゲーム用コミュニケーションクラス
        private SimServerComm m_commEventHowtoPlayWatched = null;

        //=====================================================================
        //メンバ関数
        //=====================================================================
        /// <summary>
        /// 初回コミュニケーション&ダウンロード完了フラグ
        /// </summary>
        public static bool isFirstCommAndDownloadFinished
        {
            // Becomes true in first_comm_and_download after assets, banners and attached data have
            // loaded, and change_start_sequence sets it back to false.
            get { return Instance.m_isFirstCommAndDownloadFinished; }
        }

        /// ********************************************************* ユーザー関連

        /// <summary>
        /// ゲームのベースユーザーデータ
        /// </summary>
        public static NetworkData networkData
        {
            // Static access goes through Instance, so every accessor here needs the singleton to
            // exist.
            get { return Instance.m_network_data; }
        }

        /// <summary>
        /// ゲームのベースユーザーデータ
        /// </summary>
        public static UserData userData
        {
            get { return Instance.m_network_data.userData; }
        }

        /// <summary>
        /// ゲームのスタミナデータ
        /// </summary>
        public static StaminaData staminaData
        {
            get { return Instance.m_network_data.staminaData; }
        }

        /// <summary>
        /// プレイヤーの所持しているキャストデータリスト
        /// </summary>
        public static List<CharacterData> ownCharacterDataList
        {
            get { return Instance.m_network_data.ownCharacterDataList; }
        }

        /// <summary>
        /// 現在のユーザーの所持しているスキル強化チケット数
        /// </summary>
        public static int skillUpTicket
        {
            get { return Instance.m_network_data.skillUpTicket; }
        }

        /// <summary>
        /// 現在のユーザーの使用キャラクター
        /// </summary>
        public static int currentCharaId
        {
            // The id comes from the latest userData merged into NetworkData, so it changes after
            // RequestTopPage, Coroutine_RequestChangeChara or a game start.
            get { return userData.use_character_id; }
        }

        /// <summary>
        /// 現在のユーザーの使用フェアリーテイルID
        /// </summary>
        public static int currentFairytaleId
        {
            // Assumes the current character id is present in the master character list;
            // GetCharacterBase returns null otherwise and this dereference would then fail.
            get { return currentCharacterBase.fairytale_id; }
        }

        /// <summary>
        /// 現在のユーザーの使用スキルID
        /// </summary>
        public static int currentSkillId
        {
            get { return currentCharacterBase.skill_id; }
        }

        /// <summary>
        /// ユーザーの所持しているキャラクターベースデータリスト
        /// </summary>
        public static CharacterBase[] allCharacterBaseList
        {
            get
            {
                // The master response is fetched from MasterDataManagerLilith by key on every
                // read, so these properties need LoadMasterData to have run first.
                var response = MasterDataManagerLilith.GetWebResponse<DataCharacterBaseResponse>("character");
                return response.character_base_list;
            }
        }
        /// <summary>
        /// Resolved on each access by a linear search of the master character list for
        /// currentCharaId.
        /// </summary>
        public static Telrorex.Network.CharacterBase currentCharacterBase { get { return GetCharacterBase(currentCharaId); } }

        private static Telrorex.Network.DataPuzzleItemBaseResponse dataPuzzleItemBaseResponse
        {
            get
            {
                // Unlike the other master properties this returns the whole response, and
                // GetPuzzleItemBase takes the list from it.
                var response = MasterDataManagerLilith.GetWebResponse<Telrorex.Network.DataPuzzleItemBaseResponse>("puzzle_item");
                return response;
            }
        }

        private static FairytaleBase[] allFairytaleBaseList
        {
            get
            {
                var response = MasterDataManagerLilith.GetWebResponse<DataFairytaleBaseResponse>("fairytale");
                return response.fairytale_base_list;
            }
        }
        public static UserRankBase[] UserRankBaseList
        {
            get
            {
                var response = MasterDataManagerLilith.GetWebResponse<DataUserRankBaseResponse>("user_rank");
                return response.user_rank_base_list;
            }
        }
        public static CharacterExpBase[] CharacterExpBaseList
        {
            get
            {
                var response = MasterDataManagerLilith.GetWebResponse<DataCharacterExpBaseResponse>("character_exp");
                return response.character_exp_base_list;
            }
        }


        /// <summary>
        /// リネーム処理が成功したかどうか
        /// </summary>
        public bool renameOK { get { return m_renameOK; } }

        /// <summary>
        /// 課金アイテムIDリスト
        /// </summary>
        public List<int> buyItemIdList
        {
            get { return m_buyItemIdList; }
            set { m_buyItemIdList = value; }
        }


        /// <summary>
        /// トップページが取れているか
        /// </summary>
        public static bool isGotURL
        {
            // Set true inside the URL response callback; routine_request_get_url returns at once
            // when it is already true.
            get { return Instance.m_isGotURL; }
        }

        //*****************************************************************
        // SingletonBase
        //*****************************************************************
        /// <summary>
        /// [SingletonBase]オーバーライド用関数:起動時
        /// </summary>
        protected override void OnSingletonAwake()
        {
            // サーバー通信用の仕組み作成
            web_access_init();

            // ネットワークエラーダイアログ用の仕組み作成
            NetworkExceptionDialog.OpenDialogDelegate = open_network_exception_dialog;

            // エラーダイアログコールバック登録
            ServerWebAccessManager.Instance(SERVER_TYPE.SIM).FatalErrorOpenDelegate += on_fatal_error_open;
            // Fatal errors, their close and a give-up are hooked only on the SIM access manager;
            // other server types built in web_access_init get none of these handlers.
            ServerWebAccessManager.Instance(SERVER_TYPE.SIM).FatalErrorCloseDelegate += on_fatal_error_close;
            ServerWebAccessManager.Instance(SERVER_TYPE.SIM).GiveUpRetryDelegate += on_give_up_retry;
            // アセットバンドルエラーダイアログコールバック登録
            AssetBundleManager.ErrorDialogOpenDelegate += on_fatal_error_open;
            // Asset bundle error dialogs share the fatal-error handlers, so they also pause the
            // game and end with a return to the title.
            AssetBundleManager.ErrorDialogCloseDelegate += on_fatal_error_close;

            // 通信インジケーター
            SystemFunction.indicatorDelegate = show_communicating;

            // 脱獄・ルート端末を見つけた時の処理をセット
            CppPluginFramework.RootDetectedCallback += on_root_detected;
            
        }

        void Start()
        {
        }


        /// <summary>
        /// [SingletonBase]オーバーライド用関数:更新
        /// </summary>
        void Update()
        {
            // 通信中アイコン削除タイマー
            if (m_uiCommDestroyTimer > 0.0f)
            {
                // Unscaled time keeps the fade-out countdown independent of Time.timeScale.
                m_uiCommDestroyTimer -= Time.unscaledDeltaTime;
                if (m_uiCommDestroyTimer <= 0.0f)
                {
                    // The fade-out runs once, when the timer crosses zero, and only if the
                    // indicator is still playing.
                    if (LoadingIndicator.IsPlaying)
                    {
                        LoadingIndicator.FadeOut();
                    }
                }
            }
        }

        /// <summary>
        /// [SingletonBase]オーバーライド用関数:破棄
        /// </summary>
        protected override void OnSingletonDestroy()
        {
        }


        /// <summary>
        /// 通信インジケータの表示を行う
        /// </summary>
        /// <param name="in_onoff"></param>
        public static void ShowCommunicating(bool in_onoff)
        {
            // Same handler that OnSingletonAwake assigns to SystemFunction.indicatorDelegate, so
            // callers here and the framework share one reference counter.
            Instance.show_communicating(in_onoff);
        }

        /// <summary>
        /// 16-005 引き継ぎ用ボタン表示制御
        /// </summary>
        /// <returns></returns>
        public static Coroutine RequesTakeoverStatus()
        {
            return Instance.request_takeover_button_status();
        }
        /// <summary>
        /// 16-004 サーバー起動状態取得
        /// </summary>
        /// <returns></returns>
        public static Coroutine RequestCloseStatus()
        {
            return Instance.request_close_status();
        }
        /// <summary>
        /// 16-001 トップページURL取得
        /// </summary>
        /// <param name="in_isShowIndicator"></param>
        /// <returns></returns>
        public static Coroutine RequestGetURL(bool in_isShowIndicator)
        {
            return Instance.request_get_url(in_isShowIndicator);
        }

        /// <summary>
        /// 初回ダウンロード
        /// </summary>
        /// <param name="in_isHome">ホームで取得開始するか</param>
        /// <param name="in_additionalDownloadRequest">追加ダウンロードの定義</param>
        /// <returns></returns>
        public static Coroutine FirstCommAndDownload(bool in_isHome, Action in_additionalDownloadRequest = null)
        {
            // Started on Instance so the coroutine belongs to the singleton and is stopped by
            // StopAllCoroutines in change_start_sequence.
            return Instance.StartCoroutine(Instance.first_comm_and_download(in_isHome , in_additionalDownloadRequest));
        }


        /// <summary>
        /// ファーストコミュニケーション
        /// </summary>
        /// <param name="in_isHome"></param>
        public System.Collections.IEnumerator Coroutine_1stCommunication(bool in_isHome , bool in_isShowIndicator)
        {
            //URL取得
            yield return RequestGetURL(in_isShowIndicator);

            bool is_login_prepared = true;
            // ログイン開始
            if (is_login_prepared)
            {
                // When already logged in, only the URL step and the option sync run; master data
                // and top page are not reloaded.
                if (false == LoginManager.isLoggedIn)
                {
                    // Passes the root-detection flag into login; the account comes from
                    // LoginManager.accountID.
                    yield return StartCoroutine(LoginManager.Instance.BeginLogin(LoginManager.accountID, in_isShowIndicator, JBDetected));
                    // Master data, user data and the second login run only after a successful
                    // login; on failure the coroutine falls through to the option sync, and
                    // first_comm_and_download calls it again.
                    if (LoginManager.isLoggedIn)
                    {

                        // マスターデータ取得
                        yield return MasterDataManagerLilith.LoadMasterData(in_isShowIndicator);

                        // ゲーム用ユーザー情報取得
                        yield return StartCoroutine(RequestTopPage(in_isHome, in_isShowIndicator));

                        // The second login runs only when it is not already logged in and its
                        // manager instance exists.
                        if (false == NoahPartyManager.isLoggedIn)
                        {
                            if (NoahPartyManager.Instance != null)
                            {
                                // noah系GameLogin
                                yield return (StartCoroutine(NoahPartyManager.Instance.Coroutine_GameLogin(in_isShowIndicator)));
                            }
                        }
                    }
                }
            }

            // ユーザー設定を取得（押し出し含む）
            yield return (StartCoroutine(get_option_value()));
        }


        /// <summary>
        /// 18-001 ゲーム用ユーザー情報取得
        /// </summary>
        /// <param name="in_isHome"></param>
        /// <param name="in_isShowIndicator"></param>
        /// <returns></returns>
        public System.Collections.IEnumerator RequestTopPage(bool in_isHome, bool in_isShowIndicator)
        {
            // Each call adds its own SimServerComm, so overlapping requests each poll and destroy
            // their own component.
            var comm = gameObject.AddComponent<SimServerComm>();
            comm.showIndicator = in_isShowIndicator;
            // The flag is sent as a number: in_isHome true sends 0, false sends 1.
            comm.RequestComm(
                GameHomeRequest.Create((in_isHome == true) ? 0 : 1),
                (success , response) =>
                {
                    if (success)
                    {
                        var res = response as GameHomeResponse;
                        if (res != null)
                        {
                            // Data is merged only when the request succeeded and the response is a
                            // GameHomeResponse; any other outcome leaves NetworkData unchanged.
                            m_network_data.Set(res);
                        }
                        else
                        {
                        }
                    }
                    else
                    {
                    }
                })
            ;

            // RequestComm returns before the server answers; yielding one frame at a time until
            // isCommunicating drops keeps callers waiting on this coroutine.
            while (comm.isCommunicating)
            {
                yield return null;
            }
           // The component is removed after communication ends whether or not the request
           // succeeded.
           GameObject.Destroy(comm);
        }


        /// <summary>
        /// 18-005 ユーザー情報変更 ※use_character_idのみでもOK
        /// </summary>
        /// <param name="chara_id"></param>
        /// <returns></returns>
        public System.Collections.IEnumerator Coroutine_RequestChangeChara(int chara_id)
        {
            // showIndicator is not set here, so this request uses SimServerComm's own default for
            // the busy indicator.
            var comm = gameObject.AddComponent<SimServerComm>();
            comm.RequestComm(
                GameSetUseCharacterRequest.Create(chara_id),
                (success, response) =>
                {
                    if (success)
                    {
                        var res = response as GameSetUseCharacterResponse;
                        if (res != null)
                        {
                            m_network_data.Set(res);
                        }
                        else
                        {
                        }
                    }
                    else
                    {
                    }
                })
            ;

            while (comm.isCommunicating)
            {
                yield return null;
            }
           GameObject.Destroy(comm);
        }

        /// <summary>
        /// ゲーム開始
        /// </summary>
        /// <param name="in_isTutorial"></param>
        public void RequestGameStart(Action in_succeeed_delegate , Action in_failed_delegate , bool in_isTutorial , GameDef.eEVENT_TYPE in_eventType)
        {
            // Unlike the coroutine requests this returns at once; the outcome is reported only
            // through the two delegates, and the comm is destroyed inside the callback.
            var comm = gameObject.AddComponent<SimServerComm>();
            var battle_item_array  = new int[0];
            // ヒロバの時はヒロバPlayID
            long hiroba_play_id = HomeStatics.Instance.hirobaID;
            int  event_play_id = 0;
            int  area_id = 0;
            int  stage_id = 0;
            // イベントのプレイID設定
            if( (hiroba_play_id <= 0)&&(in_eventType != GameDef.eEVENT_TYPE.NONE) )
            {
                // PRE_RELEASE sends the event id only while the event is not complete; other event
                // types always send it, and TRAVEL also adds area and stage from the travel stage
                // data.
                if( in_eventType == GameDef.eEVENT_TYPE.PRE_RELEASE)    // 開催前プレビュー
                {
                    if( Event.isComplete == false )
                    {
                        event_play_id = Event.eventId;
                    }
                }
                else
                {
                    // Example: with no hiroba id and eventType TRAVEL, the request carries
                    // Event.eventId plus area_id and stage_id; with NONE, all three stay 0.
                    event_play_id = Event.eventId;
                    if( in_eventType == GameDef.eEVENT_TYPE.TRAVEL )
                    {
                        TravelEventStageData stage_data = HomeStatics.EventData.Travel.stageData;
                        area_id = stage_data.area_id;
                        stage_id = stage_data.stage_id;
                    }
                }
            }
            // 追３の場合はプレイヤー引き継がないといけないらしい
            int post_id_c3 = PuzzleStatics.puzzlePlayId;
            // The carried-over play id is read and then cleared before the request, so it is sent
            // with this one start only.
            if( post_id_c3 != 0 )
            {
                PuzzleStatics.puzzlePlayIsHiroba = false;
                PuzzleStatics.puzzlePlayId = 0;
            }
            // Sent as an int, with TUTORIAL when in_isTutorial is set and NONE otherwise; the
            // tutorial flag is also sent separately as 1 or 0.
            var gamesettings = (in_isTutorial ? GameDef.eGAME_SETTING.TUTORIAL : GameDef.eGAME_SETTING.NONE);
            comm.RequestComm(
                GameGameStartRequest.Create(buyItemIdList.ToArray(), battle_item_array, in_isTutorial ? 1 : 0, hiroba_play_id , event_play_id , area_id , stage_id , (int)gamesettings , post_id_c3),
                (success, response) =>
                {
                    Telrorex.Network.GameGameStartResponse res = null;
                    if (success)
                    {
                        res = response as GameGameStartResponse;

                        if (res == null)
                        {
                        }
                    }
                    else
                    {
                    }


                    // res stays null both on a failed request and on a response of the wrong type,
                    // and both cases go to in_failed_delegate.
                    if (res != null)
                    {
                        // アイテム機
                        if( post_id_c3 > 0 )
                        {
                            // When a play id was carried over, the server's item ids are converted
                            // to ePUZZLE_ITEM values and handed to RuleManager as the items in
                            // use.
                            var use_item_list = new List<GameDef.ePUZZLE_ITEM>();
                            Array.ForEach(res.use_item_id_array, (item_id) => { use_item_list.Add((GameDef.ePUZZLE_ITEM)item_id); });
                            RuleManager.Instance.m_useItemArray = use_item_list.ToArray();
                        }
                        // Records whether this start came from the hiroba, judged by the id
                        // captured before the request.
                        PuzzleStatics.puzzlePlayIsHiroba = (hiroba_play_id > 0 );
                        m_network_data.Set(res);
                        // The success delegate runs after NetworkData is updated and before the
                        // hiroba parameters are reset to 0.
                        in_succeeed_delegate();
                        HomeStatics.Instance.SetHirobaParameter(0, 0);
                    }
                    else
                    {
                        in_failed_delegate();
                    }
                    // The component is destroyed in the callback on success and on failure alike.
                    GameObject.Destroy(comm);
                })
            ;
        }


        /// <summary>
        /// チュートリアル開始フラグ送信
        /// </summary>
        /// <param name="in_tutorialFlag"></param>
        public static void SendTutorialStartFlag(GameDef.eTUTORIAL_FLAG_TYPE in_tutorialFlag , bool in_isShowIndicator)
        {
            // Fire-and-forget; there is no completion callback and the comm removes itself when
            // the response arrives.
            Instance.send_tutorial_start_flag(in_tutorialFlag , in_isShowIndicator);
        }

        /// <summary>
        /// チュートリアルフラグ送信
        /// </summary>
        /// <param name="in_flag"></param>
        public static void SendTutorialFlag(GameDef.eTUTORIAL_FLAG_TYPE in_flag , bool in_isShowIndicator , Action in_commFinishDelegate = null)
        {
            // The tutorial bit is set locally before the request is sent, so callers see it at
            // once even if the request later fails.
            Instance.send_tutorial_flag(in_flag , in_isShowIndicator , in_commFinishDelegate);
        }


        /// <summary>
        /// キャラクター情報取得
        /// </summary>
        /// <param name="in_charaId"></param>
        /// <returns></returns>
        public static Telrorex.Network.CharacterBase GetCharacterBase(int in_charaId)
        {
            // Returns null when the id is not in the master character list.
            return Instance.get_character_base(in_charaId);
        }

        /// <summary>
        /// キャラクター名取得
        /// </summary>
        /// <param name="in_charaId"></param>
        /// <returns></returns>
        public static string GetCharacterName(int in_charaId)
        {
            CharacterBase characterBase = GetCharacterBase(in_charaId);
            // Assumes the id exists; a missing character gives null from GetCharacterBase and the
            // name access then fails.
            return characterBase.name;
        }


        /// <summary>
        /// フェアリーテイルBase取得
        /// </summary>
        /// <param name="in_fairytaleId"></param>
        /// <returns></returns>
        public static FairytaleBase GetFairytaleBase(int in_fairytaleId)
        {
            // The master list property is evaluated again on the next line, so the fairytale
            // response is fetched twice per lookup.
            int index = Array.FindIndex<FairytaleBase>(allFairytaleBaseList, (d) => { return d.id == in_fairytaleId; });
            return (index >= 0) ? allFairytaleBaseList[index] : null;
        }
        /// <summary>
        /// フェアリーテイル名取得
        /// </summary>
        /// <param name="in_fairytale_id"></param>
        /// <returns></returns>
        public static string GetFairytaleName(int in_fairytale_id)
        {
            FairytaleBase fairytale = GetFairytaleBase(in_fairytale_id);
            // GetFairytaleBase returns null for an unknown id, so this expects a valid fairytale
            // id.
            return fairytale.name;
        }

        /// <summary>
        /// フェアリーテイル名取得
        /// </summary>
        /// <param name="in_chara_id"></param>
        /// <returns></returns>
        public static string GetFairytaleNameByCharaID(int in_chara_id)
        {
            CharacterBase characterBase = GetCharacterBase(in_chara_id);
            // Chains two lookups, character to fairytale_id to fairytale name, and both ids must
            // exist in master data.
            return GetFairytaleName( characterBase.fairytale_id );
        }


        /// <summary>
        /// キャラクター経験値取得用Base取得
        /// </summary>
        /// <param name="character_id"></param>
        /// <returns></returns>
        public static CharacterExpBase GetCharacterExpBase(int character_id)
        {
            // The array is copied into a List only to use Find, which returns null when no entry
            // has this character_id.
            var list = new List<CharacterExpBase>(CharacterExpBaseList);

            return list.Find(exp_base => exp_base.character_id == character_id);
        }

        /// <summary>
        /// パズルアイテム情報取得
        /// </summary>
        /// <param name="in_puzzleItemId"></param>
        /// <returns></returns>
        public static Telrorex.Network.PuzzleItemBase GetPuzzleItemBase(int in_puzzleItemId)
        {
            // Items are matched on puzzle_item_id, not on a general id field as the other lookups
            // are.
            Telrorex.Network.PuzzleItemBase[] puzzle_item_base_list = dataPuzzleItemBaseResponse.puzzle_item_base_list;
            int index = Array.FindIndex<Telrorex.Network.PuzzleItemBase>(puzzle_item_base_list, (p) => { return p.puzzle_item_id == in_puzzleItemId; });
            // Returns null when no item has the id.
            return (index >= 0) ? puzzle_item_base_list[index] : null;
        }

        /// <summary>
        /// リネーム用クラス
        /// </summary>
        /// <returns></returns>
        public System.Collections.IEnumerator BeginRename(string in_name)
        {
            // Read renameOK after this coroutine completes to learn whether the rename was
            // accepted.
            yield return (StartCoroutine(request_rename(in_name)));
        }

        /// <summary>
        /// ホーム画面バッジ更新
        /// </summary>
        /// <returns></returns>
        public System.Collections.IEnumerator HomeBadgeUpdate()
        {
            yield return (StartCoroutine(home_badge_update()));
        }

        /// <summary>
        /// 起動シーケンス変更
        /// </summary>
        public void ChangeStartSequence()
        {
            // Public entry to the full reset that also runs after fatal errors.
            change_start_sequence();
        }


        /// <summary>
        /// 10-053 設定変更
        /// </summary>
        /// <returns></returns>
        public System.Collections.IEnumerator SetOptionValue()
        {
            // Pushes the local settings to the server with the busy indicator shown.
            yield return (StartCoroutine(set_option_value(true)));
        }


        /// <summary>
        /// サーバー通信用の仕組み作成
        /// </summary>
        private void web_access_init()
        {
            // SF作成
            var go_facade = new GameObject("webaccess_facade");

            // SF コンポーネント作成
            go_facade.AddComponent<ServerWebRequestFacade>();

            // 親を作成
            go_facade.transform.parent = transform.parent;

            // One access-control and manager pair is built per SERVER_TYPE value below NUM, each
            // on its own GameObject parented under the facade.
            for (int i = 0; i < (int)SERVER_TYPE.NUM; ++i)
            {
                SERVER_TYPE sType = (SERVER_TYPE)i;

                // SA作成
                var go = new GameObject("webaccess_manager_" + sType.ToString());

                // コンフィグパラメータ
                var paramMgr = new ServerWebAccessManager.ConfigParam();
                var paramAcc = new ServerWebAccessControl.ConfigParam();

                // サーバー要件適用
                switch (sType)
                {
                    // Only SIM gets verbose logging, parameter encryption and the custom user
                    // agent; every other type keeps default ConfigParam values.
                    case SERVER_TYPE.SIM:
                        {
                            // マネージャの仕事を定義する
                            paramMgr.verbose = true;

                            // アクセス制御を定義する
                            paramAcc.encryptParam = true;
                            paramAcc.stUserAgent = "DORBETOR Web Client for CCV 2014";
                        }
                        break;

                    default:
                        break;
                }
                // アクセス制御作成
                var acc = go.AddComponent<ServerWebAccessControl>().Init(sType, paramAcc);

                // マネージャ コンポーネント作成
                go.AddComponent<ServerWebAccessManager>().Init(sType, acc, paramMgr);
                // 親を作成
                go.transform.parent = go_facade.transform;
            }
        }

        /// <summary>
        /// 通信障害/停止アラートオープン
        /// </summary>
        private void on_fatal_error_open()
        {
            // The guard makes repeated open events pause only once; the flag is cleared when the
            // error-dialog queue empties.
            if (!m_isFatalError)
            {
                // 通信障害発生フラグを立てる
                m_isFatalError = true;

                // 通信障害発生時のPause処理
                on_fatal_error_open_common();
            }
        }

        /// <summary>
        /// 通信障害/停止アラートオープン時の処理
        /// </summary>
        private void on_fatal_error_open_common()
        {
            // Pausing comes first, then puzzle coroutines are stopped so sequence and tutorial
            // routines do not keep running behind the error dialog.
            Util.Pause();

            // Puzzle内のSePlayを停止させる
            if( SingletonBase<PuzzleSequence>.Exists )
            {
                // SingletonBase Exists is checked first so no instance is created just to stop it.
                SingletonBase<PuzzleSequence>.Instance.StopAllCoroutines();
            }
            if( SingletonBase<PuzzleTutorialManager>.Exists )
            {
                SingletonBase<PuzzleTutorialManager>.Instance.StopAllCoroutines();
            }
        }


        /// <summary>
        /// 通信障害/停止アラートクローズ
        /// </summary>
        private void on_fatal_error_close()
        {
        }

        /// <summary>
        /// [デポリバ対応]リトライ放棄する
        /// </summary>
        private void on_give_up_retry()
        {
            // Only records the choice; the return to the title happens once the error-dialog
            // routine has shown every queued dialog.
            m_isGiveUp = true;
        }

        /// <summary>
        /// 起証シーケンス状態をキックバック
        /// </summary>
        private void change_start_sequence()
        {
            // 全てのコルーチンを停止
            StopAllCoroutines();

            // シーンマネージャー停止
            SceneManager.Abort();

            // ログイン情報をリセット
            LoginManager.ResetLogin();

            // 全キャッシュ情報を削除
            CommonContainer.OnFatalError();

            // 課金処理を再初期化
            TALVORA.Common.Singleton<InAppPurchaseControl>.Instance.StartInitialize();

            // 初期ダウンロードフラグ リセット
            m_isFirstCommAndDownloadFinished = false;

            // アラートとかを全て閉じて、初期化もして、タイトル表示する
            HomeManager.ChangeTitle();
        }

        /// <summary>
        /// 脱獄・ルート端末を見つけた時
        /// </summary>
        private void on_root_detected()
        {
            // Stored in the native security state, where the next BeginLogin call reads it.
            JBDetected = true;
        }

        /// <summary>
        /// ネットワークエラーダイアログを表示
        /// </summary>
        /// <param name="in_info"></param>
        private void open_network_exception_dialog( NetworkExceptionDialog.NetworkExceptionInfo in_info )
        {
            // キューに登録
            m_networkExceptionQueue.Enqueue(in_info);

            // コルーチンが起動していないなら起動
            if (m_coroutineOpenNetworkExceptionDialog == null)
            {
                // Only one draining coroutine runs at a time; errors raised while it runs are only
                // queued and picked up by its loop.
                m_coroutineOpenNetworkExceptionDialog = StartCoroutine(routine_open_network_exception_dialog());
            }
        }

        /// <summary>
        /// ネットワークエラーダイアログを開くコルーチン
        /// </summary>
        /// <returns></returns>
        private System.Collections.IEnumerator routine_open_network_exception_dialog()
        {
            // Count is rechecked after each dialog closes, so errors queued while a dialog is open
            // are shown in arrival order.
            while (m_networkExceptionQueue.Count > 0)
            {
                // 存在しているWebビューを閉じる
                m_webViewHandleList.ForEach((UiWindowHandle handle) => { handle.Close(); });
                // Any web views registered through WebViewHandle are closed before each error
                // dialog opens, so none stays over it.
                m_webViewHandleList.Clear();

                // 情報を取得
                var network_exception_info = m_networkExceptionQueue.Dequeue();

                // コルーチンを呼び出す
                yield return (StartCoroutine(routine_open_network_exception_dialog_sub(network_exception_info)));
            }

            // [デポリバ対応]リトライ復帰 or リトライ放棄
            if (m_isFatalError || m_isGiveUp)
            {
                // Flags are cleared before the reset so the next fatal error or give-up can be
                // recorded again.
                m_isFatalError = false;
                m_isGiveUp = false;
                change_start_sequence();
            }

            // コルーチンフラグ解除
            m_coroutineOpenNetworkExceptionDialog = null;
        }

        /// <summary>
        /// ネットワークエラーダイアログを開くコルーチン（サブ）
        /// </summary>
        /// <param name="in_info"></param>
        /// <returns></returns>
        private System.Collections.IEnumerator routine_open_network_exception_dialog_sub(NetworkExceptionDialog.NetworkExceptionInfo in_info)
        {
            // 指定情報に従った表示を行う
            UiDialogHandle handle = null;
            // Without a noDelegate only a confirmation button is offered; custom texts are
            // prefixed with "[D]", while empty texts fall back to bare names such as
            // DIALOG_RETURN, DIALOG_GOTO_TITLE or DIALOG_RETRY.
            if (in_info.noDelegate == null)
            {
                // [確定]ボタンのみのエラー
                handle = UiDialogFactory.OpenNetworkErrorConfirmation("[D]" + in_info.message, (string.IsNullOrEmpty(in_info.yesText) == true) ? "DIALOG_RETURN" : "[D]" + in_info.yesText);
            }
            else
            {
                // [はい、いいえ]ボタン式のエラー
                handle = UiDialogFactory.OpenNetworkErrorYesNo("[D]" + in_info.message,
                                                               (string.IsNullOrEmpty(in_info.noText) == true) ? "DIALOG_GOTO_TITLE" : "[D]" + in_info.noText,
                                                               (string.IsNullOrEmpty(in_info.yesText) == true) ? "DIALOG_RETRY" : "[D]" + in_info.yesText
                                                               );
            }
            // Waits for the dialog to close before reading its result.
            yield return (StartCoroutine(handle.WaitForClose()));
            // The confirmation result counts as yes, so yesDelegate also runs for single-button
            // errors.
            if (handle.Result == UiDialogHandle.eResult.Yes || handle.Result == UiDialogHandle.eResult.Confirmation)
            {
                // yesDelegate を実行
                if (in_info.yesDelegate != null)
                {
                    in_info.yesDelegate();
                }
            }
            else if (handle.Result == UiDialogHandle.eResult.No)
            {
                if (in_info.noDelegate != null)
                {
                    // noDelegate を実行
                    in_info.noDelegate();
                }
            }

            // closeDelegate を実行
            if (in_info.closeDelegate != null)
            {
                // closeDelegate runs after the yes or no handler, whatever the result.
                in_info.closeDelegate();
            }
        }


        /// <summary>
        /// 通信中マスク表示
        /// </summary>
        /// <param name="in_onoff"></param>
        private void show_communicating(bool in_onoff)
        {
            // Example: two starts raise the counter to 2 and fade in once; two ends bring it to 0
            // and arm the 0.1 second timer, and a start within that time sets the timer back to 0
            // so no fade-out happens.
            if (in_onoff)
            {
                if (m_uiCommRefCntr == 0)
                {
                    if (!LoadingIndicator.IsPlaying)
                    {
                        LoadingIndicator.FadeIn();
                    }
                    // Cancels a pending fade-out when a new request begins before the timer runs
                    // out.
                    m_uiCommDestroyTimer = 0.0f;
                }
                m_uiCommRefCntr++;
            }
            else
            {
                m_uiCommRefCntr--;
                if (m_uiCommRefCntr <= 0)
                {
                    // The fade-out is delayed rather than done here, giving a following request
                    // time to start.
                    m_uiCommDestroyTimer = 0.1f;
                }
            }
        }

        /// <summary>
        /// キャラクターBase取得
        /// </summary>
        /// <param name="in_charaId"></param>
        /// <returns></returns>
        private Telrorex.Network.CharacterBase get_character_base(int in_charaId)
        {
            CharacterBase[] allCharacterBases = allCharacterBaseList;
            // Linear search on id over the master character list, which is fetched from master
            // data for each lookup.
            int index = Array.FindIndex<CharacterBase>(allCharacterBases, (c) => { return c.id == in_charaId; });
            return (index >= 0) ? allCharacterBases[index] : null;
        }

        /// <summary>
        /// 引き継ぎ用ボタン表示制御
        /// </summary>
        /// <returns></returns>
        private Coroutine request_takeover_button_status()
        {
            return StartCoroutine(routine_request_takeover_button_status());
        }
        private System.Collections.IEnumerator routine_request_takeover_button_status()
        {
            var comm = gameObject.AddComponent<SimServerComm>();
            // Sends the platform number and build version; the response is merged without a type
            // check.
            comm.RequestComm(
                CommonCheckEnableTransferRequest.Create(platform, BuildTime.BUILD_VERSION),
                (success, response) =>
                {
                    if (success)
                    {
                        var res = response as CommonCheckEnableTransferResponse;
                        networkData.Set(res);
                    }
                })
            ;

            while (comm.isCommunicating)
            {
                yield return null;
            }
            GameObject.Destroy(comm);
        }

        /// <summary>
        /// サーバー起動状態取得
        /// </summary>
        /// <returns></returns>
        private Coroutine request_close_status()
        {
            return StartCoroutine(routine_request_close_status());
        }

        private System.Collections.IEnumerator routine_request_close_status()
        {
            var comm = gameObject.AddComponent<SimServerComm>();
            // The status response is merged into NetworkData, where callers read the server state
            // after this coroutine ends.
            comm.RequestComm(
                CommonCheckStatusRequest.Create(),
                (success, response) =>
                {
                    if (success)
                    {
                        var res = response as CommonCheckStatusResponse;
                        networkData.Set(res);
                    }
                })
            ;

            while (comm.isCommunicating)
            {
                yield return null;
            }
            GameObject.Destroy(comm);
        }

        /// <summary>
        /// トップページのURLを取得
        /// </summary>
        /// <returns></returns>
        private Coroutine request_get_url(bool in_isShowIndicator)
        {
            return StartCoroutine(routine_request_get_url(in_isShowIndicator));
        }

        private System.Collections.IEnumerator routine_request_get_url(bool in_isShowIndicator)
        {
            // Skips the request once the URLs are known, so repeated calls from the startup path
            // cost nothing.
            if (m_isGotURL)
            {
                yield break;
            }

            var comm = gameObject.AddComponent<SimServerComm>();
            comm.showIndicator = in_isShowIndicator;
            // Sends the platform and build version; on success the response supplies the server
            // base URL, the asset bundle URL and the asset bundle directory number.
            comm.RequestComm(
                CommonGetUrlRequest.Create(platform, BuildTime.BUILD_VERSION),
                (success, response) =>
                {
                    if (success)
                    {
                        var res = response as CommonGetUrlResponse;
                        if (res != null)
                        {
                            // AssetBundleゴール格納用ディレクトリ番号を取得 ※この行がダウンロードよりも前になければならない
                            ABD.serverDataDirectory = res.url_list.asset_bundle_ver;
                            // Later requests and downloads build on these two URLs, which is why
                            // this request runs before login and the first download.
                            NetworkContext.baseURL = res.url_list.base_url;
                            NetworkContext.assetURL = res.url_list.asset_bundle_url;
                            networkData.Set(res);
                            // Set only after the URLs are stored, so a failed request leaves it
                            // false and the next call tries again.
                            m_isGotURL = true;
                        }
                        else
                        {
                        }
                    }
                    else
                    {
                    }
                })
            ;

            while (comm.isCommunicating)
            {
                yield return null;
            }
            GameObject.Destroy(comm);
        }

        /// <summary>
        /// データを初期ダウンロードするコルーチン
        /// </summary>
        /// <param name="in_additionalDownloadRequest"></param>
        /// <returns></returns>
        private System.Collections.IEnumerator first_comm_and_download(bool in_isHome, Action in_additionalDownloadRequest)
        {
            // インジケーターが表示されていたら終わるまで待つ
            while (LoadingIndicator.IsPlaying)
            {
                // Waits for any busy indicator to finish so it does not overlap the loading dialog
                // opened next.
                yield return null;
            }

            // 「読み込み中」ダイアログを開く
            UiDialogHandle handle = UiDialogFactory.OpenTutorialHooBalloon(DialogTutorialHooBalloon.ePosition.Middle, true, true, false, "DIALOG_LOAD_ASSETBUNDLE");

            // ログイン中を開く
            UiManager.CommandOption login_status_option = new UiManager.CommandOption(){ panel = global::Framework.UiManager.ePanel.Front};
	        // The login status panel is pushed on the front panel and popped with the same options
	        // after login.
	        UiHandle login_status_handle = UiManager.CommandReq( UiManager.eCommand.Push , CommonContainer.GetPrefab( CommonContainer.ePrefab.LoginStatus ) , login_status_option );

            // トップ情報通信
            yield return (request_get_url(false));

            // ログアウトしているならログインする
            LoginManager.ResetLogin();
            // ResetLogin forces a fresh login, and the loop keeps re-running the first
            // communication until LoginManager reports success.
            while (LoginManager.isLoggedIn == false)
            {
                // The indicator is turned off here because the loading dialog and login panel
                // already show progress.
                yield return (StartCoroutine(Telrorex.PorthosComm.Instance.Coroutine_1stCommunication(in_isHome, false)));
            }

            // ログイン中を閉じる
	        if( login_status_handle.Instance )
	        {
		        // The panel is popped only if its instance still exists.
		        UiManager.CommandReq( UiManager.eCommand.Pop , login_status_handle.Instance.gameObject , login_status_option );
	        }

            // 表示がパッと切り替わり過ぎて不安になるケースがあるので、終わった感を出すためにここで一拍あける
            yield return new WaitForSeconds(1.0f);

            // アセットバンドルをダウンロード
            yield return (StartCoroutine(DownloadUtil.FirstDownload(AssetBundleData.eMODE.DOWNLOAD , true, CommonContainer.GetPrefab(CommonContainer.ePrefab.ProgressBar), new Action(() =>
            {
                // Runs inside the first download: the chara_def category is queued first, then any
                // caller-supplied extra downloads.
                AssetBundleManager.LoadStorageOrDownloadCategory("chara_def");

                // アプリ固有のダウンロード前依存オブジェクトがあるかもしれないのでコールバック
                if (in_additionalDownloadRequest != null)
                {
                    in_additionalDownloadRequest();
                }
            }))));

            // 共通で使用されるアトラスファイル読み込み
            CommonContainer.AtlasFileLoadReq();
            // ストレージにあるリソースの実体化を実施
            yield return StartCoroutine( AssetBundleManager.LoadStorageOrDownloadExec(null , null , false ) );
            // cdnからダウンロードバナー取得
            yield return CommonContainer.Banner.LoadTexture( m_network_data.bannerDataList , true ) ;

            // ダウンロード終わったー
            m_isFirstCommAndDownloadFinished = true;

            // サウンド関係の定義
            global::Framework.SoundManagerBase.FirstLoad();
            // Sound settings load only after the asset download, so the SE loader has its bundles
            // available.
            SoundLoaderActivator.Activate(global::Framework.sound.eKind.SE);
            // アトラスファイルの初期化
            CommonContainer.AtlasFileInitiallize();
            // ルールファイルの初期化
            RuleDefinition.Instance.Initialize();
            // 言語管理クラス初期化
            LocalizationManager.LoadLocalizationCSVInAssetBundle( null );

            // ダイアログを閉じて、このダイアログが全部閉じたらこのコルーチン終わりそうにする！
            handle.Close();

            // The coroutine ends only once the loading dialog has fully closed, after the
            // completion flag and all initialisation are done.
            yield return StartCoroutine(handle.WaitForClose());
        }



        /// <summary>
        /// チュートリアル開始フラグ送信
        /// </summary>
        /// <param name="in_tutorialFlag"></param>
        private void send_tutorial_start_flag(GameDef.eTUTORIAL_FLAG_TYPE in_tutorialFlag, bool in_isShowIndicator)
        {
            // No polling; the component destroys itself in the callback whatever the result.
            var comm = gameObject.AddComponent<SimServerComm>();
            comm.showIndicator = in_isShowIndicator;
            comm.RequestComm(
                GameTutorialGameStartRequest.Create((int)in_tutorialFlag),
                (success, response) =>
                {
                    Destroy(comm);
                })
            ;
        }

        /// <summary>
        /// チュートリアルフラグ送信
        /// </summary>
        /// <param name="in_flag"></param>
        private void send_tutorial_flag(GameDef.eTUTORIAL_FLAG_TYPE in_flag, bool in_isShowIndicator, Action in_commFinishDelegate)
        {
            // Sets bit number in_flag in the 64-bit tutorial mask; the & 63 keeps the shift within
            // 0..63, so a flag value of 5 sets bit 5 (value 32).
            networkData.userData.tutorial_flag |= 1L << ((int)in_flag & 63);

            GameTutorialResponse tut_response = null;

            var comm = gameObject.AddComponent<SimServerComm>();
            comm.showIndicator = in_isShowIndicator;
            // The first request argument is always -1 here; only the flag number varies.
            comm.RequestComm(
                GameTutorialRequest.Create(-1, (int)in_flag),
                (success, response) =>
                {
                    if (success)
                    {
                        tut_response = response as GameTutorialResponse;
                    }

                    if (tut_response != null)
                    {
                        // Merged only when the request succeeded and the response type matches.
                        networkData.Set(tut_response);
                    }
                    else
                    {
                    }

                    // The comm is destroyed and in_commFinishDelegate is called on both success
                    // and failure.
                    Destroy(comm);
                    if (in_commFinishDelegate != null)
                    {
                        in_commFinishDelegate();
                    }
                })
            ;
        }



        /// <summary>
        /// リネーム
        /// </summary>
        /// <param name="in_name"></param>
        /// <returns></returns>
        private System.Collections.IEnumerator request_rename(string in_name)
        {
            var comm = gameObject.AddComponent<SimServerComm>();

            // Reset before sending so the flag reflects only this rename attempt.
            m_renameOK = false;

            comm.RequestComm(
                GameUserRenameRequest.Create( in_name ),
                (success, response) =>
                {
                    GameUserRenameResponse res = null;
                    if (success)
                    {
                        res = response as GameUserRenameResponse;
                    }

                    if (res != null)
                    {
                        networkData.Set(res);
                        // True only when the server returned a GameUserRenameResponse, after its
                        // data was merged.
                        m_renameOK = true;
                    }
                })
            ;

            while (comm.isCommunicating)
            {
                yield return null;
            }
            GameObject.Destroy(comm);
        }

        /// <summary>
        /// ホーム画面バッジ更新
        /// </summary>
        /// <returns></returns>
        private System.Collections.IEnumerator home_badge_update()
        {
            var comm = gameObject.AddComponent<SimServerComm>();
            m_renameOK = false;
            comm.RequestComm(
                GameHomeBadgeRequest.Create(),
                (success, response) =>
                {
                    GameHomeBadgeResponse res = null;
                    if (success)
                    {
                        res = response as GameHomeBadgeResponse;
                    }

                    if (res != null)
                    {
                        // Badge data is merged only when the request succeeded and the type
                        // matches.
                        networkData.Set(res);
                    }
                })
            ;

            while (comm.isCommunicating)
            {
                yield return null;
            }
            GameObject.Destroy(comm);
        }

        /// <summary>
        /// 設定値取得
        /// </summary>
        /// <returns></returns>
        private System.Collections.IEnumerator get_option_value()
        {
            // アプリ初回起動時（設定値初回取得なのでリアルタイム性は必要ない）
            // 16.1.8 マージの影響でアプリ起動直後にユーザ設定画面を開いた時に、PlayerPrefs の値は古いまま
            // 表示されていたので対応
            var is_first_exec = !PlayerPrefs.HasKey(KEY_NOTIFICATION);
            // First launch pulls the server settings into local storage; later launches push local
            // settings to the server instead.
            if (is_first_exec)
            {
                // サーバー設定読込
                var opt_array = new List<OptionVal>();
                var comm = gameObject.AddComponent<SimServerComm>();
                // No busy indicator is shown for this pull.
                comm.showIndicator = false;      // 16.1.8 パッチ対応
                comm.RequestComm(
                GameOptionGetRequest.Create(SaveContext.loginAccount),
                (success, response) =>
                {
                    GameOptionGetResponse res = null;
                    if (success)
                    {
                        res = response as GameOptionGetResponse;
                    }

                    // On failure opt_array stays empty, so every option below is skipped and local
                    // values are kept.
                    if (res != null)
                    {
                        // 成功
                        opt_array.AddRange(res.param_array);
                    }
                    else
                    {
                    }
                })
                ;

                while (comm.isCommunicating)
                {
                    yield return null;
                }    
                GameObject.Destroy(comm);

                // ローカル設定上書き
                foreach (GameDef.eGAME_OPTION type in Enum.GetValues(typeof(GameDef.eGAME_OPTION)))
                {
                    // NONE is skipped; every other enum value is looked up in the server list.
                    switch (type)
                    {
                        case GameDef.eGAME_OPTION.NONE:
                            continue;
                        
                        default:
                        {
                            int type_num = (int)type;
                            OptionVal param = opt_array.Find(d => d.type == type_num);
                            // Options the server did not send keep their local values.
                            if (param == null) continue;

                            switch (type_num)
                            {
                                // Cases match raw type numbers; case 1 and 2 pick BGM when the
                                // enum value is BGM and SE otherwise.
                                case 1:
                                case 2:
                                    {
                                        global::Framework.sound.eKind kind = (type == GameDef.eGAME_OPTION.BGM) ? global::Framework.sound.eKind.BGM : global::Framework.sound.eKind.SE;
                                        // Server volume uses a 0..10 scale, so 7 becomes 0.7,
                                        // which is applied and saved.
                                        float value = param.val * 0.1f;
                                        SoundManagerBase.SetKindVolume(kind, value);
                                        SoundManagerBase.SaveKindVolume(kind, value);
                                        break;
                                    }

                                case 3:
                                    // The server value is cast straight to the skill button
                                    // position enum.
                                    RuleManager.skillButtonPosition = (RuleManager.eSkillButtonPosition)param.val;
                                    break;
                                case 4:
                                    // Writing this key marks settings as pulled; if the server
                                    // never sends this option the key stays absent and the next
                                    // launch pulls again.
                                    PlayerPrefs.SetInt(KEY_NOTIFICATION, param.val);
                                    break;
                            }
                            break;
                        }
                    }
                }
            }
            else
            {
                // ローカル設定を押し登録
                yield return (StartCoroutine(set_option_value(false)));
            }
        }

        /// <summary>
        /// 設定値設定
        /// </summary>
        /// <returns></returns>
        private System.Collections.IEnumerator set_option_value(bool in_show_indicator)
        {
            var comm = gameObject.AddComponent<SimServerComm>();

            // サーバーコミュニケーションで拾ってくる情報　※更新時にここを更新しないとダメ
            string set_val = string.Empty;
            // Builds one entry per enum value except NONE, in enum order.
            foreach (GameDef.eGAME_OPTION type in Enum.GetValues(typeof(GameDef.eGAME_OPTION)))
            {
                switch (type)
                {
                    case GameDef.eGAME_OPTION.NONE:
                        continue;
                    default:
                        {
                            int type_num = (int)type;
                            // Enum values without a case below are sent as 0.
                            int local_value = 0;
                            switch ((GameDef.eGAME_OPTION)type_num)
                            {
                                // Volume 0.7 becomes 7 here, the inverse of the 0.1 factor in
                                // get_option_value.
                                case GameDef.eGAME_OPTION.BGM: local_value = Mathf.RoundToInt(SoundManagerBase.GetKindVolume(global::Framework.sound.eKind.BGM) * 10.0f); break;
                                case GameDef.eGAME_OPTION.SE:  local_value = Mathf.RoundToInt(SoundManagerBase.GetKindVolume(global::Framework.sound.eKind.SE) * 10.0f); break;
                                case GameDef.eGAME_OPTION.SWING_BUTTON_ON_OFF: local_value = (int)RuleManager.skillButtonPosition; break;
                                // Defaults to 1 when the notification key has never been stored.
                                case GameDef.eGAME_OPTION.LOCAL_NOTIFICATION: local_value = PlayerPrefs.GetInt(KEY_NOTIFICATION, 1); break;  // 初期値は1
                            }
                            // Each entry is "type,value:" with a trailing colon, so type number 1
                            // with value 7 adds "1,7:".
                            set_val += string.Format("{0},{1}:", type_num, local_value);
                        }
                        break;
                }
            }

            comm.showIndicator = in_show_indicator;
            comm.RequestComm(
                GameOptionSetRequest.Create(SaveContext.loginAccount, set_val),
                (success, response) =>
                {
                    GameOptionSetResponse res = null;
                    if (success)
                    {
                        res = response as GameOptionSetResponse;
                    }

                    // The response content is not used; NetworkData is not updated by this
                    // request.
                    if (res != null)
                    {
                        // 成功
                    }
                })
            ;

            while (comm.isCommunicating)
            {
                yield return null;
            }    
            GameObject.Destroy(comm);
        }

        /// <summary>
        /// HowToPlayを見ているか？
        /// </summary>
        /// <returns></returns>
        private bool event_is_how_to_play_watched()
        {
            // Without an active event, or with event_id 0 or less, the guide counts as watched.
            var event_data = m_network_data.eventBase;
            if( (event_data != null)&&(event_data.event_id > 0) )
            {
                // Any view flag above 0 counts as watched.
                return (event_data.view_flg > 0);
            }
            return true;
        }

        /// <summary>
        /// HowToPlayを見たというフラグを送信
        /// </summary>
        private void event_send_how_to_play_watched()
        {
            var event_data = m_network_data.eventBase;
            if ((event_data != null) && (event_data.event_id > 0))
            {
                // Sends only when the flag is still 0, and sets it to 1 locally first, so repeated
                // calls send once.
                if( event_data.view_flg == 0 )
                {
                    // 見た
                    event_data.view_flg = 1;

                    // One comm is created on first use and kept for later sends instead of being
                    // destroyed.
                    if( m_commEventHowtoPlayWatched == null )
                    {
                        m_commEventHowtoPlayWatched = gameObject.AddComponent<SimServerComm>();
                        m_commEventHowtoPlayWatched.showIndicator = false;
                    }
                    m_commEventHowtoPlayWatched.RequestComm(
                        GameSetEventViewRequest.Create(event_data.event_id),
                        (success, response) =>
                        {
                        });
                }
            }
        }

        /// <summary>
        /// サーバへ、メダル箱画面を抜けたことを伝える
        /// </summary>
        private void send_exit_medal_box(int in_playId)
        {
            // Fire-and-forget; the response is ignored.
            var comm = gameObject.AddComponent<SimServerComm>();
            comm.RequestComm(
                GameExitMedalBoxRequest.Create(in_playId),
                (success, response) =>
                {
                });
        }

        public class currentSpecialBgAnim 
        {
            /// <summary>
            /// These values come from gameStartData in NetworkData, which is filled from the game
            /// start response.
            /// </summary>
            public static int    bgId { get{ return PorthosComm.networkData.gameStartData.specialBgAnimId; } }
            public static string bgmNormal { get{ return PorthosComm.networkData.gameStartData.specialBgAnimBgmNormal; } }
            public static string bgmFever  { get{ return PorthosComm.networkData.gameStartData.specialBgAnimBgmFever; } }
        }
        


        public class WebViewHandle
        {
            /// <summary>
            /// 登録
            /// </summary>
            /// <param name="in_handle"></param>
            public static void Add(UiWindowHandle in_handle)
            {
                // Registered handles are closed and the list cleared by the error-dialog routine
                // before each network error dialog.
                Instance.m_webViewHandleList.Add(in_handle);
            }

            /// <summary>
            /// 削除
            /// </summary>
            /// <param name="in_handle"></param>
            public static void Remove(UiWindowHandle in_handle)
            {
                Instance.m_webViewHandleList.Remove(in_handle);
            }
        }
        //=====================================================================
        // イベント関連
        public class Event
        {
            public static GameDef.eEVENT_TYPE eventType
            {
                // Every Event accessor reads eventBase from NetworkData and assumes it is not
                // null.
                get { return (GameDef.eEVENT_TYPE)Instance.m_network_data.eventBase.event_type; }
            }

            /// <summary>
            /// イベントの完了状態
            /// </summary>
            public static bool isComplete
            {
                get
                {
                    // With no event type this reports not complete, whatever is_complete holds.
                    return (eventType != GameDef.eEVENT_TYPE.NONE) ? Instance.m_network_data.eventBase.is_complete > 0 : false;
                }
            }

            /// <summary>
            /// 現在のイベントID
            /// </summary>
            public static int eventId
            {
                get
                {
                    // Returns 0 when there is no event, and RequestGameStart then sends 0 as the
                    // event play id.
                    return (eventType != GameDef.eEVENT_TYPE.NONE) ? Instance.m_network_data.eventBase.event_id : 0;
                }
            }

            /// <summary>
            /// イベント開催期間表示 - 情熱ライブは「りょこうじかん」にお願いしたいのでイベントにより切り替えたい
            /// </summary>
            public static string periodMessage
            {
                get
                {
                    // Returns the event end time text, or an empty string when there is no event.
                    return (eventType != GameDef.eEVENT_TYPE.NONE) ? Instance.m_network_data.eventBase.end_tm : "";
                }
            }

            /// <summary>
            /// イベント中の消費スタミナ
            /// </summary>
            public static int consumptionStamina
            {
                // Without an event one heart is consumed; during an event the server-provided
                // need_heart_num applies.
                get { return (eventType != GameDef.eEVENT_TYPE.NONE) ? Instance.m_network_data.eventBase.need_heart_num : 1; }
            }

            /// <summary>
            /// イベントプレイ画面を立ち上げる必要があるかどうか
            /// </summary>
            public static bool isOpenEventPlayDialog
            {
                get
                {
                    // True only during an event that is not complete and whose dialog flag is
                    // above 0.
                    return (eventType == GameDef.eEVENT_TYPE.NONE) ? false : ((isComplete == false) ? (Instance.m_network_data.eventBase.dialog_flg > 0) : false);
                }
            }

            /// <summary>
            /// キャストがブースト対象となっているイベントかどうか
            /// </summary>
            public static bool isBoostByCast
            {
                get
                {
                    var boost_ary =Instance.m_network_data.eventBase.boost_character_id_list;
                    // Unlike the other accessors this does not check eventType; a non-empty boost
                    // list alone makes it true.
                    return ( (boost_ary!=null)&&(boost_ary.Length>0) );
                }
            }

            /// <summary>
            /// このキャラがブースト対象かどうか
            /// </summary>
            /// <param name="in_charaId"></param>
            public static bool isBoostCast(int in_charaId)
            {
                var boost_ary =Instance.m_network_data.eventBase.boost_character_id_list;
                if( (boost_ary!=null)&&(boost_ary.Length>0)&&(in_charaId>0) )
                {
                    // Ids of 0 or less never match, even if such an id is in the list.
                    return Array.Exists(boost_ary , (id)=>{return id==in_charaId;});
                }
                return false;
            }

            /// <summary>
            /// サーバへ、メダル箱画面を抜けたことを伝える
            /// </summary>
            public static void SendExitMedalBox(int in_playId)
            {
                // Forwards the play id to the private sender on the singleton.
                Instance.send_exit_medal_box(in_playId);
            }

            public class HowToPlay
            {
                /// <summary>
                /// HowToPlayを見ているか
                /// </summary>
                public static bool isWatched
                {
                    // True when there is no active event, so the guide is not shown then.
                    get { return Instance.event_is_how_to_play_watched(); }
                }
                /// <summary>
                /// サーバへ、HowToPlayの既読情報を送信
                /// </summary>
                public static void SendWatched()
                {
                    // Sends at most once per event while view_flg is 0.
                    Instance.event_send_how_to_play_watched();
                }
            }
        }
    }
}
