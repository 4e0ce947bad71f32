/*
 * Runs one puzzle play from loading to the move to the result screen. Start logs in and requests
 * game start if needed, loads bundles, pools, stage and cut scene, then routine_time_plus shows
 * time bonuses and routine_ready_go hands control to the m_mode handlers, which Update runs every
 * frame. When the timer reaches zero, play goes either to routine_curtain_call, which may grant
 * extra time and resume md_game_phase2, or to md_finish, whose bonus coroutine ends in
 * seq_change_result. The nested Event classes read the current event from PorthosComm network
 * data, and OnSingletonDestroy releases what Start acquired.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Framework;
using Telrorex.Network;
using Telrorex.sound;

namespace Telrorex
{
    /// <summary>
    /// パズルのメインシーケンス.
    /// </summary>
    public class PuzzleSequence : SingletonBase<PuzzleSequence>
    {
        /// <summary>
        /// 特定出来ないステージ定義ファイル名
        /// </summary>
        public static readonly string c_defaultStageDefFile = "StageDef_001";
        /// <summary>シーケンス制御用.</summary>
        private TinyMode m_mode = new TinyMode();
        /// <summary>操作ロック用.</summary>
        private GameObject m_touchRestrictionWall = null;
        /// <summary>ステージ定義.</summary>
        private StageDefinition m_stageDefinition = null;
        /// <summary>
        /// ステージ定義
        /// </summary>
        public static StageDefinition stageDefinition { get { return SingletonBase<PuzzleSequence>.Instance.m_stageDefinition; } }
        /// <summary>被カーテンコールダイアログが表示済みかどうか.</summary>
        private bool m_isCurtainCalled = false;
        /// <summary>
        /// カーテンコール被発動状態
        /// </summary>
        private enum eCurtainCallResult
        {
            /// <summary>
            /// The player declined: routine_curtain_call stops the curtain-call BGM, unpauses and
            /// moves to md_finish.
            /// </summary>
            No = 0,
            /// <summary>
            /// Set only from the success callback of the curtain-call request; the timer becomes
            /// curtainCall.m_span and md_game_phase2 resumes.
            /// </summary>
            Yes,
            /// <summary>
            /// Chosen when CP is short and the lacking-dia dialog returns Yes, or when the
            /// curtain-call dialog returns neither Yes nor No; the loop opens the CP shop, waits
            /// for it to close, and shows the curtain-call dialog again.
            /// </summary>
            Shop,
            /// <summary>
            /// Assigned before the curtain-call request is sent, so it remains when the request
            /// does not succeed, and the loop shows the dialog again.
            /// </summary>
            OneMoreTime,
        }
        /// <summary>カーテンコールBGM.</summary>
        private Framework.sound.HandleOfBGM m_bgmCurtaicallHandle = null;

        /// <summary>ストーリー進捗.</summary>
        private UiStoryProgress m_uiStoryProgress = null;
        /// <summary>ストーリー進捗用、カットシーン全体の再生時間(特Actではない).</summary>
        private float m_cutSceneTotalTime = 0.0f;
        /// <summary>ストーリー進捗用、カットシーンの経過時間.</summary>
        private float m_cutSceneProgressTime = 0.0f;

        /// <summary>
        /// Static views of the event being played. Every getter returns its default (false, NONE or
        /// 0) while no PuzzleSequence instance exists, so network data is read only while a play is
        /// running.
        /// </summary>
        public class Event
        {
            /// <summary>
            /// Pre-release event data; round and charaId are passed to
            /// PuzzleCutScene.LoadRequestByEventPreRelease in Start, and the pre-release flag also
            /// suppresses audience setup there.
            /// </summary>
            public class Prerelease
            {
                public static bool isEnabled
                {
                    get
                    {
                        bool result = false;

                        if (SingletonBase<PuzzleSequence>.Instance != null)
                        {
                            result = PorthosComm.networkData.gameStartData.playingEventType == GameDef.eEVENT_TYPE.PRE_RELEASE;
                        }

                        return result;
                    }
                }

                /// <summary>
                /// NONE unless the pre-release event is active; otherwise the round comes from
                /// gameStartData.
                /// </summary>
                public static GameDef.ePRE_RELEASE_EVENT_ROUND round
                {
                    get
                    {
                        GameDef.ePRE_RELEASE_EVENT_ROUND result = GameDef.ePRE_RELEASE_EVENT_ROUND.NONE;

                        if (SingletonBase<PuzzleSequence>.Instance != null)
                        {
                            if (isEnabled)
                            {
                                result = PorthosComm.networkData.gameStartData.currentPrereleaseEventRound;
                            }
                        }

                        return result;
                    }
                }

                /// <summary>
                /// Read from eventBase.new_character_id rather than from gameStartData; 0 when the
                /// pre-release event is inactive.
                /// </summary>
                public static int charaId
                {
                    get
                    {
                        int result = 0;

                        if (SingletonBase<PuzzleSequence>.Instance != null)
                        {
                            if (isEnabled)
                            {
                                result = PorthosComm.networkData.eventBase.new_character_id;
                            }
                        }

                        return result;
                    }
                }
            }

            /// <summary>
            /// Both COLLECTION and PRIZE_DROP event types count as a collection event here.
            /// </summary>
            public class Collection
            {
                public static bool isEnabled
                {
                    get
                    {
                        bool result = false;

                        if (SingletonBase<PuzzleSequence>.Instance != null)
                        {
                            GameDef.eEVENT_TYPE event_type = PorthosComm.networkData.gameStartData.playingEventType;
                            result = (event_type == GameDef.eEVENT_TYPE.COLLECTION) || (event_type == GameDef.eEVENT_TYPE.PRIZE_DROP);
                        }

                        return result;
                    }
                }

                /// <summary>
                /// drop_max of the collection drop-rate data, 0 when the event is inactive or
                /// collectionEventDropRate is null.
                /// </summary>
                public static int numberOfCollectionObj
                {
                    get
                    {
                        int result = 0;

                        if (SingletonBase<PuzzleSequence>.Instance != null)
                        {
                            if (isEnabled)
                            {
                                CollectionEventDropRate ced = PorthosComm.networkData.gameStartData.collectionEventDropRate;

                                if (ced != null)
                                {
                                    result = ced.drop_max;
                                }
                            }
                        }

                        return result;
                    }
                }

                /// <summary>
                /// drop_rate passed through unchanged, with the same 0 fallbacks as
                /// numberOfCollectionObj.
                /// </summary>
                public static int frequencyPerMill
                {
                    get
                    {
                        int result = 0;

                        if (SingletonBase<PuzzleSequence>.Instance != null)
                        {
                            if (isEnabled)
                            {
                                CollectionEventDropRate ced = PorthosComm.networkData.gameStartData.collectionEventDropRate;

                                if (ced != null)
                                {
                                    result = ced.drop_rate;
                                }
                            }
                        }

                        return result;
                    }
                }
            }

            /// <summary>
            /// Start uses this flag to load the travel stage cells and to pick the Event pause-menu
            /// mode; unload_assetbundle uses it to release the cells.
            /// </summary>
            public class Travel
            {
                public static bool isEnabled
                {
                    get
                    {
                        bool result = false;

                        if (SingletonBase<PuzzleSequence>.Instance != null)
                        {
                            result = PorthosComm.networkData.gameStartData.playingEventType == GameDef.eEVENT_TYPE.TRAVEL;
                        }

                        return result;
                    }
                }
            }
        }

        #region SingletonBase
        /// <summary>初期化.</summary>
        protected override void OnSingletonAwake()
        {
        }
        /// <summary>削除時.</summary>
        protected override void OnSingletonDestroy()
        {
            // Runs however the play ended. It lifts any pause left by the curtain call, drops all
            // pooled objects and stops BGM. Asset bundles are released last.
            Util.Unpause();
            PoolManager.ClearAll();
            BgmManagerBase.Stop();
            unload_assetbundle();
        }
        #endregion SingletonBase

        /// <summary>
        /// カーテンコールダイアログ処理を行うかどうかの判定。
        /// </summary>
        private bool is_open_curtain_call_dialog
        {
            // True by either of two routes; md_game_phase2 checks it only once the timer has
            // reached zero.
            get
            {
                // Score route: offered while no extension has been granted in this play
                // (m_isCurtainCalled is set on Yes), a weekly high score exists, and the expected
                // score has reached extension_score.
                if (!m_isCurtainCalled &&
                    PorthosComm.networkData.gameExtension.weekly_high_score > 0 &&
                    UiScore.ExpectationValue >= (ulong)PorthosComm.networkData.gameExtension.extension_score)
                {
                    return true;
                }

                // Rest-time route: only before the Revue act and when the server enables it.
                // Example: total 180 and m_remainingTimeToReviewStage 20 give a threshold of 160,
                // so progress 165 opens the dialog and progress 150 does not.
                if (PuzzleCutScene.currentAct < PuzzleCutScene.eAct.Revue &&
                    PorthosComm.networkData.gameStartData.isCurtainCallByRestTime)
                {
                    float total, progress;
                    PuzzleCutScene.CalcProgressParam(out total, out progress);

                    if (progress >= (total - RuleDefinition.curtainCall.m_remainingTimeToReviewStage))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>開始時.</summary>
        private IEnumerator Start()
        {
            // The tips indicator and a black screen cover all loading; Fade.Start(Color.clear) at
            // the end of Start reveals the board.
            LoadingIndicatorLilith.SetMode(LoadingIndicatorLilith.eMode.Tips);
            Util.SetFadeImmediate(Color.black);

            // Without a login, this does the first communication and master download, initializes
            // the rules from the masters, and requests game start here, so the gameStartData read
            // below is filled.
            if (!LoginManager.isLoggedIn)
            {
                yield return PorthosComm.FirstCommAndDownload(false); // ここで、マスタを取得する
                RuleDefinition.Instance.Initialize();

                // Login still absent after the download: go to the title and abandon Start before
                // anything has been loaded.
                if (!LoginManager.isLoggedIn)
                {
                    // ログインしていなければ通信しない
                    HomeManager.ChangeTitle();
                    yield break;
                }

                // The success and failure callbacks both set the flag, so the wait below ends
                // either way and loading continues after a failed request too.
                bool be_game_start = false;
                // ネットの都合で、オブジェクトが削除されてストーリーは再生されなくなるのが嫌なので、ここで通信する
                SingletonBase<PorthosComm>.Instance.RequestGameStart(
                    () => { be_game_start = true; },
                    () => { be_game_start = true; },
                    false,
                    GameDef.eEVENT_TYPE.NONE
                );
                while (!be_game_start)
                {
                    yield return null;
                }
            }

            // Pools are cleared before this scene registers its prefabs, so no pooled objects from
            // an earlier scene stay in the pools.
            PoolManager.ClearAll();

            // Bundle loads are requested here and run by LoadStorageOrDownloadExec further down.
            PuzzleContainer.AssetBundleLoadReq();
            PuzzleSkill.LoadRequest();

            // Cut-scene source by priority: the pre-release event first, then a special background
            // when bgId is above 0, otherwise the current fairy tale.
            if (Event.Prerelease.isEnabled)
            {
                PuzzleCutScene.LoadRequestByEventPreRelease(Event.Prerelease.round, Event.Prerelease.charaId);
            }
            else if (PorthosComm.currentSpecialBgAnim.bgId > 0)
            {
                 PuzzleCutScene.LoadRequestBySpecial(PorthosComm.currentSpecialBgAnim.bgId, PorthosComm.currentSpecialBgAnim.bgmNormal, PorthosComm.currentSpecialBgAnim.bgmFever);
            }
            else
            {
                PuzzleCutScene.LoadRequestByFairyTale(PorthosComm.currentFairytaleId);
            }

            if (Event.Travel.isEnabled)
            {
                UiTravelEventStageCell.LoadReq();
            }

            // All requested loads must finish before PuzzleContainer.Initialize and the Prepare
            // calls below use the bundles.
            yield return StartCoroutine(AssetBundleManager.LoadStorageOrDownloadExec(null, null, true));

            yield return PuzzleContainer.Initialize();

            // Pre-creates pooled instances, each with its count; UI prefabs go to the NGUI pool
            // and effects to the OBJECT pool.
            PuzzleContainer.Prepare(PuzzleContainer.ePrefab.UiPiece, 30, PoolManager.ePOOL_TYPE.NGUI);
            PuzzleContainer.Prepare(PuzzleContainer.ePrefab.UiPieceScore, 15, PoolManager.ePOOL_TYPE.NGUI);
            PuzzleContainer.Prepare(PuzzleContainer.ePrefab.UiPieceScoreFever, 15, PoolManager.ePOOL_TYPE.NGUI);
            PuzzleContainer.Prepare(PuzzleContainer.ePrefab.EfcErase, 15, PoolManager.ePOOL_TYPE.OBJECT);
            PuzzleContainer.Prepare(PuzzleContainer.ePrefab.EfcReplacePiece, 10, PoolManager.ePOOL_TYPE.OBJECT); // フィーバー中にピース大量生産
            PuzzleContainer.Prepare(PuzzleContainer.ePrefab.EfcFeverTrail, 15, PoolManager.ePOOL_TYPE.OBJECT);
            PuzzleContainer.Prepare(PuzzleContainer.ePrefab.EfcSkillTrail, 15, PoolManager.ePOOL_TYPE.OBJECT);
            PuzzleContainer.Prepare(PuzzleContainer.ePrefab.UiEfcTimePlus, 1, PoolManager.ePOOL_TYPE.OBJECT);
            PuzzleContainer.Prepare(PuzzleContainer.ePrefab.UiEfcPinball, 1, PoolManager.ePOOL_TYPE.OBJECT);
            PuzzleContainer.Prepare(PuzzleContainer.ePrefab.UiEfcMagnet, 1, PoolManager.ePOOL_TYPE.OBJECT);
            PuzzleContainer.Prepare(PuzzleContainer.ePrefab.EfcSkillCharge, 1, PoolManager.ePOOL_TYPE.OBJECT);
            PuzzleContainer.Prepare(PuzzleContainer.ePrefab.EfcSKillChargePiece, 15, PoolManager.ePOOL_TYPE.OBJECT);
            PuzzleContainer.Prepare(PuzzleContainer.ePrefab.UiCountDown, 2, PoolManager.ePOOL_TYPE.NGUI);
            PuzzleContainer.Prepare(PuzzleContainer.ePrefab.UiFeverMiddle, 1, PoolManager.ePOOL_TYPE.NGUI);
            PuzzleContainer.Prepare(PuzzleContainer.ePrefab.UiFeverMiddleLow, 1, PoolManager.ePOOL_TYPE.OBJECT);

            yield return null; // 1フレかませないと外部のAssetBundleを読み込んだPrefabの初回生成時のスケールがおかしくなるので1フレかませる

            // Tutorial mode, taken from the IS_FIRST_PLAY argument that ChangePuzzle passes, wins
            // over Event mode for a travel event; anything else uses Puzzle mode.
            UiPauseMenu.eMode pause_menu_mode = UiPauseMenu.eMode.Puzzle;
            if (SceneManager.CurrentScene.GetArgValue<bool>("IS_FIRST_PLAY", false))
            {
                pause_menu_mode = UiPauseMenu.eMode.Tutorial;
            }
            else if (Event.Travel.isEnabled)
            {
                pause_menu_mode = UiPauseMenu.eMode.Event;
            }
            UiPauseMenu.SetMode(pause_menu_mode);
            PuzzleCurtain.SetTitleLabel(PorthosComm.GetFairytaleName(PorthosComm.currentFairytaleId));
            UiSkillGauge.Initialize(PorthosComm.currentCharaId);

            // Per-piece fever gain is 1 / m_numberOfPiece, or 0 when the count is not positive,
            // which avoids dividing by zero. Example: 50 pieces give 0.02.
            float add_fever_gauge_amount_per_piece = 0.0f;
            if (RuleDefinition.feverGauge.m_numberOfPiece > 0)
            {
                add_fever_gauge_amount_per_piece = (1.0f / RuleDefinition.feverGauge.m_numberOfPiece);
            }
            int fever_gauge_boost_ratio_i = PorthosComm.networkData.gameStartData.GetRoomImpactParam(RoomDef.eItemParamType.FeverGaugeBoost);
            // Only boosts above 100 apply, as a percentage. Example: 0.02 × 150 × 0.01 = 0.03 per
            // piece; a boost of 100 or less leaves 0.02.
            if (fever_gauge_boost_ratio_i > 100)
            {
                add_fever_gauge_amount_per_piece *= fever_gauge_boost_ratio_i;
                add_fever_gauge_amount_per_piece *= 0.01f;
            }
            RuleManager.addFeverGaugeAmountPerPiece = add_fever_gauge_amount_per_piece;
            PuzzleFever.ResetFeverGaugeDecreaseOff();

            // Created inactive; it is turned on whenever input must be blocked: during the curtain
            // call, at finish and on quit.
            m_touchRestrictionWall = PuzzleContainer.Create(PuzzleContainer.ePrefab.UiTouchRestrictionWall);
            m_touchRestrictionWall.SetActive(false);

            PuzzleSkill.Initialize();
            // Timer and TimerMax both start at RuleManager's game time; SetImmediate shows the
            // value at once, before time-plus bonuses raise it.
            UiGameTimer.Timer = UiGameTimer.TimerMax = SingletonBase<RuleManager>.Instance.m_gameTime;
            UiGameTimer.SetImmediate();
            UiTimesUpFlashing.isEnabled = true;

            // One audience per started page of 10 friends, and none during a pre-release event or
            // with no friends. Example: 24 score entries give 23 friends, so 23 / 10 = 2 plus 1
            // for the remaining 3, which is 3.
            int audience_num = 0;
            if (!Event.Prerelease.isEnabled)
            {
                int friend_num = PorthosComm.networkData.weeklyScoreList.Count - 1; // +1 はされたハイスコア分
                if (friend_num > 0)
                {
                    const int c_num_of_one_page = 10; // UiScore.OnSetSpriteImageの実装と一致してないといけない
                    audience_num = friend_num / c_num_of_one_page + ((friend_num % c_num_of_one_page) > 0 ? 1 : 0);
                }
            }
            UiAudience.InitActiveAudience(audience_num);

            // The default stage file is used when gameStartData names none, and it is loaded again
            // when the named file returns null.
            string stage_def_file = PorthosComm.networkData.gameStartData.stageDefFile;
            if (string.IsNullOrEmpty(stage_def_file))
            {
                stage_def_file = c_defaultStageDefFile;
            }
            m_stageDefinition = CommonContainer.LoadStageDefinition(stage_def_file);
            if (m_stageDefinition == null)
            {
                stage_def_file = c_defaultStageDefFile;
                m_stageDefinition = CommonContainer.LoadStageDefinition(stage_def_file);
            }
            // River progress comes from the stage definition, so this must follow the load above.
            PuzzleRiver.InitializeProgress(m_stageDefinition.m_sceneProgressParamArray);

            PuzzleContainer.InitializeSpecialPieceKind(1, PorthosComm.networkData.gameStartData.specialPieceArray);

            // Waits for cut-scene setup; backgrounds other than FairyTale have no story board, so
            // it is hidden.
            yield return PuzzleCutScene.Initialize();
            if (PuzzleCutScene.currentBgAnimType != PuzzleCutScene.BgAnimType.FairyTale)
            {
                PuzzleCurtain.HideStoryBoard();
            }

            PuzzleRiver.CreatePieceFirstSetHalf();

            PuzzleContainer.AssetBundle.ReleaseWebStream();

            LoadingIndicatorLilith.SetMode(LoadingIndicatorLilith.eMode.Normal);

            // ホーム画面から戻った時にboolが戻りきっていないと、3周目が繋がって遷移し色々困る.
            PuzzleStatics.puzzlePlayIsHiroba = false;
            PuzzleStatics.puzzlePlayId = 0;

            // Fade in and enable the pause menu. routine_time_plus then shows the bonuses and
            // starts routine_ready_go, which requests md_game.
            Fade.Start(Color.clear);
            UiPauseMenu.isEnabled = true;
            StartCoroutine(routine_time_plus()); // パズル面の1番目を見分けられるようにフェードイン後に行う
        }

        /// <summary>
        /// The back key closes the topmost open window, or answers No to the topmost open dialog.
        /// At most one is handled per frame, and the early return skips m_mode.Exec for that frame.
        /// </summary>
        private void Update()
        {
            if (SingletonBase<UiPauseMenu>.Instance == null || !UiPauseMenu.isEnabled)
            {//ポーズメニュー表示中は処理しない
                if (Input.GetKeyDown(KeyCode.Escape)
                    && !UiManager.IsExecutingCommand)
                {
                    // 現在, 一番上にいるUIを取得
                    UiHandle uiHandle = UiManager.GetForefrontUI();
                    if (uiHandle != null)
                    {
                        // 戻るボタンが押された時の処理
                        UiWindow window = uiHandle.Instance as UiWindow;
                        // 現在, 一番上にいるUIが戻るボタン通知を必要している場合
                        if (window != null && window.isReturnButtonEnabled && window.Opened)
                        {
                            Framework.CriSeManager<sound.eSE_ID>.Play(sound.eSE_ID.sys_ng);
                            UiManager.CommandReq(UiManager.eCommand.Close, window.gameObject);
                            return;
                        }

                        UiDialog dialog = uiHandle.Instance as UiDialog;
                        if (dialog != null && dialog.isReturnButtonEnabled && dialog.Opened)
                        {
                            // いいえを選択し, 閉じる
                            Framework.CriSeManager<sound.eSE_ID>.Play(sound.eSE_ID.sys_ng);
                            UiDialogHandle handle = uiHandle as UiDialogHandle;
                            if (handle != null)
                            {
                                handle.Result = UiDialogHandle.eResult.No;
                            }
                            dialog.Close();
                            return;
                        }
                    }
                }
            }

            // Every md_ handler runs from here with Util.deltaTime; Req and ReqExec on m_mode
            // choose which one.
            m_mode.Exec(Util.deltaTime);

            // Masking with 0x1F is zero on frames 32, 64, 96 and so on, so a full collection runs
            // once every 32 frames.
            if ((Time.frameCount & 0x1F) == 0)
            {
                System.GC.Collect();
            }
        }

        /// <summary>
        /// パズル画面へ移動.
        /// </summary>
        public static void ChangePuzzle(bool in_isFirstPlay)
        {
            // Loads the puzzle scene and passes IS_FIRST_PLAY, which Start reads to choose the
            // tutorial pause menu.
            SceneManager.ChangeScene(
                "puzzle",
                SceneManager.Type.Level,
                true,
                0.5f,
                false,
                true,
                true,
                true,
                new KeyValuePair<string, object>("IS_FIRST_PLAY", in_isFirstPlay)
            );
        }

        /// <summary>メニュー画面の「遊びを中断」ボタン押下時.</summary>
        public static void OnClickMenuQuitButton()
        {
            // Static entry for the menu button; it does nothing while no instance exists.
            if (SingletonBase<PuzzleSequence>.Instance != null)
            {
                SingletonBase<PuzzleSequence>.Instance.on_click_menu_quit_button();
            }
        }

        /// <summary>アンロード.</summary>
        private void unload_assetbundle()
        {
            // Travel cells loaded in Start are unload-requested before
            // AssetBundleManager.UnloadExec runs.
            if (Event.Travel.isEnabled)
            {
                UiTravelEventStageCell.UnloadReq();
            }

            AssetBundleManager.UnloadExec();
        }

        /// <summary>メニュー画面の「遊びを中断」ボタン押下時.</summary>
        private void on_click_menu_quit_button()
        {
            // The mode handler and every coroutine stop first, so no timer, curtain-call or bonus
            // routine keeps running while the scene changes; the wall blocks input meanwhile.
            m_mode.Req(null);
            StopAllCoroutines();
            m_touchRestrictionWall.SetActive(true);

            BgmManagerBase.Stop();
            PuzzleCommon.DoFinalization();
            HomeManager.ChangeHome(Home.eStartup.Home);
        }

        /// <summary>
        /// Waits in real seconds; the curtain call uses it after Util.Pause.
        /// </summary>
        private Coroutine wait_for_real_seconds(float in_span)
        {
            return StartCoroutine(CoroutineUtil.WaitForRealSeconds(in_span));
        }

        /// <summary>
        /// Takes the handle by ref so the caller's field is cleared too; a second call with the
        /// same field does nothing.
        /// </summary>
        private void safe_bgm_stop(ref Framework.sound.HandleOfBGM in_handle)
        {
            if (in_handle != null)
            {
                in_handle.Stop();
                in_handle = null;
            }
        }

        private Coroutine coroutine_show_countdown(AnimatorUpdateMode in_updateMode)
        {
            return StartCoroutine(routine_show_countdown(in_updateMode));
        }
        
        /// <summary>
        /// Takes the ready-go object from the NGUI pool and gives every child Animator the
        /// requested update mode. It then waits until the pool reports the object inactive.
        /// </summary>
        private IEnumerator routine_show_countdown(AnimatorUpdateMode in_updateMode)
        {
            GameObject ready_go_obj = PuzzleContainer.CreateByPool(PuzzleContainer.ePrefab.UiReadyGo, PoolManager.ePOOL_TYPE.NGUI);

            Array.ForEach(
                    ready_go_obj.GetComponentsInChildren<Animator>(),
                    a => { a.updateMode = in_updateMode; }
                );

            while (PoolManager.IsActive(ready_go_obj))
            {
                yield return null;
            }
        }

        /// <summary>
        /// The room bonus is TimePlus plus TimePlusSpecial; the item bonus applies only when the
        /// TIME_PLUS item is in use and has a parameter. The room effect starts after 2 s. The item
        /// effect follows 0.5 s later, or after 2 s when no room effect was shown. Only the item
        /// extension is recorded.
        /// </summary>
        private IEnumerator routine_time_plus()
        {
            int room_impact_time_plus = PorthosComm.networkData.gameStartData.GetRoomImpactParam(RoomDef.eItemParamType.TimePlus) + PorthosComm.networkData.gameStartData.GetRoomImpactParam(RoomDef.eItemParamType.TimePlusSpecial);
            float item_impact_time_plus = 0.0f;
            if (RuleManager.IsUseItem(GameDef.ePUZZLE_ITEM.TIME_PLUS))
            {
                RuleDefinition.item_impact_t.param_t param = RuleDefinition.Instance.m_itemImpact.get_param(GameDef.ePUZZLE_ITEM.TIME_PLUS);
                if (param != null)
                {
                    item_impact_time_plus = param.m_impact;
                }
            }

            if (room_impact_time_plus > 0)
            {
                yield return new WaitForSeconds(2);
                // The room effect is waited out only when no item effect follows it.
                yield return StartCoroutine(routine_time_plus_sub(PuzzleContainer.ePrefab.UiEfcRoomTimePlus, room_impact_time_plus, false, (item_impact_time_plus <= 0.0f)));
            }

            if (item_impact_time_plus > 0.0f)
            {
                yield return new WaitForSeconds((room_impact_time_plus > 0) ? 0.5f : 2.0f);
                yield return StartCoroutine(routine_time_plus_sub(PuzzleContainer.ePrefab.UiEfcItemTimePlus, item_impact_time_plus, true, true));
            }

            // The ready-go sequence starts as its own coroutine whether or not any bonus was
            // shown.
            StartCoroutine(routine_ready_go());
        }

        /// <summary>
        /// Waits until the effect begins counting up, disappears, or is tapped to skip. It then
        /// raises the timer from its current value to current + in_extendTime over about 0.5 s.
        /// </summary>
        private IEnumerator routine_time_plus_sub(PuzzleContainer.ePrefab in_prefab, float in_extendTime, bool in_isRecord, bool in_isWaitEfcFinish)
        {
            GameObject efc_obj = PuzzleContainer.Create(in_prefab);
            EfcItemTimePlus efc_item_time_plus = efc_obj.GetComponent<EfcItemTimePlus>();
            efc_item_time_plus.dispSec = in_extendTime;

            if (in_isRecord)
            {
                if (PuzzleStatics.PlayData.isRecord)
                {
                    PuzzleStatics.playData.m_timeExtention += in_extendTime;
                }
            }

            CriSeManager<sound.eSE_ID>.Play(sound.eSE_ID.puzzle_timeplus);

            bool is_skip = false;
            while (true)
            {
                if (!Util.IsActive(efc_obj))
                {
                    break;
                }
                if (efc_item_time_plus == null)
                {
                    break;
                }
                if (efc_item_time_plus.beginCountUp)
                {
                    break;
                }
                if (Input.GetMouseButtonDown(0))
                {
                    Util.SafeDestroy(ref efc_obj);
                    efc_item_time_plus = null;
                    is_skip = true;
                    break;
                }
                yield return null;
            }

            // Example at targetFrameRate 30: base_delta_time is 1/30 and step is 1/(0.5 × 30) =
            // 1/15. At a frame time of 1/30, ratio gains 1/15 per frame, so it takes 15 frames, or
            // 0.5 s; at 1/60 it gains half as much per frame.
            float time_plus_span = 0.5f;
            float gauge_timer_max = UiGameTimer.Timer;
            float disp_timer_max = gauge_timer_max + in_extendTime;
            float base_delta_time = 1.0f / Application.targetFrameRate;
            float step = 1.0f / (time_plus_span * Application.targetFrameRate);
            float ratio = 0;
            while (ratio < 1.0f)
            {
                // A tap, or a skip made earlier, jumps straight to the final timer value.
                if (is_skip || Input.GetMouseButtonDown(0))
                {
                    ratio = 1.0f;
                    is_skip = true;
                }
                else
                {
                    ratio += step * (Util.deltaTime / base_delta_time);
                    if (ratio >= 1.0f)
                    {
                        ratio = 1.0f;
                    }
                }
                UiGameTimer.Timer = Mathf.Lerp(gauge_timer_max, disp_timer_max, ratio);
                UiGameTimer.SetImmediate();
                yield return null;
            }

            // When requested, the coroutine waits until the effect object is no longer active.
            if (in_isWaitEfcFinish)
            {
                while (Util.IsActive(efc_obj))
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Waits for the fade, plays the buzzer, waits 0.5 s and shows the countdown in scaled
        /// time. Then it unlocks river flow and the cursor, starts the cut scene, curtain and
        /// audience, and requests md_game.
        /// </summary>
        private IEnumerator routine_ready_go()
        {
            while (!Fade.IsDone)
            {
                yield return null;
            }

            CriSeManager<eSE_ID>.Play(eSE_ID.puzzle_buzzer_applause);
            
            yield return new WaitForSeconds(0.5f);

            yield return coroutine_show_countdown(AnimatorUpdateMode.Normal);
            PuzzleRiver.SetFlowStopFlag(PuzzleRiver.eFlowStopFlag.Sequence, false);
            PuzzleCursor.isControllable = true;

            // シーケンス開始

            PuzzleCutScene.Begin();
            PuzzleCurtain.Open();

            UiAudience.Begin();

            m_mode.Req(md_game);
        }

        /// <summary>
        /// One-time setup when play starts; the per-frame timer work lives in md_game_phase2.
        /// </summary>
        private void md_game()
        {
            PuzzleFever.isEnabled = true;
            UiSwipeSign.SetHideMask(UiSwipeSign.eHideMask.NoPlaying, false);
            m_mode.ReqExec(md_game_phase2);
        }

        private void md_game_phase2()
        {
            // The timer freezes while a skill effect plays, while a StopGameTimer skill is in
            // effect, or while the STOP_GAME_TIMER dip switch is on; the time-up check below is
            // skipped too.
            if (PuzzleSkill.isPlayingUseSkillEffect || PuzzleSkill.IsImpact(SkillData.eAbility.StopGameTimer) || global::DipSwitchPorthosExtensions.On(global::DipSwitchPorthos.eDIP_PUZZLE.STOP_GAME_TIMER))
            {
                return;
            }

            // Example: prev 5.01 and delta 0.05 give next 4.96, so the whole seconds 5 and 4
            // differ and 4 is shown. prev 5.98 to 5.93 stays at 5 and shows nothing. Only values
            // below 6 count, so 6.02 to 5.97 shows 5.
            float prev_timer = UiGameTimer.Timer;
            float next_timer = prev_timer;
            next_timer = Mathf.Max(next_timer - Util.deltaTime, 0);

            // Once the timer is at 0, prev_timer is 0, so the countdown cannot fire again.
            if (prev_timer > 0f)
            {
                const float count_down_time = 6f;
                if (next_timer < count_down_time)
                {
                    int next_sec = (int)next_timer;
                    int prev_sec = (int)prev_timer;
                    if (next_sec != prev_sec)
                    {
                        UiGameTimer.CountDownAnimationReq();
                        UiCountDown.Show(next_sec);
                    }
                }
            }

            UiGameTimer.Timer = next_timer;

            // Time up: fever stops and both gauges switch to stock mode, so later gains are held;
            // a granted curtain call releases them with UseGaugeStock.
            if (next_timer <= 0f)
            {
                PuzzleFever.isEnabled = false;
                {
                    UiFeverGauge.enableGaugeStock = true;
                    UiSkillGauge.ignoreAddFillAmount = true;
                    UiSkillGauge.enableGaugeStock = true;
                }

                // The coroutine takes over, and the mode is cleared so this handler does not run
                // again with the timer at 0.
                if (this.is_open_curtain_call_dialog)
                {
                    UiPauseMenu.isEnabled = false;
                    StartCoroutine(routine_curtain_call());
                    m_mode.Req(null);
                }
                else
                {
                    // INVALID becomes NOT_INVOKED; any other state, such as EXECUTE from an
                    // earlier curtain call, is kept.
                    if (PuzzleStatics.playData.m_curtaincall_stat == PuzzleStatics.PlayData.eCURTAINCALL_STAT.INVALID)
                    {// カーテンコール条件満たさず
                        PuzzleStatics.playData.m_curtaincall_stat = PuzzleStatics.PlayData.eCURTAINCALL_STAT.NOT_INVOKED;
                    }

                    m_mode.ReqExec(md_finish);
                }
            }
        }

        /// <summary>カーテンコールの処理.</summary>
        private IEnumerator routine_curtain_call()
        {
            // Freezes play: curtain-call BGM, flashing off, sign hidden, river stopped, cursor and
            // touch locked, curtain closed, cut scene paused. Util.Pause is applied only after the
            // 1 s wait.
            m_bgmCurtaicallHandle = CriBgmManager<eBGM_ID>.Play(eBGM_ID.curtain_call, 1f, 0f);
            UiTimesUpFlashing.isEnabled = false;
            UiSwipeSign.SetHideMask(UiSwipeSign.eHideMask.NoPlaying, true);
            PuzzleRiver.SetFlowStopFlag(PuzzleRiver.eFlowStopFlag.Sequence, true);
            PuzzleCursor.isControllable = false;
            m_touchRestrictionWall.SetActive(true);
            PuzzleCurtain.Close();
            PuzzleCutScene.Pause();
            yield return new WaitForSeconds(1);
            Util.Pause();

            // Only the first dialog waits before its buttons become active; dialogs shown again
            // after the shop or a back choice do not.
            bool is_1st = true;
            while (true)
            {
                UiDialogHandle handle_curtain_call = UiManager.CreateDialog(PuzzleContainer.GetDialogPrefab(PuzzleContainer.eDialogPrefab.CurtainCall), UiManager.ePanel.MiddleHigh);
                DialogCurtainCall dialog_curtain_call = handle_curtain_call.Instance as DialogCurtainCall;
                dialog_curtain_call.isButtonActiveWait = is_1st;
                is_1st = false;

                yield return StartCoroutine(handle_curtain_call.WaitForResponse());

                eCurtainCallResult curtain_call_result = eCurtainCallResult.No;
                // Yes leads to the CP check, No declines, and any other result goes to the shop.
                if (handle_curtain_call.Result == UiDialogHandle.eResult.Yes)
                {// カーテンコール承認
                    // The player's CP must cover extension_cp before the confirmation is offered.
                    if (PorthosComm.networkData.userData.cp < PorthosComm.networkData.gameExtension.extension_cp)
                    {
                        UiDialogHandle handle_lacking_dia_dialog = UiDialogFactory.OpenYesNo(
                            "DIALOG_LACKING_DIA_TITLE",
                            "DIALOG_LACKING_DIA_MESSAGE",
                            "DIALOG_RETURN",
                            "DIALOG_GOTO_SHOP",
                            UiManager.ePanel.MiddleHigh
                        );

                        yield return StartCoroutine(handle_lacking_dia_dialog.WaitForResponse());

                        // Yes here opens the shop; any other answer returns to the curtain-call
                        // dialog.
                        if (handle_lacking_dia_dialog.Result == UiDialogHandle.eResult.Yes)
                        {
                            curtain_call_result = eCurtainCallResult.Shop;
                        }
                        else
                        {// ダイヤ購入時の「戻る」選択。カーテンコール確認からやり直し.
                            continue;
                        }
                    }
                    else
                    {
                        UiDialogHandle handle_confirmation_dialog = UiDialogFactory.OpenYesNo(
                            "DIALOG_INFORMATION",
                            "PUZZLE_CURTAINCALL_CONFIRMATION",
                            "DIALOG_NO",
                            "DIALOG_YES",
                            UiManager.ePanel.MiddleHigh
                        );

                        yield return StartCoroutine(handle_confirmation_dialog.WaitForResponse());

                        // Anything but Yes on the confirmation returns to the curtain-call dialog
                        // without sending a request.
                        if (handle_confirmation_dialog.Result != UiDialogHandle.eResult.Yes)
                        {
                            continue;
                        }

                        // Only the success callback raises this to Yes, so an unsuccessful request
                        // leaves OneMoreTime and the dialog is shown again.
                        curtain_call_result = eCurtainCallResult.OneMoreTime;

                        SimServerComm comm = GetComponent<SimServerComm>();
                        comm.showIndicator = false;
                        comm.RequestComm(GameCurtainCallRequest.Create(), (success, response) =>
                        {
                            if (success)
                            {
                                curtain_call_result = eCurtainCallResult.Yes;
                            }
                        });

                        // Polls until the communication ends, then waits 0.25 real seconds before
                        // acting on the result.
                        while (comm.isCommunicating)
                        {
                            yield return null;
                        }

                        yield return wait_for_real_seconds(0.25f);
                    }
                }
                else if (handle_curtain_call.Result == UiDialogHandle.eResult.No)
                {
                    curtain_call_result = eCurtainCallResult.No;
                }
                else
                {
                    curtain_call_result = eCurtainCallResult.Shop;
                }

                // The timer is set to m_span rather than increased, since it is 0 at this point;
                // the same span is recorded as a time extension.
                if (curtain_call_result == eCurtainCallResult.Yes)
                {
                    m_isCurtainCalled = true;

                    UiGameTimer.Timer = RuleDefinition.curtainCall.m_span;
                    if (PuzzleStatics.PlayData.isRecord)
                    {
                        PuzzleStatics.playData.m_timeExtention += RuleDefinition.curtainCall.m_span;
                    }
                    UiGameTimer.SetImmediate();
                    safe_bgm_stop(ref m_bgmCurtaicallHandle);

                    yield return coroutine_show_countdown(AnimatorUpdateMode.UnscaledTime); // カーテンコールルールは短いので、リアルタイムで出さないと短すぎて見えない時がある

                    // Resumes sound and the cut scene, then opens the curtain and waits 0.5 real
                    // seconds before unpausing and unlocking input.
                    Framework.SeManagerBase.Unpause();
                    PuzzleCutScene.Resume();
                    PuzzleCurtain.Open();
                    yield return wait_for_real_seconds(0.5f); // 幕が開く中間で止まって欲しくない.
                    PauseManager.Unpause();
                    UiPauseMenu.isEnabled = true;
                    PuzzleRiver.SetFlowStopFlag(PuzzleRiver.eFlowStopFlag.Sequence, false);
                    PuzzleCursor.isControllable = true;
                    m_touchRestrictionWall.SetActive(false);
                    UiTimesUpFlashing.isEnabled = true;
                    PuzzleFever.isEnabled = true;
                    {
                        // Gauge stock modes taken at time up are turned off and the held amounts
                        // applied, so gains made during the freeze are not lost.
                        UiFeverGauge.enableGaugeStock = false;
                        UiFeverGauge.UseGaugeStock();

                        UiSkillGauge.ignoreAddFillAmount = false;
                        UiSkillGauge.enableGaugeStock = false;
                        UiSkillGauge.UseGaugeStock();
                    }
                    UiSwipeSign.SetHideMask(UiSwipeSign.eHideMask.NoPlaying, false);
                    PuzzleStatics.playData.m_curtaincall_stat = PuzzleStatics.PlayData.eCURTAINCALL_STAT.EXECUTE;

                    // Returns directly to the timer handler; md_game is not run again because
                    // fever and the swipe sign were restored here.
                    m_mode.Req(md_game_phase2);
                }
                else if (curtain_call_result == eCurtainCallResult.Shop)
                {
                    // Opens the CP shop and waits for it to close, then shows the curtain-call
                    // dialog again.
                    ShopManager.OpenShop(HomeShopMoney.eShopType.CP, UiManager.ePanel.MiddleHigh);

                    while (ShopManager.IsShopActive())
                    {
                        yield return null;
                    }

                    continue;
                }
                else if (curtain_call_result == eCurtainCallResult.OneMoreTime)
                {
                    continue;
                }
                else
                {// カーテンコールしない選択時
                    // Declined: stop the BGM, wait 0.25 real seconds, unpause, record CANCEL and
                    // finish.
                    safe_bgm_stop(ref m_bgmCurtaicallHandle);
                    yield return wait_for_real_seconds(0.25f);
                    Util.Unpause();
                    PuzzleStatics.playData.m_curtaincall_stat = PuzzleStatics.PlayData.eCURTAINCALL_STAT.CANCEL;
                    m_mode.ReqExec(md_finish);
                }

                // Only the Yes and No paths reach this break; Shop and OneMoreTime continue the
                // loop.
                break;
            }
}

        /// <summary>シーグエンスのパズル終了時.</summary>
        private void md_finish()
        {

            // Ends play: input, fever and cut-scene scene changes are disabled before the phase-2
            // presentation.
            UiPauseMenu.isEnabled = false;
            PuzzleFever.isEnabled = false;

            PuzzleCutScene.disableChangeScene = true;

            UiSwipeSign.SetHideMask(UiSwipeSign.eHideMask.NoPlaying, true);

            // Cut-scene progress is captured here, before the cut scene is paused; phase 2 passes
            // it to the story progress UI.
            PuzzleCutScene.CalcProgressParam(out m_cutSceneTotalTime, out m_cutSceneProgressTime);

            PuzzleRiver.SetFlowStopFlag(PuzzleRiver.eFlowStopFlag.Sequence, true);

            PuzzleCursor.isControllable = false;
            m_touchRestrictionWall.SetActive(true);

            m_mode.Req(md_finish_phase2);
        }

        private void md_finish_phase2()
        {
            PuzzleCurtain.Close();
            UiAudience.End();

            // The cut scene pauses 1 s later, not at once.
            StartCoroutine(routine_cut_scene_pause(1.0f));

            UiTimesUpFlashing.isEnabled = false;

            PuzzleCutScene.BGM.Stop(); // アウトロは無いので、即BGMを止める
            BgmManagerBase.Stop();

            CriSeManager<eSE_ID>.Play(eSE_ID.puzzle_finish);
            // The end applause plays only when the Revue act or a later one was reached.
            if (PuzzleCutScene.currentAct >= PuzzleCutScene.eAct.Revue) // 第5Act, 第5炎の場合
            {
                CriSeManager<eSE_ID>.Play(eSE_ID.puzzle_end_applause);
            }
            PuzzleContainer.Create(PuzzleContainer.ePrefab.UiFinish, UiManager.ePanel.MiddleHigh);

            // The story progress UI is kept in a field because routine_last_bonus waits for its
            // animation.
            GameObject obj_story_progress = PuzzleContainer.Create(PuzzleContainer.ePrefab.UiStoryProgress, UiManager.ePanel.MiddleHigh);
            m_uiStoryProgress = obj_story_progress.GetComponent<UiStoryProgress>();
            m_uiStoryProgress.SetProgressParam(m_cutSceneTotalTime, m_cutSceneProgressTime);

            // The bonus coroutine drives the rest, and the mode is cleared until it requests
            // seq_change_result.
            StartCoroutine(routine_last_bonus());

            m_mode.Req(null);
        }

        private IEnumerator routine_cut_scene_pause(float in_delay)
        {
            if (in_delay > 0)
            {
                yield return new WaitForSeconds(in_delay);
            }
            PuzzleCutScene.Pause();
            
        }

        /// <summary>
        /// Counts special pieces still on the board, computes both last bonuses, shows their
        /// dialogs, and keeps at least 5 s between the start of this routine and the move to the
        /// result.
        /// </summary>
        private IEnumerator routine_last_bonus()
        {
            Dictionary<PieceParam.eSpecialKindID, int> special_piece_dict = new Dictionary<PieceParam.eSpecialKindID, int>();
            int special_piece_num = 0;
            foreach (PuzzlePiece piece in PuzzleRiver.GetTouchablePieceList())
            {
                // Kind ids of 10000 or more are special pieces; they are counted per kind and in
                // total.
                if (piece.kindId >= 10000)
                {
                    PieceParam.eSpecialKindID special_kind_id = (PieceParam.eSpecialKindID)piece.kindId;
                    if (special_piece_dict.ContainsKey(special_kind_id))
                    {
                        ++special_piece_dict[special_kind_id];
                    }
                    else
                    {
                        special_piece_dict.Add(special_kind_id, 1);
                    }
                    ++special_piece_num;
                }
            }
            // Example: 3 special pieces with m_scoreOfspecialPiece 1000 give a bonus of 3000; the
            // product is formed in ulong.
            PuzzleStatics.playData.m_lastBonusSP = (ulong)special_piece_num * (ulong)RuleDefinition.lastBonus.m_scoreOfspecialPiece;

            // A full skill gauge awards one random score from rouletteScoreList; otherwise the
            // skill bonus stays as it is.
            if (UiSkillGauge.fillAmount >= 1.0f)
            {
                PuzzleStatics.playData.m_lastBonusSkill = (ulong)Util.SimpleRandomItem(PorthosComm.networkData.gameStartData.rouletteScoreList);
            }

            float start_time = Time.realtimeSinceStartup;

            yield return new WaitForSeconds(1); // バイブストーリーボードのアニメーションが待機済みになるまで1秒待つ
            // Pieces are erased only after this 1 s wait, reading the touchable list again.
            PuzzleRiver.GetTouchablePieceList().ForEach(p => { p.EraseOnFinish(); });

            while (!m_uiStoryProgress.isAnimationFinished)
            {
                yield return null;
            }

            yield return new WaitForSeconds(1); // ストーリーゲージがMAXになったあとちょっと余韻がほしい.

            if (PuzzleStatics.playData.m_lastBonusSP != 0)
            {
                yield return StartCoroutine(routine_last_bonus_sp(special_piece_dict));
            }

            if (PuzzleStatics.playData.m_lastBonusSkill != 0)
            {
                yield return StartCoroutine(routine_last_bonus_skill(PorthosComm.networkData.gameStartData.rouletteScoreList, (int)PuzzleStatics.playData.m_lastBonusSkill));
            }

            // Example: if the dialogs ended 3.2 s after start_time, a further wait of 1.8 s
            // follows; at 5 s or later there is no wait.
            float current_time = Time.realtimeSinceStartup;
            float time_diff = current_time - start_time;
            const float finish_time = 5.0f; // パズルが終了してから
            if (time_diff < finish_time)
            {
                yield return new WaitForSeconds(finish_time - time_diff);
            }

            // Requested as a mode handler, so the fade starts from Update.
            m_mode.Req(seq_change_result);
        }

        /// <summary>
        /// Shows the special-piece bonus per kind with count × m_scoreOfspecialPiece; a kind
        /// missing from the dictionary shows 0. Example: 2 TimePlus at 500 gives 1000.
        /// </summary>
        private IEnumerator routine_last_bonus_sp(Dictionary<PieceParam.eSpecialKindID, int> in_pieceKindDict)
        {
            UiDialogHandle handle = UiManager.CreateDialog(PuzzleContainer.GetDialogPrefab(PuzzleContainer.eDialogPrefab.LastBonusSP), UiManager.ePanel.MiddleHigh);
            DialogLastBonusSP dialog = handle.InstanceAs<DialogLastBonusSP>();

            int num_of_timeplus = Util.GetDictValue(in_pieceKindDict, PieceParam.eSpecialKindID.TimePlus, 0);
            int num_of_magnet = Util.GetDictValue(in_pieceKindDict, PieceParam.eSpecialKindID.MagnetBomb, 0);
            int num_of_pinball = Util.GetDictValue(in_pieceKindDict, PieceParam.eSpecialKindID.Pinball, 0);
            int score_per_piece = RuleDefinition.lastBonus.m_scoreOfspecialPiece;
            int score_timeplus = num_of_timeplus * score_per_piece;
            int score_magnet = num_of_magnet * score_per_piece;
            int score_pinball = num_of_pinball * score_per_piece;

            dialog.SetScore(DialogLastBonusSP.eColumn.TimePlus, num_of_timeplus, score_timeplus);
            dialog.SetScore(DialogLastBonusSP.eColumn.Magnet, num_of_magnet, score_magnet);
            dialog.SetScore(DialogLastBonusSP.eColumn.Pinball, num_of_pinball, score_pinball);

            yield return StartCoroutine(handle.WaitForClose());
        }

        /// <summary>
        /// Shows the roulette of in_scoreList landing on in_score, and waits until the dialog
        /// closes.
        /// </summary>
        private IEnumerator routine_last_bonus_skill(List<int> in_scoreList, int in_score)
        {
            UiDialogHandle handle = UiManager.CreateDialog(PuzzleContainer.GetDialogPrefab(PuzzleContainer.eDialogPrefab.LastBonusSkill), UiManager.ePanel.MiddleHigh);
            DialogLastBonusSkill dialog = handle.InstanceAs<DialogLastBonusSkill>();

            dialog.Initialize(in_scoreList, in_score);

            yield return StartCoroutine(handle.WaitForClose());
        }

        /// <summary>
        /// Fades to black over 0.5 s; the next handler polls until the fade completes.
        /// </summary>
        private void seq_change_result()
        {
            Fade.Start(Color.black, 0.5f);
            m_mode.Req(md_change_result_phase2);
        }
        private void md_change_result_phase2()
        {
            // Runs every frame until the fade is done, then records the final score, stops the
            // mode, finalizes and opens the result screen.
            if (Fade.IsDone)
            {
                if (PuzzleStatics.PlayData.isRecord)
                {
                    PuzzleStatics.playData.m_score = (long)UiScore.Value;
                }
                m_mode.Req(null);
                PuzzleCommon.DoFinalization();
                HomeManager.ChangeHome(Home.eStartup.Result);
            }
        }
        
    }
}
