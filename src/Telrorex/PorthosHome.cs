/*
 * Runs the home screen window: count and notice badges, a looping banner carousel with indicator
 * lamps, a 3D character model, a friend ranking and a cast ranking panel that share one animator,
 * and the play, event and invitation buttons. UiAwake builds the banners and publishes the static
 * Instance, and the static entry points forward to that instance only while it exists.
 * reflect_parameters re-reads PorthosComm.networkData and, in order, refreshes badges, the score
 * event window, both rankings, the weekly high score, the character, the start buttons and the
 * beginner mission. Opening and closing the rankings runs as coroutines, and m_scrollCoroutine
 * keeps a second one from starting while one is in progress. Window preparation reports done only
 * after the character load coroutine has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Framework;
using Telrorex.Network;
using _GameDef = Telrorex.Network.GameDef;

namespace Telrorex
{
    /// <summary>
    /// Home window component; most of its state is the serialized inspector wiring below plus
    /// runtime lists of spawned banners, lamps and ranking cells that it creates and destroys
    /// itself.
    /// </summary>
    public class PorthosHome : UiWindow
    {
        #region Inspector

        /// <summary>
        /// Number badges show a count from the network data; the notice badges below show an on/off
        /// marker.
        /// </summary>
        [SerializeField][Header("- Badge")]
        number_badge_t m_mailBadge;
        [SerializeField]
        number_badge_t m_invitationBadge;
        [SerializeField]
        notice_badge_t m_castListBadge;
        [SerializeField]
        notice_badge_t m_castRankingBadge;
        [SerializeField]
        notice_badge_t m_friendRankingBadge;
        [SerializeField]
        notice_badge_t m_gachaBadge;
        [SerializeField]
        notice_badge_t m_playBadge;
        [SerializeField]
        notice_badge_t m_orderBadge;
        [SerializeField]
        notice_badge_t m_partyBadge;
        [SerializeField]
        notice_badge_t m_roomBadge;
        /// <summary>
        /// Toggled directly with SetActive in set_badge, so unlike notice_badge_t no Animator "on"
        /// flag is set for it.
        /// </summary>
        [SerializeField]
        GameObject m_pointShopBadgeObj;

        [SerializeField][Header("- RankingCommon")]
        GameObject m_rankingListPrefab;
        [SerializeField]
        private GameObject    m_rankingCellPrefab;
        /// <summary>
        /// Instantiated into the friend ranking root in place of the list when the party agreement
        /// has not been accepted.
        /// </summary>
        [SerializeField]
        GameObject m_rankingPartyPrefab;
        [SerializeField]
        private GameObject    m_rankingCellDummyPrefab;
        /// <summary>
        /// Appended as the last entry of the friend ranking grid, after every player cell.
        /// </summary>
        [SerializeField]
        GameObject m_rankingFriendInvPrefab;
        [SerializeField]
        UILabel m_rankingTitle;
        /// <summary>
        /// Shared by both ranking panels: open_scroll and close_scroll set its "open" and "close"
        /// bools and then poll until the current state on layer 0 carries the matching tag.
        /// </summary>
        [SerializeField]
        Animator m_rankingAnimator;
        [SerializeField][Header("- FriendRankingWindows")]
        ranking_window_t m_friendRanking;
        [SerializeField][Header("- CastRankingWindows")]
        cast_window_t m_castRanking;

        /// <summary>
        /// Shown when the friend list is displayed; m_rankingFriendNoFriend is shown instead when
        /// the agreement is missing.
        /// </summary>
        [Header("- RankingFriendLable")][SerializeField]
        GameObject m_rankingFriendRankRoot;
        [SerializeField]
        GameObject m_rankingFriendNoFriend;

        [SerializeField][Header("- Character")]
        UILabel m_charaName;
        [SerializeField]
        Transform m_charaRoot;

        [Header("- Banner")][SerializeField]
        GameObject m_bannerPrefab;
        /// <summary>
        /// The banner scroll view and its wrap object work as a pair: UIWrapContent lays out the
        /// banner children and UICenterOnChild on the same object decides which one is centred.
        /// </summary>
        [SerializeField]
        UIScrollView m_bannerScrollView;
        [SerializeField]
        GameObject m_bannerWrapObject;
        [SerializeField]
        GameObject m_bannerRoot;

        [Header("- BannerLamp")][SerializeField]
        GameObject m_lampPrefab;
        /// <summary>
        /// Holds one lamp per banner; the lamp at the centred banner's index is lit by set_lamp.
        /// </summary>
        [SerializeField]
        UIGrid m_lampGrid;

        [Header("- Menu")][SerializeField]
        UIButton m_menuButton;

        [SerializeField][Header("- PlayButtonRoot")]
        GameObject m_playButton;
        [SerializeField]
        GameObject m_playInvitationButton;
        [SerializeField]
        GameObject m_genericEventButton;
        [SerializeField]
        GameObject m_dialogEventPrefab;
        /// <summary>
        /// Both sprites get the current character's sprite id once the character has loaded.
        /// </summary>
        [SerializeField][Header("- PlayButtonSprite")]
        UISprite m_playAdd;
        [SerializeField]
        UISprite m_playMul;

        [SerializeField][Header("- Tutorial")]
        GameObject m_tutorialRoot;

        [SerializeField][Header("- Event")]
        GameObject m_eventCell;
        [SerializeField]
        GameObject m_eventParty;
        [SerializeField]
        Transform m_eventRoot;

        [SerializeField][Header("- Mission")]
        GameObject m_dailyMissionBonus;

        [Header("- BeginnerMission")][SerializeField]
        GameObject m_beginnerMissionRoot;
        [SerializeField]
        UILabel m_beginnerMissionLabel;
        /// <summary>
        /// Hidden when the first beginner mission is already cleared, shown with the prize icon and
        /// amount otherwise.
        /// </summary>
        [SerializeField]
        GameObject m_beginnerBonusObj;
        [SerializeField]
        UISprite m_beginnerBonusIcon;
        [SerializeField]
        UILabel m_beginnerBonusAmount;

        /// <summary>
        /// Pushed as overlays by partyLogin once the party login has succeeded.
        /// </summary>
        [SerializeField][Header("- PartyFriend")]
        GameObject m_partyFriendPrefab;
        [SerializeField]
        GameObject m_partyFriendInvitePrefab;

        /// <summary>
        /// Shown with its Animator "on" flag while the first missions are not all cleared.
        /// </summary>
        [SerializeField][Header("- FirstInformation")]
        GameObject m_firstInformation;

        [System.Serializable]
        public class number_badge_t
        {
            public GameObject m_number;
            public UILabel m_label;

            public void SetNumber(int in_num)
            {
                // Zero hides the badge and skips the label update, so the old text stays in place
                // until a positive count arrives.
                if (in_num == 0)
                {
                    m_number.SetActive(false);
                    return;
                }

                m_number.SetActive(true);

                // Counts above 99 are capped, so 150 is shown as "99"; a negative count leaves the
                // object shown with its previous label text.
                if (in_num > 0)
                {
                    m_number.SetActive(true);
                    m_label.text = System.Math.Min(in_num, 99).ToString();
                }
            }
        }

        [System.Serializable]
        public class notice_badge_t
        {
            public GameObject m_notice;

            /// <summary>
            /// Hiding only deactivates the object; the Animator "on" flag is set when showing but
            /// never cleared here.
            /// </summary>
            public void SetNotice(bool in_notice)
            {
                m_notice.SetActive(in_notice);
                if (in_notice)
                {
                    // Only the first Animator found under the notice object receives the flag; a
                    // notice without one is just shown.
                    Animator animator_setnotice = m_notice.GetComponentInChildren<Animator>();
                    if (animator_setnotice != null)
                    {
                        animator_setnotice.SetBool("on", true);
                    }
                }
            }
        }

        /// <summary>
        /// Two scroll view and grid pairs exist: the plain pair is used normally, the ScoreEvent
        /// pair when the friend ranking event is enabled and the party agreement is accepted.
        /// </summary>
        [System.Serializable]
        public class ranking_window_t
        {
            public GameObject    root;
            public UILabel       rankNum;
            public UIButton      triggerButton;
            public UIScrollView  scrollView;
            public UIGrid        grid;
            public UIScrollView  scrollViewScoreEvent;
            public UIGrid        gridScoreEvent;
        };

        [System.Serializable]
        public class cast_icon_t
        {
            public UILabel rank;
            public UISprite sprite;
        };

        /// <summary>
        /// normalRoot and totalizationRoot are alternatives chosen by the cast ranking status in
        /// open_scroll_cast; cast_icon_list is read for indices 0 to 4, so it needs at least five
        /// entries.
        /// </summary>
        [System.Serializable]
        public class cast_window_t
        {
            public GameObject root;

            public GameObject normalRoot;
            public UILabel normalSpan;

            public GameObject totalizationRoot;
            public UILabel totalizationSpan;

            public UILabel totalizationInfo;

            public cast_icon_t[] cast_icon_list;

            public GameObject rankingPrefab;
        };

        #endregion

        #region RankingKind

        /// <summary>
        /// Cast and Friend are 0 and 1, which switch_ranking relies on to compute the other kind as
        /// 1 minus the value; _num means no ranking panel is open.
        /// </summary>
        public enum eRankingKind
        {
            Cast = 0,
            Friend,
            _num
        }
        /// <summary>
        /// Set by open_scroll when a panel opens and reset to _num by close_scroll once the close
        /// animation state is reached.
        /// </summary>
        private eRankingKind m_rankingKind = eRankingKind._num;
        public eRankingKind  rankingKind   { get { return m_rankingKind; } }

        /// <summary>
        /// How the friend list is scrolled to the player's row: centre on the row, or pin the list
        /// to its top or bottom end.
        /// </summary>
        private enum eRANKING_CENTERING_TYPE
        {
            TRANS = 0,
            TOP,
            BOTTOM
        }
        #endregion

        #region Character
        /// <summary>
        /// Zero means no character is loaded; any positive id has a requested asset bundle that
        /// must be unloaded before switching or on destroy.
        /// </summary>
        private int m_dollCharaId = 0;
        private GameObject m_doll = null;
        private Animator m_doll_animator = null;
        private Coroutine m_coroutine_set_character = null;
        /// <summary>
        /// Cleared when a new character load starts and set at the end of coroutine_set_character;
        /// wait_set_character polls it.
        /// </summary>
        private bool m_set_character_done = false;
        public  bool SetCharacterDone { get { return m_set_character_done; } }
        #endregion

        #region Banner
        /// <summary>
        /// Count of spawned banners, excluding anything else under the wrap object; capped at 10 by
        /// initialize_banner.
        /// </summary>
        private int m_banner_num = 0;
        /// <summary>
        /// Set by manual left/right presses and drags; auto_move_banner consumes it and restarts
        /// its longer initial wait.
        /// </summary>
        private bool m_reset_banner_move = false;
        private List<GameObject> m_banner = new List<GameObject>();
        /// <summary>
        /// m_lamp_base holds the spawned lamp objects and m_lamp the "banner_lamp/lamp" child of
        /// each, at the same indices as m_banner.
        /// </summary>
        private List<GameObject> m_lamp_base = new List<GameObject>();
        private List<Transform> m_lamp = new List<Transform>();
        private Coroutine m_auto_move_coroutine = null;
        #endregion

        #region Scroll
        /// <summary>
        /// Either the party prompt shown instead of the friend list, or nothing; rebuilt on each
        /// update_friend_ranking.
        /// </summary>
        private GameObject    m_rankingAddition  = null; // ランキングの追加UI
        private GameObject    m_rankingEventObj  = null; // スコアアタックイベントのウィンドウ
        /// <summary>
        /// Non-null while a switch or close coroutine runs; those coroutines null it themselves
        /// when they finish, which lets the next button press through.
        /// </summary>
        private Coroutine     m_scrollCoroutine  = null;
        /// <summary>
        /// Row of the local player in the friend grid; used as the centring target when the
        /// centering type is TRANS.
        /// </summary>
        private Transform     m_myRankingTransform = null; // フレンド、他ユーザーランキングに表示される自分
        private eRANKING_CENTERING_TYPE m_rankingCenteringType = eRANKING_CENTERING_TYPE.TRANS; // センタリングのタイプ
        #endregion
        #region CastRanking
        public  Animator rankingAnimator        { get { return m_rankingAnimator; } }
        /// <summary>
        /// Written by OnClickCastRankling before the cast ranking overlay is pushed, so the overlay
        /// can read which character was chosen.
        /// </summary>
        private int m_castRankingCharacterId = 0;
        public  int castRankingCharacterId                  { get { return m_castRankingCharacterId; } }
        #endregion

        #region Instance
        /// <summary>
        /// Set at the end of UiAwake and cleared first thing in UiOnDestroy; the static helpers
        /// check Exists before touching it.
        /// </summary>
        private static PorthosHome _instance = null;
        public  static PorthosHome Instance
        {
            get { return (_instance); }
            set
            {
                if (value != null)
                {
                }
                _instance = value;
            }
        }

        public static bool Exists { get { return (_instance != null); } }
        #endregion

        protected override void UiAwake()
        {
            // Base setup runs first so the window is ready before banners and panels are
            // configured.
            base.UiAwake();

            initialize_banner();

            // The tutorial button is hidden once every challenge tutorial flag is set.
            if (PorthosComm.networkData.CheckTutorialFlagChallengeAll())
            {
                m_tutorialRoot.SetActive(false);
            }

            // Both ranking panels start closed and the title shows the generic ranking text,
            // matching m_rankingKind starting at _num.
            m_friendRanking.root.SetActive(false);
            m_castRanking  .root.SetActive(false);
            set_ranking_title(eRankingKind._num);

            // 初期化情報はここまで

            if (PorthosComm.networkData.isFirstMissionClearAll)
            {
                // Shown while the first missions are unfinished; the object must have an Animator
                // among its children, since the result is used without a null check.
                m_firstInformation.SetActive(false);
            }
            else
            {
                m_firstInformation.SetActive(true);
                m_firstInformation.GetComponentInChildren<Animator>().SetBool("on", true);
            }

            // Published last, so static calls reach this window only after it is fully set up.
            Instance = this;
        }

        protected override void onStartPreparing()
        {
            // Re-centres on the first banner each time the window is prepared.
            reset_banner();

            // Preparation is reported complete only after the character model has finished
            // loading.
            StartCoroutine(wait_set_character());
        }

        protected override void UiOnDestroy()
        {
            // Cleared first so static callers stop reaching this window while its objects are
            // being destroyed.
            Instance = null;

            if (m_doll != null)
            {
                GameObject.Destroy(m_doll);
                m_doll = null;
            }
            // Releases the character's asset bundle request, mirroring the AddRequest made when it
            // was loaded.
            if (m_dollCharaId > 0)
            {
                unload_doll(m_dollCharaId);
            }

            if (m_banner.Count > 0)
            {
                foreach (GameObject banner in m_banner)
                {
                    GameObject.Destroy(banner);
                }
                m_banner.Clear();
            }

            // Destroying each lamp base also destroys its lamp child, so m_lamp only needs
            // clearing.
            if (m_lamp_base.Count > 0)
            {
                foreach (GameObject lamp in m_lamp_base)
                {
                    GameObject.Destroy(lamp.gameObject);
                }
                m_lamp_base.Clear();
            }
            m_lamp.Clear();

            // The score event window is created outside the panel roots, so it is destroyed by
            // hand.
            if (m_rankingEventObj != null)
            {
                GameObject.Destroy(m_rankingEventObj);
                m_rankingEventObj = null;
            }
        }

        /// <summary>
        /// Static entry points forward to the live window and do nothing when no home window
        /// exists.
        /// </summary>
        public static void ReflectParametersAtHome()
        {
            if (PorthosHome.Exists)
            {
                PorthosHome.Instance.reflect_parameters();
            }
        }

        public static void SetBadge()
        {
            if (PorthosHome.Exists)
            {
                PorthosHome.Instance.set_badge();
            }
        }

        public static void InitializeBanner()
        {
            if (PorthosHome.Exists)
            {
                PorthosHome.Instance.initialize_banner();
            }
        }

        /// <summary>
        /// バナー＞ボタン左押しイベント
        /// </summary>
        public void OnBannerButtonLeft()
        {
            // Banner objects are named with their index as two digits, so the centred object's
            // name parses back to its position in m_banner.
            UICenterOnChild center = m_bannerWrapObject.GetComponent<UICenterOnChild>();
            GameObject centeredObject = center.centeredObject;
            int banner_index = Convert.ToInt32(centeredObject.name);
            if (banner_index == 0)
            {
                // Wraps from the first banner to the last, e.g. with 4 banners index 0 goes to 3.
                banner_index = m_banner_num - 1;
            }
            else
            {
                banner_index--;
            }
            set_lamp(banner_index);
            center.CenterOn(m_banner[banner_index].transform);
            // Marks a manual move so the auto-advance timer restarts its full initial wait.
            m_reset_banner_move = true;
        }

        /// <summary>
        /// バナー＞ボタン右押しイベント
        /// </summary>
        public void OnBannerButtonRight()
        {
            on_banner_button_right();
            m_reset_banner_move = true;
        }

        /// <summary>
        /// Shared by the right button and the auto-advance loop; only the button path sets
        /// m_reset_banner_move, so auto moves keep the shorter repeat interval.
        /// </summary>
        void on_banner_button_right()
        {
            UICenterOnChild center = m_bannerWrapObject.GetComponent<UICenterOnChild>();
            GameObject centeredObject = center.centeredObject;
            int banner_index = Convert.ToInt32(centeredObject.name);
            // Wraps from the last banner back to the first, e.g. with 4 banners index 3 goes to 0.
            if (banner_index >= (m_banner_num - 1))
            {
                banner_index = 0;
            }
            else
            {
                banner_index++;
            }
            set_lamp(banner_index);
            center.CenterOn(m_banner[banner_index].transform);
        }

        /// <summary>
        /// ホームのボタンを有効化する
        /// </summary>
        public static void SetButtonEnable(bool in_enabled, bool in_not_fade = false)
        {
            if (PorthosHome.Exists)
            {
                // Enables or disables every button under the home window's object; in_not_fade is
                // passed through to Util.
                Util.SetEnableButtons(PorthosHome.Instance.gameObject, in_enabled, in_not_fade);
            }
        }

        /// <summary>
        /// キャラクタークリック時のイベント
        /// </summary>
        public void OnDollClick()
        {
            // The animator's "greeting" bool is set when the character is tapped; it is not
            // cleared here.
            if (m_doll_animator != null)
            {
                m_doll_animator.SetBool("greeting", true);
            }
        }

        public void OnPlayClick()
        {
            on_play_click(Home.ePlayMode.Normal);
        }

        public void OnEventPlayClick()
        {
            on_play_click(Home.ePlayMode.Event);
        }

        public void OnPressPlay()
        {
            // With the event dialog flag on, an event choice dialog is overlaid; otherwise normal
            // play goes straight to item selection and closes the home window.
            if (PorthosComm.Event.isOpenEventPlayDialog)
            {
                HomeManager.PushUiReq(m_dialogEventPrefab, Home.ePushUiAction.Overlay);
            }
            else
            {
                HomeManager.playMode = Home.ePlayMode.Normal;
                HomeManager.PushSelectItemUiReq(Home.ePushUiAction.ClosePreviousWindow);
            }
        }

        public void OnInvitationPlayClick()
        {
            HomeManager.Instance.StartInvitationPlay();
        }

        public void OnClickTutorial()
        {
            PuzzleTutorialManager.ChangePuzzleTutorial(PuzzleTutorialManager.eStartType.HomeButton);
        }

        public void OnClickMultiplay()
        {
            HomeManager.Instance.StartQuickPlay();
        }

        public void OnClickRoom()
        {
            RoomSequence.ChangeRoom();
        }

        public void SwitchRankingRival()
        {
            // Ignored while another ranking coroutine runs, so rapid taps cannot interleave open
            // and close animations.
            if (m_scrollCoroutine == null)
            {
                m_scrollCoroutine = StartCoroutine(switch_ranking(eRankingKind.Cast));
            }
        }

        public void SwitchRankingFriend()
        {
            if (m_scrollCoroutine == null)
            {
                m_scrollCoroutine = StartCoroutine(switch_ranking(eRankingKind.Friend));
            }
        }

        public void PlayFromHiroba(long in_hiroba_id, int in_rule_id)
        {
            HomeManager.Instance.PlayFromHiroba(in_hiroba_id, in_rule_id);
        }

        public void OnCloseRankingButton()
        {
            // Only acts when a panel is open and no ranking coroutine is running.
            if (m_rankingKind != eRankingKind._num && m_scrollCoroutine == null)
            {
                m_scrollCoroutine = StartCoroutine(close_ranking_button(m_rankingKind));
            }
        }

        public void OnClickEvent()
        {
            UiWindowFactory.OpenWebView(LocalizationManager.Get("MENU_EVENT"), PorthosComm.networkData.GetURL(NetworkData.eURL.Event));
        }

        public void OnClickInformation()
        {
            UiWindowFactory.OpenWebView(LocalizationManager.Get("MENU_INFO"), PorthosComm.networkData.GetURL(NetworkData.eURL.Information));
        }

        public void OnClickFriend()
        {
            // Friend and invite screens both need a party login first; partyLogin handles failure
            // with a dialog.
            StartCoroutine(partyLogin(false));
        }

        public void OnClickInvite()
        {
            StartCoroutine(partyLogin(true));
        }
        /// <summary>
        /// キャストランキングのキャラアイコンがクリックされた時
        /// </summary>
        /// <param name="in_num"></param>
        public void OnClickCastRankling(int in_num)
        {
            // in_num indexes the cast ranking character list, the same 0 to 4 slots filled by
            // update_cast_ranking.
            m_castRankingCharacterId = PorthosComm.networkData.castRankingInfo.ranking_character_id_list[in_num];

            HomeManager.PushUiReq(m_castRanking.rankingPrefab, Home.ePushUiAction.Overlay);
        }
        /// <summary>
        /// キャラランキングのヘルプボタンがクリックされた時
        /// </summary>
        public void OnClickCastRankingHelp()
        {
            UiWindowFactory.OpenWebView(LocalizationManager.Get("HOME_CAST_RANKING_HELP"), PorthosComm.networkData.GetCommonURL("cast_ranking_help"), "INFO_WINDOW_CLOSE_1");
        }

        public void OnClickGenericEventButton()
        {
            switch (PorthosComm.Event.eventType)
            {
            case  _GameDef.eEVENT_TYPE.COLLECTION :
                // Collection events open the collection box; every other event type starts event
                // play.
                GameObject prefab = HomeContainer.GetUiPrefab(Home.eUiPrefab.CollectionBox);
                HomeManager.PushUiReq(prefab, Home.ePushUiAction.Overlay);
                break;

            default:
                OnEventPlayClick();
                break;
            }
        }

        // フレンドリストのメニューからいいね連絡がきた時
        public void GrayoutHeart(int in_user_id)
        {
            // Searches only the plain friend grid, not the score event grid, and stops at the
            // first cell with the matching user id.
            foreach (Transform item in m_friendRanking.grid.GetChildList())
            {
                HomeFriendCell cell = item.GetComponent<HomeFriendCell>();
                if (cell.m_ref_data.user_id == in_user_id)
                {
                    cell.GrayoutHeart();
                    break;
                }
            }
        }

        void OnUiWindowWake()
        {
            // When the result screen has flagged a communication disconnect, the parameter refresh
            // is skipped.
            if (HomeResultManager.Exists && HomeResultManager.Instance.m_isCommDisconnect)
            {
                return;
            }

            HomeStatus.ReflectParameters();
        }

        void OnUiWindowSleep()
        {}

        private void reflect_parameters()
        {
            // Badges come first; the rest of the refresh depends on whether the party agreement
            // has been accepted.
            set_badge();

            // The agreement controls both whether the score event window is built and whether the
            // friend ranking shows players or the party prompt.
            bool noah_agree = NoahPartyManager.Instance.HasAgreedAgreement();

            // スコアアタックイベントチェックしてオープン処理へまつ
            if (noah_agree)
            {
                ranking_event_disp();
            }

            if (m_rankingKind != eRankingKind._num)
            {
                // Any open ranking panel is closed before its content is rebuilt; the close
                // coroutine is started and not waited on.
                StartCoroutine(close_scroll(m_rankingKind));
            }

            update_friend_ranking(noah_agree);

            update_cast_ranking();

            HomeHighscore.Set(PorthosComm.networkData.weeklyHighscore);

            // Only reloads when the current character id differs from the one on display.
            set_character(PorthosComm.currentCharaId, PorthosComm.currentCharacterBase.sprite_id);

            select_start_button();

            set_beginner_mission();
        }

        private void set_character(int in_charaId, int in_spriteId)
        {
            // A repeat call with the same id does nothing, so the model is not reloaded on every
            // refresh.
            if (m_dollCharaId != in_charaId)
            {
                m_set_character_done = false;
                // The old model is destroyed and its bundle released before the id changes, so the
                // unload targets the previous character.
                Util.SafeDestroy(ref m_doll);

                if (m_dollCharaId > 0)
                {
                    unload_doll(m_dollCharaId);
                }
                m_dollCharaId = in_charaId;

                if (m_coroutine_set_character != null)
                {
                    StopCoroutine(m_coroutine_set_character);
                }
                // Any earlier load still in progress is stopped, so only the latest character gets
                // instantiated.
                m_coroutine_set_character = StartCoroutine(coroutine_set_character(in_charaId, in_spriteId));
            }
        }

        private void unload_doll(int in_id)
        {
            // Queues the bundle unload and then runs the pending unloads at once.
            CommonContainer.AssetBundle.Character.UnloadRequest(in_id);
            AssetBundleManager.UnloadExec();
        }

        private IEnumerator coroutine_set_character(int in_charaId, int in_spriteId)
        {
            // Without CommonContainer no model or play sprites are set, but the name and done flag
            // are still updated.
            if (CommonContainer.Exists)
            {
                CommonContainer.AssetBundle.Character.AddRequest(in_charaId);
                // Waits until the bundle is loaded from storage or downloaded before instantiating
                // from it.
                yield return(StartCoroutine(AssetBundleManager.LoadStorageOrDownloadExec()));


                m_doll = CommonContainer.InstantiateCharacter(in_charaId);

                if (m_doll != null)
                {
                    // Parented with worldPositionStays false so the model takes the root's local
                    // layout instead of keeping its spawn position.
                    m_doll.transform.SetParent(m_charaRoot, false);
                    m_doll_animator = m_doll.GetComponent<Animator>();
                    if (m_doll_animator != null)
                    {
                        m_doll_animator.Play("character_mot_stay");
                    }
                }
                // The play button sprites follow the current character's sprite id.
                CommonContainer.SetSpriteName(m_playAdd, in_spriteId);
                CommonContainer.SetSpriteName(m_playMul, in_spriteId);
            }
            CharacterBase chara_base = PorthosComm.GetCharacterBase(in_charaId);
            m_charaName.text = chara_base.name;

            // Set at the end whether or not a model was created, so wait_set_character cannot
            // stall on a failed instantiate.
            m_set_character_done = true;
        }

        private void update_friend_ranking(bool in_noah_agree = true)
        {
            List<Transform> ranking_child_list = null;

            // Both grids are emptied first, because the list may go into either grid depending on
            // the event state.
            ranking_child_list = m_friendRanking.grid.GetChildList();
            foreach (Transform child in ranking_child_list)
            {
                m_friendRanking.grid.RemoveChild(child);
                GameObject.Destroy(child.gameObject);
            }

            if (m_friendRanking.gridScoreEvent != null)
            {
                ranking_child_list = m_friendRanking.gridScoreEvent.GetChildList();
                foreach (Transform child in ranking_child_list)
                {
                    m_friendRanking.gridScoreEvent.RemoveChild(child);
                    GameObject.Destroy(child.gameObject);
                }
            }

            // Rows from the list ends within which the view is pinned to the top or bottom instead
            // of centred on the player; the score event layout narrows both to 1.
            int ActualScrollStregth  = 2;
            int ActualScrollStregthB = 3;

            UIScrollView scView = m_friendRanking.scrollView;
            UIGrid       uiGrid = m_friendRanking.grid;

            // With the event active and the agreement accepted, cells go into the score event grid
            // and scroll view.
            if (in_noah_agree && PorthosComm.networkData.isFriendRankingEventEnable)
            {
                // scoreイベントがあるならそちらの方に詰める
                ActualScrollStregth  = 1;
                ActualScrollStregthB = 1;
                scView = m_friendRanking.scrollViewScoreEvent;
                uiGrid = m_friendRanking.gridScoreEvent;
            }

            // The previous party prompt, if any, is removed before deciding what to show this
            // time.
            if (m_rankingAddition != null)
            {
                GameObject.Destroy(m_rankingAddition);
                m_rankingAddition = null;
            }

            List<NetworkData.ranking_data_t> rankinglist = PorthosComm.networkData.weeklyScoreList;

            // An empty list only sets the rank text; no cells are created and the centering type
            // stays unchanged.
            if (rankinglist.Count == 0)
            {
                m_friendRanking.rankNum.text = "~~";
            }
            else if (!in_noah_agree)
            {
                // Without the agreement the player list is replaced by the party prompt inside the
                // friend root.
                m_rankingAddition = UiManager.Instance.Instantiate(m_rankingPartyPrefab, "home", m_friendRanking.root.transform);
                m_rankingFriendRankRoot.SetActive(false);
                m_rankingFriendNoFriend.SetActive(true);
            }
            else
            {
                m_rankingFriendRankRoot.SetActive(true);
                m_rankingFriendNoFriend.SetActive(false);
                int my_Rank           = 0;
                int my_rank_index     = 0;
                int index             = 0;
                // リストチェックして、クラウドから自分のランキング取得
                foreach (NetworkData.ranking_data_t item in rankinglist)
                {
                    // One cell per ranking entry, in list order, so a cell's grid position equals
                    // its index in the list.
                    GameObject go  = HomeContainer.CreateUi(m_rankingCellPrefab, uiGrid.transform);
                    HomeFriendCell script = go.GetComponent<HomeFriendCell>();
                    script.m_ref_data     = item;

                    // 設定情報を貼り替える
                    script.rankingKind = eRankingKind.Friend;

                    // The player's own row gets the current local name and character, overwriting
                    // those fields on the ranking entry the cell references.
                    if (item.user_id == PorthosComm.userData.user_id)
                    {
                        m_myRankingTransform     = go.transform;
                        script.isMyself          = true;
                        // 自分のリストの中身は差し替える
                        script.m_ref_data.name                 = PorthosComm.userData.name;
                        script.m_ref_data.use_character_id     = PorthosComm.userData.use_character_id;
                        my_Rank = item.ranking;
                        my_rank_index = index;
                    }
                    index++;
                }

                // With the default strengths 2 and 3 and 10 entries, player indices 0 and 1 give
                // TOP, 8 and 9 give BOTTOM, and 2 to 7 give TRANS; if the player is not in the
                // list, index 0 gives TOP and the rank text shows 0.
                m_rankingCenteringType = eRANKING_CENTERING_TYPE.TRANS;
                if (my_rank_index < ActualScrollStregth)
                {
                    m_rankingCenteringType = eRANKING_CENTERING_TYPE.TOP;
                }
                else if (my_rank_index > rankinglist.Count - ActualScrollStregthB)
                {
                    m_rankingCenteringType = eRANKING_CENTERING_TYPE.BOTTOM;
                }

                m_friendRanking.rankNum.text = my_Rank.ToString();

                // The invite entry is added after the loop so it lands below all players once the
                // grid repositions.
                HomeContainer.CreateUi(m_rankingFriendInvPrefab, uiGrid.transform);
                uiGrid.Reposition();
                scView.ResetPosition();
            }
        }

        private void update_cast_ranking()
        {
            // Both the normal and totalization labels get the same formatted term text.
            CastRankingInfo cast_info = PorthosComm.networkData.castRankingInfo;
            string term_text = string.Format(Localization.Get("HOME_CAST_RANKING_SPAN"), cast_info.term_str);
            m_castRanking.normalSpan.text = term_text;
            m_castRanking.totalizationSpan.text = term_text;

            // Fills exactly five icons from the first five entries of the rank and character id
            // lists.
            for (int index = 0; index < 5; index++)
            {
                cast_icon_t icon = m_castRanking.cast_icon_list[index];
                int rank = cast_info.now_ranking_list[index].rank;
                // A negative rank is shown as "--" inside the localized rank format.
                string rank_text = string.Format(Localization.Get("HOME_CAST_RANKING_RANK"), rank >= 0 ? rank.ToString() : "--");

                icon.rank.text = rank_text;
                // The atlas and sprite name come as one pair, so each icon can use a different
                // atlas.
                Framework.Generic.Pair<UIAtlas, string> sprite_data = CommonContainer.FindMiddleIconSpriteData(cast_info.ranking_character_id_list[index]);
                icon.sprite.atlas = sprite_data.first;
                icon.sprite.spriteName = sprite_data.second;
            }
        }

        /// <summary>
        /// Rebuilds the whole carousel from the network banner list; also callable later through
        /// the static InitializeBanner.
        /// </summary>
        private void initialize_banner()
        {
            // 念の為（オフラインで実行すると非アクティブなまま表示されない可能性有り）
            m_bannerRoot.SetActive(true);

            // Old banners, any other wrap children, lamps and the auto-advance coroutine are all
            // cleared before building, so repeated calls do not stack objects or timers.
            foreach (GameObject banner in m_banner)
            {
                GameObject.Destroy(banner);
            }
            m_banner.Clear();
            NGUITools.DestroyChildren(m_bannerWrapObject.transform);

            UIWrapContent banner_wrap = m_bannerWrapObject.GetComponent<UIWrapContent>();
            banner_wrap.SortAlphabetically();
            banner_wrap.WrapContent();
            m_bannerScrollView.ResetPosition();
            m_bannerScrollView.InvalidateBounds();
            UICenterOnChild center = m_bannerWrapObject.GetComponent<UICenterOnChild>();
            center.CenterOn(null);

            // Lamps are removed from the grid before being destroyed, so the grid's child list
            // does not keep stale entries.
            foreach (GameObject lamp in m_lamp_base)
            {
                m_lampGrid.RemoveChild(lamp.transform);
                GameObject.Destroy(lamp);
            }
            m_lamp_base.Clear();
            foreach (Transform lamp in m_lamp)
            {
                GameObject.Destroy(lamp);
            }
            m_lamp.Clear();
            m_lampGrid.repositionNow = true;
            m_lampGrid.Reposition();

            if (m_auto_move_coroutine != null)
            {
                StopCoroutine(m_auto_move_coroutine);
                m_auto_move_coroutine = null;
            }

            // ダミーを含めないバナーの数
            Transform   in_parent = m_bannerWrapObject.transform;
            // Counts only banners that pass UiBanner.IsActiveBanner.
            m_banner_num = 0;
            // APIで取得した情報から自分で生成
            foreach (BannerData banner_data in PorthosComm.networkData.bannerDataList)
            {
                if (UiBanner.IsActiveBanner(banner_data))
                {
                    GameObject uibanner = UiManager.Instance.Instantiate(m_bannerPrefab, "home", in_parent);
                    m_banner.Add(uibanner);
                    // Two-digit names ("00" to "09") make alphabetical sorting match index order
                    // and parse back with Convert.ToInt32 in the button handlers.
                    uibanner.name = m_banner_num.ToString("D2");
                    UiBanner bannser = uibanner.GetComponent<UiBanner>();
                    bannser.bannerData = banner_data;
                    ++m_banner_num;

                    // At most 10 banners are shown, which also keeps every name within two digits.
                    if (m_banner_num >= 10)
                    {
                        break;
                    }
                }
            }

            // With no active banner the whole banner area is hidden and no lamps, callbacks or
            // auto-advance are set up.
            if (m_banner_num <= 0)
            {
                // バナー無しで待機
                m_bannerRoot.SetActive(false);
                return;
            }

            UIWrapContent warap = m_bannerWrapObject.GetComponent<UIWrapContent>();
            UICenterOnChild center_w = m_bannerWrapObject.GetComponent<UICenterOnChild>();
            warap.SortAlphabetically();
            warap.WrapContent();
            m_bannerScrollView.ResetPosition();
            m_bannerScrollView.InvalidateBounds();
            // After sorting, child 0 is the "00" banner, so the carousel starts on the first
            // banner.
            center_w.CenterOn(in_parent.GetChild(0));

            Transform lampgrid = m_lampGrid.transform;
            // One lamp per banner, so lamp index i matches m_banner index i.
            for (int index = 0 ; index < m_banner_num ; ++index)
            {
                GameObject lamp = UiManager.Instance.Instantiate(m_lampPrefab, "home", lampgrid);
                m_lamp_base.Add(lamp);
                Transform lamp_child = lamp.transform.Find("banner_lamp/lamp");
                m_lamp.Add(lamp_child);
            }
            m_lampGrid.repositionNow = true;
            m_lampGrid.Reposition();
            set_lamp(0);

            // Centring by drag or code relights the lamps, and any drag counts as a manual move
            // for the auto-advance timer.
            center_w.onCenter = on_center_banner;
            m_bannerScrollView.onDragStarted = on_drag_started;

            m_auto_move_coroutine = StartCoroutine(auto_move_banner());
        }

        private void on_center_banner(GameObject obj)
        {
            // Matches by name against m_banner; a centred object not in the list yields -1, which
            // leaves every lamp off.
            int index = m_banner.FindIndex(
                (GameObject    d)
                =>
                {
                    return (d.name == obj.name);
                }
                );
            set_lamp(index);
        }

        private void on_drag_started()
        {
            m_reset_banner_move = true;
        }

        /// <summary>
        /// Lights only the lamp at lamp_num and turns off any other lit lamp; an index outside the
        /// list turns them all off.
        /// </summary>
        private void set_lamp(int lamp_num)
        {
            int index = 0;
            foreach (Transform lamp in m_lamp)
            {
                GameObject go = lamp.gameObject;
                if (index == lamp_num)
                {
                    go.SetActive(true);
                }
                else if (go.activeSelf)
                {
                    go.SetActive(false);
                }
                index++;
            }
        }

        /// <summary>
        /// Does nothing when no banners were built.
        /// </summary>
        private void reset_banner()
        {
            if (m_banner.Count > 0)
            {
                UICenterOnChild center = m_bannerWrapObject.GetComponent<UICenterOnChild>();
                center.CenterOn(m_banner[0].transform);
            }
        }

        /// <summary>
        /// Advances the carousel first after 5 seconds of unscaled time and then every 3 seconds; a
        /// manual move breaks the inner loop so the next advance waits the full 5 seconds again.
        /// </summary>
        private IEnumerator auto_move_banner()
        {
            while (true)
            {
                float wait_time = 5.0f;
                while (true)
                {
                    // Checked before each frame wait, so a manual move is noticed within one
                    // frame.
                    if (m_reset_banner_move)
                    {
                        m_reset_banner_move = false;
                        break;
                    }
                    yield return(new WaitForEndOfFrame());
                    // Unscaled time keeps the carousel moving when the game's time scale is
                    // changed.
                    wait_time -= Time.unscaledDeltaTime;
                    if (wait_time <= 0.0f)
                    {
                        on_banner_button_right();
                        wait_time = 3.0f;
                    }
                }
            }
        }

        /// <summary>
        /// Tapping the open panel's button closes it; otherwise the other panel, if open, closes
        /// first and the requested one opens.
        /// </summary>
        private IEnumerator switch_ranking(eRankingKind in_kind)
        {
            if ((m_rankingKind == in_kind))
            {
                yield return(StartCoroutine(close_ranking_button(in_kind)));
                yield break;
            }

            // The score event window is hidden during the animation and shown again only for the
            // friend panel.
            if (m_rankingEventObj != null)
            {
                m_rankingEventObj.SetActive(false);
            }

            if (m_rankingKind != eRankingKind._num)
            {
                // Closes the other kind: for in_kind Friend (1) this closes Cast (0), and for Cast
                // it closes Friend.
                yield return(StartCoroutine(close_scroll((eRankingKind)(1 - (int)in_kind))));
            }

            set_ranking_title(in_kind);
            yield return(StartCoroutine(open_scroll(in_kind)));

            // Cleared before the event window is shown, once the open animation has completed.
            m_scrollCoroutine = null;

            if (in_kind == eRankingKind.Friend && m_rankingEventObj != null)
            {
                m_rankingEventObj.SetActive(true);
            }
        }

        /// <summary>
        /// Hides the event window during the close and shows it again afterwards, if one exists.
        /// </summary>
        private IEnumerator close_ranking_button(eRankingKind in_kind)
        {
            if (m_rankingEventObj != null)
            {
                m_rankingEventObj.SetActive(false);
            }
            yield return(StartCoroutine(close_scroll(in_kind)));

            set_ranking_title(eRankingKind._num);
            m_scrollCoroutine = null;

            if (m_rankingEventObj != null)
            {
                m_rankingEventObj.SetActive(true);
            }
        }

        /// <summary>
        /// m_rankingKind is set before the animation so other code sees the panel as open at once.
        /// </summary>
        private IEnumerator open_scroll(eRankingKind in_kind)
        {
            m_rankingKind = in_kind;
            m_rankingAnimator.SetBool("open", true);
            // Waits frame by frame until layer 0 enters a state tagged "open" before filling the
            // panel.
            while (!m_rankingAnimator.GetCurrentAnimatorStateInfo(0).IsTag("open"))
            {
                yield return null;
            }

            if (in_kind == eRankingKind.Friend)
            {
                yield return(StartCoroutine(open_scroll_friend()));
            }
            else
            {
                open_scroll_cast();
            }
        }

        /// <summary>
        /// Activates the list so its layout can be computed, keeps it transparent for the frames it
        /// needs to reposition, then reveals it.
        /// </summary>
        private IEnumerator open_scroll_friend()
        {
            // 正確なリストを算出するためにリスト表示
            m_friendRanking.root.SetActive(true);

            UIGrid       uiGrid   = m_friendRanking.grid;
            UIScrollView scrollview = m_friendRanking.scrollView;

            if (NoahPartyManager.Instance.HasAgreedAgreement() && PorthosComm.networkData.isFriendRankingEventEnable)
            {
                // scoreイベントがあるならそちらの方に詰める
                uiGrid   = m_friendRanking.gridScoreEvent;
                scrollview = m_friendRanking.scrollViewScoreEvent;
            }

            // Transparent while scrolling into place so the jump is not seen.
            scrollview.GetComponent<UIPanel>().alpha = 0.0f;

            // One frame lets the grid's layout settle before the scroll position is computed.
            yield return null;

            scrollview.ResetPosition();
            if (m_rankingCenteringType == eRANKING_CENTERING_TYPE.TRANS)
            {
                UICenterOnChild center = uiGrid.gameObject.GetComponent<UICenterOnChild>();
                // A very high spring strength makes the centring snap almost at once; setting it
                // back to 0 afterwards stops the spring from pulling the list back when dragged.
                center.springStrength = 100000.0f;
                center.CenterOn(m_myRankingTransform);
                center.springStrength = 0.0f;
            }
            else
            {
                // Drag amount 0 pins the list to its top and 1 to its bottom.
                float value = 0.0f;
                if (m_rankingCenteringType == eRANKING_CENTERING_TYPE.BOTTOM)
                {
                    value = 1.0f;
                }
                scrollview.SetDragAmount(0.0f, value, false);
            }

            yield return null;

            scrollview.GetComponent<UIPanel>().alpha = 1.0f;
        }

        private void open_scroll_cast()
        {
            m_castRanking.root.SetActive(true);

            CastRankingInfo cast_info = PorthosComm.networkData.castRankingInfo;
            // Status 1 shows the normal ranking view; any other value shows the totalization view.
            if (cast_info.status == 1)
            {
                m_castRanking.normalRoot.SetActive(true);
                m_castRanking.totalizationRoot.SetActive(false);
            }
            else
            {
                m_castRanking.normalRoot.SetActive(false);
                m_castRanking.totalizationRoot.SetActive(true);
            }
        }

        /// <summary>
        /// Hides the panel content at once, then waits for the animator to reach a state tagged
        /// "close" before marking no panel open.
        /// </summary>
        private IEnumerator close_scroll(eRankingKind in_kind)
        {
            if (in_kind == eRankingKind.Friend)
            {
                m_friendRanking.root.SetActive(false);
            }
            else
            {
                m_castRanking.root.SetActive(false);
            }
            m_rankingAnimator.SetBool("close", true);
            while (!m_rankingAnimator.GetCurrentAnimatorStateInfo(0).IsTag("close"))
            {
                yield return null;
            }
            // Reset only after the close animation is reached, so m_rankingKind stays on the old
            // kind while closing.
            m_rankingKind = eRankingKind._num;
        }

        /// <summary>
        /// Pushes every home badge state from the cached network data; called from
        /// reflect_parameters and the static SetBadge.
        /// </summary>
        private void set_badge()
        {
            NetworkData networkData = PorthosComm.networkData;

            // プレゼント
            m_mailBadge.SetNumber(networkData.presentNum);

            // 招待バッジ
            m_invitationBadge.SetNumber(networkData.invitationNum);

            // リスバッジ数
            List<CharacterData>  charas_data = PorthosComm.networkData.ownCharacterDataList;

            // キャラ設定も新規のチュートリアルが出てなければ
            bool cast_new = !networkData.CheckTutorialFlag(_GameDef.eTUTORIAL_FLAG_TYPE.CHARACTER_MAIN)
                         || (!networkData.CheckTutorialFlag(_GameDef.eTUTORIAL_FLAG_TYPE.CHARACTER_SUB) && charas_data.Count > 1);

            // 新規取得キャラがいる場合
            if (!cast_new)
            {
                // Each later check runs only while cast_new is still false: new characters, then
                // new stories, then characters whose level cap can be opened.
                cast_new = charas_data.Exists(
                    (CharacterData d)
                    =>
                    {
                        return (d.new_flg == 1);
                    });
            }

            // 新規ストーリ所持キャラがいる場合
            if (!cast_new)
            {
                cast_new = charas_data.Exists(
                    (CharacterData d)
                    =>
                    {
                        return (d.new_story_flg == 1);
                    });
            }

            // レベルキャップ開放可能キャラがいる場合
            if (!cast_new)
            {
                cast_new = charas_data.Exists(
                    (CharacterData d)
                    =>
                    {
                        return (d.level_cap.put_on == 1);
                    });
            }

            // The two ranking badges below are switched off on every call.
            m_castListBadge.SetNotice(cast_new);

            // ガシャバッジ数
            m_gachaBadge.SetNotice(!networkData.CheckTutorialFlag(_GameDef.eTUTORIAL_FLAG_TYPE.HOME_GACHA) || PorthosComm.networkData.isGachaBadgeActive);

            // シマリスバッジ数
            m_playBadge.SetNotice(!networkData.CheckTutorialFlag(_GameDef.eTUTORIAL_FLAG_TYPE.HOME_ITEM));

            // ご依頼バッジ数
            m_orderBadge.SetNotice(networkData.orderNum > 0 || networkData.isNewLimitedMission || !networkData.CheckTutorialFlag(_GameDef.eTUTORIAL_FLAG_TYPE.MISSION_FIRST));

            // リスランキングバッジ数
            m_castRankingBadge.SetNotice(false);

            // フレランキングバッジ数
            m_friendRankingBadge.SetNotice(false);

            // デイリーミッションボーナス
            m_dailyMissionBonus.SetActive(networkData.isDailyMissionBonus);

            // パーティバッジ数
            m_partyBadge.SetNotice(PorthosComm.networkData.partyFriendRequestNum > 0 || PorthosComm.networkData.newFriendNum > 0);

            // ポイントショプバッジ数
            m_pointShopBadgeObj.SetActive(networkData.isPointShopNewItem);

            // ハウスバッジ数
            m_roomBadge.SetNotice(networkData.isRoomNewItem);
        }

        /// <summary>
        /// The start button is shown on every call; the shared event button is shown for collection
        /// or travel events when the event base sets icon_flg above 0, and the invitation button
        /// while invitations are pending.
        /// </summary>
        private void select_start_button()
        {
            // スタートボタン
            bool is_active_StartButton = true;

            // イベントアイコン
            bool is_active_EventButton = false;

            // 招待可能
            bool is_active_InvitaionButton = false;

            bool is_active_EventButton2 = false;

            if (PorthosComm.networkData.eventBase.icon_flg > 0)
            {
                switch (PorthosComm.Event.eventType)
                {
                case _GameDef.eEVENT_TYPE.COLLECTION:
                    is_active_EventButton   = true;
                    break;

                case _GameDef.eEVENT_TYPE.TRAVEL:
                    is_active_EventButton2  = true;
                    break;

                default:
                    break;
                }
            }

            if (PorthosComm.networkData.invitationNum > 0)
            {
                is_active_InvitaionButton = true;
            }

            m_playButton          .SetActive(is_active_StartButton);
            // Both event types share one button; OnClickGenericEventButton later routes by event
            // type.
            m_genericEventButton  .SetActive(is_active_EventButton || is_active_EventButton2);
            if (m_genericEventButton.activeSelf)
            {
                // The decoration is activated only when the button ended up visible.
                HomeEventBtnDeco deco = m_genericEventButton.GetComponent<HomeEventBtnDeco>();
                deco.Activate();
            }
            m_playInvitationButton.SetActive(is_active_InvitaionButton);
        }

        /// <summary>
        /// While beginner missions are incomplete, shows the lowest-id mission: either its cleared
        /// text or its target and prize.
        /// </summary>
        private void set_beginner_mission()
        {
            if (!PorthosComm.networkData.isBeginnerMissionComplete)
            {
                m_beginnerMissionRoot.SetActive(true);

                // ミッションIDが若い方を残す
                List<MissionData>  TargetList = PorthosComm.networkData.beginnerMissionList;
                // Sorts the list object returned by beginnerMissionList in place by ascending id;
                // the list must hold at least one mission, since index 0 is read next.
                TargetList.Sort((MissionData a, MissionData b) =>
                                { return a.id - b.id; }
                                );

                MissionData d = TargetList[0];

                // クリア済みか
                if (d.is_clear == 1)
                {
                    m_beginnerMissionLabel.text = LocalizationManager.Get("HOME_BEGINNER_TODAY_CLEAR");

                    // 非表示にする
                    m_beginnerBonusObj.SetActive(false);
                }
                else
                {
                    // The target value is formatted with thousands separators, e.g. 12000 becomes
                    // "12,000".
                    m_beginnerMissionLabel.text = string.Format(LocalizationManager.Get("HOME_BEGINNER_MISSION_TARGET"), d.clear_value.ToString("#,0"));

                    // 表示する
                    m_beginnerBonusObj.SetActive(true);
                    // The prize type and id are mapped to a sprite name for the bonus icon.
                    m_beginnerBonusIcon.spriteName = HomeStatics.PrizeNameToSpriteName((_GameDef.ePRIZE_TYPE)d.prize_type, d.prize_id);
                    m_beginnerBonusAmount.text = string.Format(LocalizationManager.Get("HOME_BEGINNER_MISSION_BONUS"), d.prize_num.ToString());
                }
            }
            else
            {
                m_beginnerMissionRoot.SetActive(false);
            }
        }

        /// <summary>
        /// クエストを開始する
        /// </summary>
        /// <param name="in_play_mode"></param>
        private void on_play_click(Home.ePlayMode in_play_mode)
        {
            // Sets the play mode and event type on HomeManager before any screen is pushed, so the
            // next screen can read them.
            HomeManager.playMode  = in_play_mode;
            _GameDef.eEVENT_TYPE event_type = _GameDef.eEVENT_TYPE.NONE;

            if (in_play_mode == Home.ePlayMode.Event)
            {
                event_type = PorthosComm.Event.eventType;
            }
            HomeManager.eventType = event_type;

            // Travel events go to their stage select; normal play and every other event type go to
            // item selection, both closing the home window.
            switch (event_type)
            {
            case _GameDef.eEVENT_TYPE.TRAVEL:
                HomeManager.PushUiReq(HomeContainer.GetUiPrefab(Home.eUiPrefab.TravelEventStageSelect), Home.ePushUiAction.ClosePreviousWindow);
                break;

            default:
                HomeManager.PushSelectItemUiReq(Home.ePushUiAction.ClosePreviousWindow);
                break;
            }
        }

        /// <summary>
        /// Rebuilds the score event window from scratch, creating it only while the friend ranking
        /// event is enabled.
        /// </summary>
        private void ranking_event_disp() {
            if (m_rankingEventObj != null)
            {
                GameObject.Destroy(m_rankingEventObj);
                m_rankingEventObj = null;
            }

            if (PorthosComm.networkData.isFriendRankingEventEnable)
            {
                m_rankingEventObj = HomeContainer.CreateUi(m_eventCell, m_eventRoot);
                EventTheatherWeekCell cell = m_rankingEventObj.GetComponent<EventTheatherWeekCell>();
                cell.ev_data = PorthosComm.networkData.friendRankingEventData;
            }
        }

        /// <summary>
        /// Any kind other than Cast or Friend, including _num, shows the generic ranking title.
        /// </summary>
        private void set_ranking_title(eRankingKind in_kind)
        {
            string text_key = "HOME_RANKING";
            switch (in_kind)
            {
            default :
                break;

            case eRankingKind.Cast :
                text_key = "HOME_CAST_RANKING";
                break;

            case eRankingKind.Friend :
                text_key = "HOME_FRIEND_RANKING";
                break;
            }

            m_rankingTitle.text = LocalizationManager.Get(text_key);
        }

        /// <summary>
        /// Started from onStartPreparing; polls each frame until the character load sets its done
        /// flag.
        /// </summary>
        private IEnumerator wait_set_character()
        {
            while (!SetCharacterDone)
            {
                yield return(null);
            }

            // Tells the window system this window has finished preparing.
            selfPrepared = true;
        }

        /// <summary>
        /// Logs in and checks the agreement, then shows a failure dialog and waits for it, or
        /// pushes the friend or invite overlay.
        /// </summary>
        private IEnumerator partyLogin(bool isInvite)
        {
            yield return StartCoroutine(NoahPartyManager.Instance.Coroutine_LoginAndAgreedAgreement(true));

            // After a failed login no overlay is pushed, only the confirmation dialog.
            if (NoahPartyManager.isNoahReady == false) {
                UiDialogHandle handle = UiDialogFactory.OpenConfirmation("PARTY_LOGIN_TITLE", "PARTY_LOGIN_FAILED");
                yield return StartCoroutine(handle.WaitForResponse());
            }
            else
            {
                if (isInvite)
                {
                    HomeManager.PushUiReq(m_partyFriendInvitePrefab, Home.ePushUiAction.Overlay);
                }
                else
                {
                    HomeManager.PushUiReq(m_partyFriendPrefab, Home.ePushUiAction.Overlay);
                }
            }

            // One extra frame before the coroutine ends in both branches.
            yield return null;
        }
    }
}
