/*
 * Holds the client's copy of account, stamina, ranking, character, mission, event, tutorial, URL
 * and badge state, as returned by the game server. Each server response type has its own `Set`
 * overload that copies the relevant fields into private members. Most overloads then call
 * `HomeStatus.ReflectParameters`, `HomeStatus.ReflectStamina` or `PorthosHome.SetBadge`, so those
 * see the new values. Other code reads the state through the properties, most of which return live
 * references rather than copies. Some reads depend on call order: `Set(GameGameClearResponse)`
 * chooses its event data from the type stored by the preceding `Set(GameGameStartResponse)`.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Telrorex.Network;
using Framework;
using UnityEngine;

// クライアント内でのデータ保持とアクセス用クラス
namespace Telrorex
{
    /// <summary>
    /// One instance owns all of this state. Lists are cleared and refilled in place, while most
    /// response objects (user data, stamina, event base) have their reference replaced outright.
    /// </summary>
    public class NetworkData
    {
        /// <summary>
        /// Tutorial selection data. The array defaults stay in effect until
        /// `Set(GameLoginResponse)` and `Set(GameTutorialStartResponse)` overwrite them with server
        /// arrays.
        /// </summary>
        public class tutorial_data_t
        {
            public int[] m_selectableCharaArray = { 1, 1, 1, 1, 1 };
            public int[] m_useCharaArray = { 1, 16, 14, 3, 10 };
            /// <summary>
            /// Keyed by tutorial flag type. It is rebuilt on each tutorial start response.
            /// </summary>
            public Dictionary<GameDef.eTUTORIAL_FLAG_TYPE, PrizeData> m_prizeDataDict = new Dictionary<GameDef.eTUTORIAL_FLAG_TYPE, PrizeData>();
        }
        /// <summary>
        /// Per-play snapshot taken from the game start response. It is immutable apart from
        /// `rouletteScoreList`, and a fresh instance replaces the previous one on every game start.
        /// </summary>
        public class game_start_data_t
        {
            private string m_stageDefFile;
            private List<int> m_rouletteScoreList = new List<int>();

            /// <summary>
            /// Starts as an empty array rather than null, so code that iterates `specialPieceArray`
            /// before any game start sees no pieces.
            /// </summary>
            private PieceParam.eSpecialKindID[] m_specialPieceArray = new PieceParam.eSpecialKindID[0];

            /// <summary>
            /// Stays `NONE` unless the response names one of the four event types handled in the
            /// constructor. `Set(GameGameClearResponse)` switches on this value.
            /// </summary>
            private GameDef.eEVENT_TYPE m_playingEventType;

            private CollectionEventDropRate m_collectionEventDropRate;
            private GameDef.ePRE_RELEASE_EVENT_ROUND m_currentPrereleaseEventRound;
            private TravelEventStageData m_travelEventStageData;

            private SpecialStageEffects m_specialStageEffects;
            private bool m_isCurtainCallByRestTime = false;
            private bool m_isSwipeSignEnabled = false;

            /// <summary>
            /// Maps room item parameter types to their bonus value. Only types that are defined
            /// members of the enum are ever stored.
            /// </summary>
            private Dictionary<RoomDef.eItemParamType, int> m_roomImpactDict = new Dictionary<RoomDef.eItemParamType, int>();

            /// <summary>
            /// Used for the initial instance held by `NetworkData` before any game start, so the
            /// getters return defaults (null, empty, false) instead of failing on a null holder.
            /// </summary>
            public game_start_data_t()
            {
            }

            /// <summary>
            /// Copies the stage and roulette data, filters the special pieces, records
            /// event-specific data and builds the room bonus table. Each event payload field is
            /// read only for its matching event type, so the other payloads stay null or default.
            /// </summary>
            public game_start_data_t(GameGameStartResponse in_response)
            {
                m_stageDefFile = in_response.stage_def;
                m_rouletteScoreList = new List<int>(in_response.last_bonus_roulette_list);
                // Only `TimePlus`, `MagnetBomb` and `Pinball` are kept. Any other value in
                // `sp_list`, including numbers with no enum member, is silently dropped. For
                // example, a list holding `TimePlus`, an unlisted kind and `Pinball` yields a
                // two-element array.
                List<PieceParam.eSpecialKindID> list = new List<PieceParam.eSpecialKindID>();
                foreach (int num in in_response.sp_list)
                {
                    PieceParam.eSpecialKindID eSpecialKindID = (PieceParam.eSpecialKindID)num;
                    switch (eSpecialKindID)
                    {
                        case PieceParam.eSpecialKindID.TimePlus:
                        case PieceParam.eSpecialKindID.MagnetBomb:
                        case PieceParam.eSpecialKindID.Pinball:
                            list.Add(eSpecialKindID);
                            break;
                        default:
                            break;
                    }
                }
                m_specialPieceArray = list.ToArray();
                GameDef.eEVENT_TYPE eventType = (GameDef.eEVENT_TYPE)in_response.event_type;
                // Reset to `NONE` first, so an event type not covered by the switch leaves no
                // event active for this play.
                m_playingEventType = GameDef.eEVENT_TYPE.NONE;
                switch (eventType)
                {
                    case GameDef.eEVENT_TYPE.COLLECTION:
                    // Collection and prize-drop events share the drop-rate payload. Only
                    // `COLLECTION` gets an event base update in `Set(GameGameClearResponse)`.
                    case GameDef.eEVENT_TYPE.PRIZE_DROP:
                        m_playingEventType = eventType;
                        m_collectionEventDropRate = in_response.collection_event_drop_rate;
                        break;
                    case GameDef.eEVENT_TYPE.PRE_RELEASE:
                        m_playingEventType = eventType;
                        // The server's integer round number is cast straight to the enum without a
                        // range check.
                        m_currentPrereleaseEventRound = (GameDef.ePRE_RELEASE_EVENT_ROUND)in_response.pre_release_event_status.round;
                        break;
                    case GameDef.eEVENT_TYPE.TRAVEL:
                        m_playingEventType = eventType;
                        m_travelEventStageData = in_response.travel_stage_data;
                        break;
                }
                m_specialStageEffects = in_response.sp_stage_effects;
                // Server flags arrive as integers, and any positive value counts as true.
                m_isCurtainCallByRestTime = (in_response.curtain_call_for_review > 0);
                m_isSwipeSignEnabled = (in_response.is_enable_swipe_guide > 0);
                m_roomImpactDict.Clear();
                // With no bonus list in the response, the table stays empty and every lookup falls
                // back.
                if (in_response.room_item_bonus_list != null)
                {
                    // Gathers the defined enum values so that integer types from the server can be
                    // checked against them before casting.
                    List<RoomDef.eItemParamType> item_param_type_value_list = new List<RoomDef.eItemParamType>();

                    foreach (RoomDef.eItemParamType item_param_type in Enum.GetValues(typeof(RoomDef.eItemParamType)))
                    {
                        item_param_type_value_list.Add(item_param_type);
                    }

                    Array.ForEach(in_response.room_item_bonus_list, (RoomItemParameter param) =>
                    {
                        // An undefined type number is skipped, so no out-of-range enum key enters
                        // the dictionary.
                        if (item_param_type_value_list.Exists((RoomDef.eItemParamType value) => (int)value == param.type))
                        {
                            RoomDef.eItemParamType key = (RoomDef.eItemParamType)param.type;
                            // On a duplicate type the first entry wins. Given entries (type 2,
                            // param 5) and then (type 2, param 9), the table keeps 5.
                            if (!m_roomImpactDict.ContainsKey(key))
                            {
                                m_roomImpactDict.Add(key, param.param);
                            }
                        }
                    });
                }
            }

            public string stageDefFile
            {
                get { return m_stageDefFile; }
            }

            public List<int> rouletteScoreList
            {
                get { return m_rouletteScoreList; }
                set { m_rouletteScoreList = value; }
            }

            public PieceParam.eSpecialKindID[] specialPieceArray
            {
                get { return m_specialPieceArray; }
            }

            public GameDef.eEVENT_TYPE playingEventType
            {
                get { return m_playingEventType; }
            }

            public CollectionEventDropRate collectionEventDropRate
            {
                get { return m_collectionEventDropRate; }
            }

            public GameDef.ePRE_RELEASE_EVENT_ROUND currentPrereleaseEventRound
            {
                get { return m_currentPrereleaseEventRound; }
            }

            public TravelEventStageData travelEventStageData
            {
                get { return m_travelEventStageData; }
            }

            // リリース情報が正しく取れない場合の回避用
            public int specialBgAnimId
            {
                // Returns 0 when the response carried no special stage effects.
                get { return (m_specialStageEffects != null) ? m_specialStageEffects.bg_id : 0; }
            }

            public string specialBgAnimBgmNormal
            {
                get { return m_specialStageEffects.bgm; }
            }

            public string specialBgAnimBgmFever
            {
                get { return m_specialStageEffects.bgm_fever; }
            }

            public bool isCurtainCallByRestTime
            {
                get { return m_isCurtainCallByRestTime; }
            }

            public bool isSwipeSignEnabled
            {
                get { return m_isSwipeSignEnabled; }
            } 

            /// <summary>
            /// Looks the type up in the room bonus table, passing 0 as the fallback value.
            /// </summary>
            public int GetRoomImpactParam(RoomDef.eItemParamType in_itemParamType)
            {
                int value = Util.GetDictValue(m_roomImpactDict, in_itemParamType, 0);
                return value;
            }
        }

        /// <summary>
        /// One row of a ranking table, built by `SetRankingData` from the server's column arrays.
        /// </summary>
        public class ranking_data_t
        {
            public int user_id;
            public long score;
            public int ranking;
            public string name;
            public int use_character_id;
            public int time_till_present;
            public int ranking_tbl_set_award_id;

            /// <summary>
            /// Passes the stored name through `FontUtil.ReplaceUndrawable` with '?' as the
            /// replacement character, for glyphs the given font can't draw. The stored name itself
            /// is left unchanged.
            /// </summary>
            public string GetName(Font in_font)
            {
                return FontUtil.ReplaceUndrawable(in_font, name, '?');
            }
        }

        /// <summary>
        /// Login bonuses wait in two queues until they are dequeued. `Set(GameHomeResponse)`
        /// appends to the queues without clearing them, so unconsumed entries stay ahead of newly
        /// added ones.
        /// </summary>
        public class login_bonus_t
        {
            public Queue<LoginBonus> normalQueue = new Queue<LoginBonus>();
            public Queue<LoginBonus> specialQuene = new Queue<LoginBonus>();

            public bool isExist
            {
                // True while either queue still holds an entry.
                get { return (normalQueue.Count > 0 || specialQuene.Count > 0); }
            }
        }

        public enum eURL
        {
            GachaLineup,
            ShopLicenseInfo,
            Help,
            UserAgreement,
            Information,
            Event,
            Contact,
            RightsExpression,
            Credit,
            HowToMakeFriend,
            HowToPlayHiroba,
            BannerRoot,
        }

        private UserData user_data = new UserData();
        private StaminaData stamina_data = new StaminaData();
        private List<ranking_data_t> weekly_score_data = new List<ranking_data_t>();
        private List<ranking_data_t> rival_score_data = new List<ranking_data_t>();
        private FriendRankingEventData friend_ranking_event = new FriendRankingEventData();
        private WeeklyRankingReset weekly_rank_reset_data = new WeeklyRankingReset();
        private List<CharacterData> own_character_data_list = new List<CharacterData>();
        private PickupOrderData pickup_order_data = new PickupOrderData();
        private bool is_takeover_button_active;
        private long weekly_highscore;
        private int skill_up_ticket;
        private int order_num;
        private int present_num;
        private int invitation_num;
        private GameExtension game_extension = new GameExtension();
        private HomeInformation home_information = new HomeInformation();
        private login_bonus_t login_bonus = new login_bonus_t();
        private int reload_time_friend;
        private bool is_coin_sale;
        private bool is_cp_sale;
        private bool is_heart_sale;
        private bool is_party_hiroba_end;
        private bool is_daily_mission_bonus;
        private bool is_update_friend;
        private List<AwardBase> award_base_list = new List<AwardBase>();
        private EventBase m_eventBase = new EventBase();
        private List<int> enable_character_id_list = new List<int>();
        private List<BannerData> banner_data_list = new List<BannerData>();
        private CharacterGet present_character_get = new CharacterGet();
        private RoomItemGet present_room_item_get = new RoomItemGet();
        private int party_friend_request_num = 0;
        private int new_friend_num = 0;
        private int party_hiroba_update_num = 0;
        private List<MissionData> beginner_mission_list = new List<MissionData>();
        private bool is_beginner_mission_complete;
        private bool is_first_mission_clear_all;
        /// <summary>
        /// Named URLs from the login response, read through `GetCommonURL`.
        /// </summary>
        private Dictionary<string, string> url_data = new Dictionary<string, string>();
        /// <summary>
        /// Sized to the number of `eURL` members and indexed by the enum value. Entries are null
        /// until `Set(CommonGetUrlResponse)` fills every slot.
        /// </summary>
        private string[] URLs = new string[Enum.GetNames(typeof(eURL)).Length];
        private List<int> first_mission_clear_list = new List<int>();
        private bool is_new_limited_mission;
        private bool is_gacha_badge_active;
        private CastRankingInfo cast_ranking_info = new CastRankingInfo();
        private bool is_point_shop_new_item = false;	//ポイントショップ新着アイテムフラグ
        private int _lastGachaExecPlayId;
        private bool is_room_new_item = false;			//ゲームルーム新着アイテムフラグ
        private GameGachaExecResponse _lastGachaExecResponse;

        private tutorial_data_t tutorial_data = new tutorial_data_t();
        private game_start_data_t game_start_data = new game_start_data_t();

        private List<MedalBoxData> recovery_event_medal_box_list = new List<MedalBoxData>();
        /// <summary>
        /// Left at 0 unless the home response reports an unopened play with at least one box.
        /// </summary>
        private int recovery_event_medal_box_need_cp;
        //↓使用中
        private bool is_closed;
        private string url_refund_ios = string.Empty;
        private string url_refund_android = string.Empty;
        private string url_notice = string.Empty;
        /// <summary>
        /// Clears and refills the same list instance, so any reference already taken from
        /// `enableCharacterIdList` sees the new contents.
        /// </summary>
        private void set_enableCharacterIdList(int[] in_list)
        {
            enable_character_id_list.Clear();
            enable_character_id_list.AddRange(in_list);
        }

        /// <summary>
        /// Returns the current object. After a later `Set` replaces `user_data`, a reference taken
        /// earlier still points at the old object.
        /// </summary>
        public UserData userData
        {
            get { return user_data; }
        }

        public StaminaData staminaData
        {
            get { return stamina_data; }
        }

        public List<ranking_data_t> weeklyScoreList
        {
            get { return weekly_score_data; }
        }
        public List<ranking_data_t> rivalScoreList
        {
            get { return rival_score_data; }
        }

        public FriendRankingEventData friendRankingEventData
        {
            get { return friend_ranking_event; }
        }

        public bool isFriendRankingEventEnable
        {
            // The event counts as enabled only when `is_enable` is exactly 1.
            get { return (friendRankingEventData.is_enable == 1); }
        }

        public WeeklyRankingReset weeklyRankResetData
        {
            get { return weekly_rank_reset_data; }
        }

        public List<CharacterData> ownCharacterDataList
        {
            get
            {
                return own_character_data_list;
            }
        }

        public PickupOrderData pickupOrderData
        {
            get
            {
                return pickup_order_data;
            }
        }

        public long weeklyHighscore
        {
            get { return weekly_highscore; }
        }

        public int skillUpTicket
        {
            get { return skill_up_ticket; }
        }

        public int orderNum
        {
            get { return order_num; }
        }

        /// <summary>
        /// Converts the stored integer by a factor of 0.001 when read, so 2500 reads as 2.5f.
        /// </summary>
        public float reloadTimeFriend
        {
            get { return (reload_time_friend * 0.001f); }
            set { reload_time_friend = (int)value; }
        }

        public int presentNum
        {
            get { return present_num; }
        }

        public bool isCoinSale
        {
            get { return is_coin_sale; }
        }
        public bool isCpSale
        {
            get { return is_cp_sale; }
        }
        public bool isHeartSale
        {
            get { return is_heart_sale; }
        }

        public bool isPartyHirobaEnd
        {
            get { return is_party_hiroba_end; }
        }

        public bool isDailyMissionBonus
        {
            get { return is_daily_mission_bonus; }
        }

        public bool isUpdateFriend
        {
            get { return is_update_friend; }
        }

        public int invitationNum
        {
            get { return invitation_num; }
        }

        public GameExtension gameExtension
        {
            get
            {
                return game_extension;
            }
        }

        public HomeInformation homeInformation
        {
            get { return home_information; }
        }

        public List<AwardBase> awardBaseList
        {
            get { return award_base_list; }
        }

        /// <summary>
        /// Finds the award with the given id. When no award matches, it falls back to index 0, so
        /// the list must not be empty. `InitializeAwardBaseList` must have filled it first.
        /// </summary>
        public AwardBase GetAwardBase(int in_award_id)
        {
            int index = awardBaseList.FindIndex((AwardBase d) => d.id == in_award_id);
            if (index < 0)
                index = 0;
            return awardBaseList[index];
        }

        public bool isTakeoverButtonActive { get { return is_takeover_button_active; } }
        /// <summary>
        /// Indexes `URLs` by enum value. It returns null for any slot not yet set by
        /// `Set(CommonGetUrlResponse)`.
        /// </summary>
        public string GetURL(eURL id)
        {
            string result = URLs[(int)id];
            return result;
        }
        public tutorial_data_t tutorialData
        {
            get { return tutorial_data; }
        }

        public game_start_data_t gameStartData
        {
            get { return game_start_data; }
        }

        public login_bonus_t loginBonus
        {
            get
            {
                return login_bonus;
            }
        }

        /// <summary>
        /// A non-null fixed ranking list in the cast ranking info signals that a cast ranking reset
        /// happened.
        /// </summary>
        public bool isCastRankReset
        {
            get { return (cast_ranking_info.fix_ranking_list != null); }
        }

        public bool isWeeklyRankReset
        {
            // Reset is signalled only by the exact value 1.
            get { return (weekly_rank_reset_data.reset == 1); }
        }

        public bool isWeeklyRankHighScore
        {
            get { return (weekly_rank_reset_data.bonus_high_score > 0); }
        }

        /// <summary>
        /// True when any of the three reset conditions holds, so a single flag is enough to start
        /// the reset sequence.
        /// </summary>
        public bool needRankingResetSequence
        {
            get { return (isCastRankReset || isWeeklyRankReset || isWeeklyRankHighScore); }
        }

        public EventBase eventBase
        {
            get { return m_eventBase; }
            set { m_eventBase = value; }
        }
        public List<int> enableCharacterIdList
        {
            get { return enable_character_id_list; }
        }

        public List<BannerData> bannerDataList
        {
            get { return banner_data_list; }
        }

        public CharacterGet presentCharacterGet
        {
            get { return present_character_get; }
        }
        public RoomItemGet presentRoomItemGet
        {
            get { return present_room_item_get; }
        }

        public int partyFriendRequestNum
        {
            get { return party_friend_request_num; }
        }

        public int newFriendNum
        {
            get { return new_friend_num; }
        }

        public int partyHirobaUpdateNum
        {
            get { return party_hiroba_update_num; }
        }

        public List<MissionData> beginnerMissionList
        {
            get { return beginner_mission_list; }
        }

        public bool isBeginnerMissionComplete
        {
            get { return is_beginner_mission_complete; }
        }

        public bool isFirstMissionClearAll
        {
            get { return is_first_mission_clear_all; }
        }

        public List<int> firstMissionClearList
        {
            get { return first_mission_clear_list; }
        }

        public bool isNewLimitedMission
        {
            get { return is_new_limited_mission; }
            set { is_new_limited_mission = value; }
        }

        public bool isGachaBadgeActive
        {
            get { return is_gacha_badge_active; }
            set { is_gacha_badge_active = value; }
        }

		public CastRankingInfo castRankingInfo
		{
			get { return cast_ranking_info; }
		}

        public bool isPointShopNewItem
        {
            get { return is_point_shop_new_item; }
        }

        public bool isRoomNewItem
        {
            get { return is_room_new_item; }
        }

        public GameGachaExecResponse lastGachaExecResponse
        {
            get { return _lastGachaExecResponse; }
        }

        public List<MedalBoxData> recoveryEventMedalBoxList
        {
            get { return recovery_event_medal_box_list; }
        }

        public int recoveryEventMedalBoxNeepCp
        {
            get { return recovery_event_medal_box_need_cp; }
        }

        public bool isClosed
        {
            get { return is_closed; }
        }

        public string getUrlRefund
        {
            get
            { 
                // Chooses the refund URL that matches the running platform. Any platform other
                // than the Android constant gets the iOS URL.
                return SingletonBase<PorthosComm>.Instance.platform == CommonDef.PLATFORM_ANDROID ? url_refund_android : url_refund_ios; 
            }
        }

        public string getUrlNotice
        {
            get { return url_notice; }
        }
        //--------------------------------------------------

        public string GetCommonURL(string in_name)
        {
            // Looks the name up in the URL table from the login response. A fixed default address
            // is supplied as the fallback argument for names the server didn't send.
            return Util.GetDictValue(url_data, in_name, "http://publisher.example/");
        }

        /// <summary>
        /// Tests a single bit of the 64-bit tutorial flag word. For example, flag 3 builds mask `1L
        /// &lt;&lt; 3` = 8 and is true when that bit is set. C# masks a long shift count to 6 bits,
        /// so a flag of 64 tests bit 0.
        /// </summary>
        public bool CheckTutorialFlag(int in_flag)
        {
            return ((user_data.tutorial_flag & (1L << in_flag)) != 0L);
        }

        public bool CheckTutorialFlag(GameDef.eTUTORIAL_FLAG_TYPE in_flag)
        {
            return CheckTutorialFlag((int)in_flag);
        }

        /// <summary>
        /// True only when every bit of `Constants.TutorialChallengeAllFlags` is set. Having only
        /// some of them gives false.
        /// </summary>
        public bool CheckTutorialFlagChallengeAll()
        {
            long result = Constants.TutorialChallengeAllFlags;
            return ((user_data.tutorial_flag & result) == result);
        }

        /// <summary>
        /// Turns the table's parallel column arrays into rows. The row count comes from
        /// `ranking_tbl_user_id`, so every other column must be at least that long. Rows are
        /// appended to the passed list, and callers clear it first to replace its contents.
        /// </summary>
        public static void SetRankingData(ref List<ranking_data_t> ref_ranking_data, RankingTable in_ranking_tbl)
        {
            for (int i = 0, array_size = in_ranking_tbl.ranking_tbl_user_id.Length; i < array_size; ++i)
            {
                ranking_data_t new_data = new ranking_data_t();
                new_data.user_id = in_ranking_tbl.ranking_tbl_user_id[i];
                new_data.score = in_ranking_tbl.ranking_tbl_score[i];
                new_data.ranking = in_ranking_tbl.ranking_tbl_ranking[i];
                new_data.name = in_ranking_tbl.ranking_tbl_name[i];
                new_data.use_character_id = in_ranking_tbl.ranking_tbl_use_character_id[i];
                new_data.time_till_present = in_ranking_tbl.ranking_tbl_time_till_present[i];
                new_data.ranking_tbl_set_award_id = in_ranking_tbl.ranking_tbl_set_award_id[i];

                ref_ranking_data.Add(new_data);
            }
        }

        /// <summary>
        /// Full refresh from the home screen response. The user, stamina, event base and other
        /// response objects are replaced by reference. Lists are cleared and refilled, and the
        /// recovery medal boxes are rebuilt. `HomeStatus.ReflectParameters` runs last, after all
        /// fields hold the new values.
        /// </summary>
        public void Set(GameHomeResponse in_response)
        {
            user_data = in_response.user_data;
            stamina_data = in_response.stamina;
            // Cleared first because `SetRankingData` only appends.
            weekly_score_data.Clear();
            SetRankingData(ref weekly_score_data, in_response.weekly_ranking);
            weekly_highscore = in_response.weekly_ranking.high_score;
            rival_score_data.Clear();
            SetRankingData(ref rival_score_data, in_response.rival_ranking);
            friend_ranking_event = in_response.friend_ranking_event;
            weekly_rank_reset_data = in_response.weekly_ranking_reset;
            set_own_character_data_list(in_response.characters);
            pickup_order_data = in_response.pick_up_order;
            skill_up_ticket = in_response.skill_up_ticket_num;
            present_num = in_response.present_num;
            order_num = in_response.poster_mission_new_num;
            invitation_num = in_response.invitation_num;
            // Each sale or state flag is true only for the exact value 1. The gacha badge and
            // point shop flags further down accept any positive value instead.
            is_coin_sale = (in_response.sale_flg_coin == 1) ? true : false;
            is_cp_sale = (in_response.sale_flg_cp == 1) ? true : false;
            is_heart_sale = (in_response.sale_flg_heart == 1) ? true : false;
            is_party_hiroba_end = (in_response.is_party_hiroba_end == 1) ? true : false;
            is_daily_mission_bonus = (in_response.sale_flg_daily_mission == 1) ? true : false;
            home_information = in_response.home_information;
            // Appends to the existing queues rather than replacing them.
            Array.ForEach(in_response.login_bonus_list, (LoginBonus lb) =>
            {
                login_bonus.normalQueue.Enqueue(lb);
            });
            Array.ForEach(in_response.login_bonus_sp_list, (LoginBonus lb) =>
            {
                login_bonus.specialQuene.Enqueue(lb);
            });
            m_eventBase = in_response.event_base;
            set_enableCharacterIdList(in_response.enable_character_id_list);
            
            banner_data_list.Clear();
            banner_data_list.AddRange(in_response.banner_list);

            party_friend_request_num = in_response.party_friend_request_num;
            new_friend_num = in_response.new_friend_num;
            party_hiroba_update_num = in_response.party_hiroba_update_num;
            beginner_mission_list.Clear();
            beginner_mission_list.AddRange(in_response.beginner_mission_list);
            is_beginner_mission_complete = (in_response.is_beginner_mission_comp == 1);
            is_first_mission_clear_all = (in_response.is_first_mission_clear_all == 1);
            first_mission_clear_list.Clear();
            first_mission_clear_list.AddRange(in_response.first_mission_clear_flg_list);
            is_gacha_badge_active = in_response.gacha_badge > 0;
            cast_ranking_info = in_response.cast_ranking;
            is_point_shop_new_item = (in_response.point_shop_new_item_flg > 0);
            is_room_new_item = (in_response.is_new_room_item == 1);
            recovery_event_medal_box_list.Clear();
            // The box list and its cost are reset first, so a response without an unopened play
            // leaves no boxes and a cost of 0.
            recovery_event_medal_box_need_cp = 0;
            is_new_limited_mission = in_response.is_new_limited_mission == 1;
            if (in_response.not_open_play_id > 0)
            {
                // Each entry of `opened_medal_list` becomes a box whose id is its position plus 1.
                // For example, [0, 5, 0] gives boxes 1, 2 and 3 with medal counts 0, 5 and 0, and
                // `open_flg` values 0, 1 and 0.
                foreach (var item in in_response.opened_medal_list.Select((int value, int index) => new { value, index }))
                {
                    MedalBoxData e = new MedalBoxData()
                    {
                        play_id = in_response.not_open_play_id,
                        box_id = item.index + 1,
                        base_medal_num = item.value,
                        medal_num = item.value,
                        open_flg = item.value > 0 ? 1 : 0,
                        open_now_flg = 0,
                    };
                    recovery_event_medal_box_list.Add(e);
                    // Set inside the loop, so the cost stays 0 when the medal list is empty.
                    recovery_event_medal_box_need_cp = in_response.need_cp_open_box;
                }
            }
            HomeStatus.ReflectParameters();
        }

        public void Set(GameSetUseCharacterResponse in_response)
        {
            user_data = in_response.user_data;

            HomeStatus.ReflectParameters();
        }

        /// <summary>
        /// Records the play id and the piece scores in `PuzzleStatics` and replaces the game start
        /// snapshot. A later `Set(GameGameClearResponse)` reads the event type from this snapshot.
        /// </summary>
        public void Set(GameGameStartResponse in_response)
        {
            PuzzleStatics.puzzlePlayId = in_response.puzzle_play_id;
            user_data = in_response.user_data;
            stamina_data = in_response.stamina;
            game_extension = in_response.game_extension;
            // Builds a new snapshot, so nothing from the previous play's start data carries over.
            game_start_data = new game_start_data_t(in_response);
            HomeStatus.ReflectStamina();
            PuzzleStatics.InitPieceScore(in_response.chara_score_data);
        }

        /// <summary>
        /// Applies the game result. It updates the level fields of owned characters in place, swaps
        /// in the event base for the event type recorded at game start, and refreshes the
        /// first-mission flags.
        /// </summary>
        public void Set(GameGameClearResponse in_response)
        {
            user_data = in_response.user_data;
            stamina_data = in_response.stamina;
            present_num = in_response.present_num;
            SingletonBase<HomeStatics>.Instance.isGachaGuideDialogShow = (in_response.gacha_push_flg > 0);
            SingletonBase<HomeStatics>.Instance.gachaGUideBannerData = ((in_response.gacha_push_flg > 0) ? in_response.gacha_banner_data : null);
            // Results for characters not present in `own_character_data_list` are ignored.
            foreach (CharacterLevel data in in_response.character_level_list)
            {
                int character_id = data.character_id;
                CharacterData target = own_character_data_list.Find((CharacterData d) => d.character_id == character_id);
                if (target != null)
                {
                    target.lv = data.after_level;
                    target.max_level = data.max_level;
                    target.exp = data.after_exp;
                    target.need_exp = data.after_need_exp;
                    target.score = data.after_score;
                    target.level_cap = data.level_cap;
                }
            }
            EventBase eventBase = null;
            // The event payload read depends on the stored start type. `TRAVEL`, `PRIZE_DROP` and
            // `NONE` leave `eventBase` null, so the current event base is kept.
            switch (game_start_data.playingEventType)
            {
                case GameDef.eEVENT_TYPE.COLLECTION:
                    eventBase = in_response.collection_event_drop.event_base;
                    break;
                case GameDef.eEVENT_TYPE.PRE_RELEASE:
                    eventBase = in_response.pre_release_event_result.event_base;
                    break;
                case GameDef.eEVENT_TYPE.TRAVEL:
                    break;
                default:
                    break;
            }
            if (eventBase != null)
            {
                m_eventBase = eventBase;
            }
            is_first_mission_clear_all = (in_response.is_first_mission_clear_all == 1);
            first_mission_clear_list.Clear();
            first_mission_clear_list.AddRange(in_response.first_mission_clear_flg_list);
            HomeStatus.ReflectParameters();
        }

        /// <summary>
        /// Patches only the three cp fields on the existing user data object, leaving the rest of
        /// it untouched.
        /// </summary>
        public void Set(DbgDbgCpShopExecResponse in_response)
        {
            user_data.cp = in_response.cp;
            user_data.cp_buy = in_response.cp_buy;
            user_data.cp_free = in_response.cp_free;

            HomeStatus.ReflectParameters();
        }

        public void Set(GameShopBuyResponse in_response)
        {
            user_data = in_response.user_data;
            stamina_data = in_response.stamina;

            HomeStatus.ReflectParameters();
        }

        /// <summary>
        /// Stores the whole response for `lastGachaExecResponse`. Characters, the enabled-character
        /// list and user data are replaced only when the response includes them, so absent fields
        /// keep their previous values.
        /// </summary>
        public void Set(GameGachaExecResponse in_response)
        {
            _lastGachaExecResponse = in_response;
            if (in_response.characters != null)
            {
                set_own_character_data_list(in_response.characters);
            }
            if (in_response.enable_character_id_list != null)
            {
                set_enableCharacterIdList(in_response.enable_character_id_list);
            }
            if (in_response.user_data != null)
            {
                user_data = in_response.user_data;
            }
            present_num = in_response.present_num;
            is_room_new_item = (in_response.is_new_room_item == 1);
            HomeStatus.ReflectParameters();
        }

        /// <summary>
        /// Applies received presents. For each user id in `send_heart_user_id_list`, it resets
        /// `time_till_present` on that user's row in both the weekly and rival rankings.
        /// </summary>
        public void Set(GamePresentRecvResponse in_response)
        {
            user_data = in_response.user_data;
            stamina_data = in_response.stamina;
            present_num = in_response.present_num;
            present_character_get = in_response.character_get;
            present_room_item_get = in_response.room_item_get;
            skill_up_ticket = in_response.skill_up_ticket_num;
            foreach (int user_id in in_response.send_heart_user_id_list)
            {
                int index = weekly_score_data.FindIndex((ranking_data_t d) => d.user_id == user_id);
                if (index >= 0)
                    weekly_score_data[index].time_till_present = 1000 * 60 * 60;
                index = rival_score_data.FindIndex((ranking_data_t d) => d.user_id == user_id);
                if (index >= 0)
                    rival_score_data[index].time_till_present = 1000 * 60 * 60;
            }
            is_room_new_item = (in_response.is_new_room_item == 1);
            HomeStatus.ReflectParameters();
        }

        /// <summary>
        /// Updates only the poster mission count, then refreshes the home badges with
        /// `PorthosHome.SetBadge`.
        /// </summary>
        public void Set(GamePosterOpenResponse in_response)
        {
            order_num = in_response.poster_mission_new_num;
            PorthosHome.SetBadge();
        }

        /// <summary>
        /// Stores the raw integer from the server into `reload_time_friend`. `reloadTimeFriend`
        /// later scales it by 0.001 when read.
        /// </summary>
        public void Set(GameUpdatePartyFriendResponse in_response)
        {
            reload_time_friend = in_response.reload_time_friend;
            is_update_friend = (in_response.is_update_friend == 1);
            PorthosHome.SetBadge();
        }

        /// <summary>
        /// Patches the cp fields on the existing user data object, and does so only when one
        /// exists. The Apple overload below does the same.
        /// </summary>
        public void Set(IapCompleteIapPurchaseGoogleResponse in_response)
        {
            if(user_data != null)
            {
                user_data.cp = in_response.cp;
                user_data.cp_buy = in_response.cp_buy;
                user_data.cp_free = in_response.cp_free;
            }
            HomeStatus.ReflectParameters();
        }

        public void Set(IapCompleteIapPurchaseAppleResponse in_response)
        {
            if (user_data != null)
            {
                user_data.cp = in_response.cp;
                user_data.cp_buy = in_response.cp_buy;
                user_data.cp_free = in_response.cp_free;
            }
            HomeStatus.ReflectParameters();
        }

        public void Set(GameTutorialResponse in_response)
        {
            user_data = in_response.user_data;
            present_num = in_response.present_num;
            HomeStatus.ReflectParameters();
        }

        /// <summary>
        /// A null response counts as transfer disabled. Otherwise any non-zero `is_enable` turns
        /// the button on.
        /// </summary>
        public void Set(CommonCheckEnableTransferResponse in_response)
        {
            is_takeover_button_active = (in_response != null) ? (in_response.is_enable != 0) : false;
        }

        /// <summary>
        /// `is_closed` is true only for `is_disable` exactly 1. Both refund URLs are stored, and
        /// `getUrlRefund` picks one by platform.
        /// </summary>
        public void Set(CommonCheckStatusResponse in_response)
        {
            is_closed = (in_response.is_disable == 1);
            url_refund_ios = in_response.url_refundios;
            url_refund_android = in_response.url_refundan;
            url_notice = in_response.url_notice;
        }

        /// <summary>
        /// Writes all twelve `eURL` slots. Four of them (`GachaLineup`, `ShopLicenseInfo`,
        /// `UserAgreement`, `RightsExpression`) are set to empty strings rather than left null.
        /// </summary>
        public void Set(CommonGetUrlResponse in_response)
        {
            URLs[(int)eURL.GachaLineup] = string.Empty;
            URLs[(int)eURL.ShopLicenseInfo] = string.Empty;
            URLs[(int)eURL.Help] = in_response.url_list.help;
            URLs[(int)eURL.UserAgreement] = string.Empty;
            URLs[(int)eURL.Information] = in_response.url_list.notice;
            URLs[(int)eURL.Event] = in_response.url_list.event_info;
            URLs[(int)eURL.Contact] = in_response.url_list.contact;
            URLs[(int)eURL.RightsExpression] = string.Empty;
            URLs[(int)eURL.Credit] = in_response.url_list.credit;
            URLs[(int)eURL.HowToMakeFriend] = in_response.url_list.help_friend;
            URLs[(int)eURL.HowToPlayHiroba] = in_response.url_list.help_hiroba;
            URLs[(int)eURL.BannerRoot] = in_response.url_list.banner_url;
        }

        public void Set(GameUserRenameResponse in_response)
        {
            user_data = in_response.user_data;
            HomeStatus.ReflectParameters();
        }
        /// <summary>
        /// A null event base in the response leaves the current one in place.
        /// </summary>
        public void Set(GameCollectionEventInfoResponse in_response)
        {
            EventBase eventBase = in_response.collection_event_info.event_base;
            if (eventBase != null)
            {
                m_eventBase = eventBase;
            }
        }
        public void Set(GameSeenCharacterResponse in_response)
        {
            set_own_character_data_list(in_response.characters);
            HomeStatus.ReflectParameters();
        }

        /// <summary>
        /// Replaces the user data, the owned characters and the enabled ids together, so these
        /// three stay consistent after a level cap unlock.
        /// </summary>
        public void Set(GameUnlockCharaLevelCapResponse in_response)
        {
            user_data = in_response.user_data;
            set_own_character_data_list(in_response.characters);
            set_enableCharacterIdList(in_response.enable_character_id_list);
            HomeStatus.ReflectParameters();
        }

		/// <summary>
		/// Lighter refresh than `Set(GameHomeResponse)`. It rebuilds both ranking lists and the
		/// friend counters but leaves the weekly high score and the other home fields untouched.
		/// </summary>
		public void Set(GameHomeBadgeResponse in_response)
        {
            user_data = in_response.user_data;
            present_num = in_response.present_num;
            weekly_score_data.Clear();
            SetRankingData(ref weekly_score_data, in_response.weekly_ranking);
            rival_score_data.Clear();
            SetRankingData(ref rival_score_data, in_response.rival_ranking);
            is_party_hiroba_end = (in_response.is_party_hiroba_end == 1) ? true : false;
            invitation_num = in_response.invitation_num;
            party_friend_request_num = in_response.party_friend_request_num;
            party_hiroba_update_num = in_response.party_hiroba_update_num;
            new_friend_num = in_response.new_friend_num;
            HomeStatus.ReflectParameters();
        }

        /// <summary>
        /// Rebuilds the URL table and the tutorial character selection. The tutorial character id
        /// is written onto the current user data object, so a later `Set` that replaces `user_data`
        /// carries whatever value the new object holds.
        /// </summary>
        public void Set(GameLoginResponse in_response)
        {
            url_data.Clear();
            foreach(UrlData data in in_response.url_list)
            {
                // `Dictionary.Add` throws on a repeated name, so the names in `url_list` must be
                // unique.
                url_data.Add(data.name, data.url);
            }
            user_data.tutorial_chara_id = in_response.use_tutorial_chara_id;
            tutorial_data.m_selectableCharaArray = in_response.tutorial_chara_list;
        }
        public void Set(GameSelectTutorialCharacterResponse in_response)
        {
            user_data = in_response.user_data;
        }
        /// <summary>
        /// Replaces the piece character array and rebuilds the prize table from two parallel
        /// arrays.
        /// </summary>
        public void Set(GameTutorialStartResponse in_response)
        {
            user_data = in_response.user_data;
            tutorial_data.m_useCharaArray = in_response.piece_chara_list;
            tutorial_data.m_prizeDataDict.Clear();
            // Pairs ids with prizes by position, stopping at the shorter array: three ids and two
            // prizes yield two entries. A repeated tutorial id makes `Add` throw.
            for (int index = 0; index < in_response.prize_tutorial_id_list.Length; ++index)
            {
                if (index < in_response.prize_data_list.Length)
                {
                    GameDef.eTUTORIAL_FLAG_TYPE key = (GameDef.eTUTORIAL_FLAG_TYPE)in_response.prize_tutorial_id_list[index];
                    tutorial_data.m_prizeDataDict.Add(key, in_response.prize_data_list[index]);
                }
            }
        }

        public void Set(GameFriendMenuTopResponse in_response)
        {
            party_friend_request_num = in_response.party_friend_request_num;
            new_friend_num = in_response.new_friend_num;
            PorthosHome.SetBadge();
        }

        /// <summary>
        /// The pending request count is taken from the length of the returned list.
        /// </summary>
        public void Set(GameFriendWaitApprovalListResponse in_response)
        {
            party_friend_request_num = in_response.user_list.Length;
            PorthosHome.SetBadge();
        }

        public void Set(GameSkillUpCharacterResponse in_response)
        {
            skill_up_ticket = in_response.skill_up_ticket_num;
        }
        public void Set(GameOpenMedalBoxResponse in_response)
        {
            user_data = in_response.user_data;
            HomeStatus.ReflectParameters();
        }

        public void Set(GamePointShopItemBuyResponse in_response)
        {
            present_num = in_response.present_num;
            PorthosHome.SetBadge();
        }

        /// <summary>
        /// Lowers the local request count by one without a server round trip, then refreshes the
        /// badges.
        /// </summary>
        public void AcceptOrDenyFriendRequest()
        {
            --party_friend_request_num;
            PorthosHome.SetBadge();
        }

        /// <summary>
        /// Marks all new friends as seen locally and refreshes the badges.
        /// </summary>
        public void UpdateNewFriendNum()
        {
            new_friend_num = 0;
            PorthosHome.SetBadge();
        }

        /// <summary>
        /// Clears and refills the same list instance, so held references and the `Find` in
        /// `Set(GameGameClearResponse)` see the new characters. A null array makes `AddRange`
        /// throw, which is why the gacha overload checks for null first.
        /// </summary>
        private void set_own_character_data_list(CharacterData[] in_characterDataArray)
        {
            own_character_data_list.Clear();
            own_character_data_list.AddRange(in_characterDataArray);
        }

        /// <summary>
        /// Loads the award master list from `MasterDataManagerLilith` under the key "award" and
        /// replaces the list contents. `GetAwardBase` needs this to have run.
        /// </summary>
        public void InitializeAwardBaseList()
        {
            DataAwardBaseResponse response = MasterDataManagerLilith.GetWebResponse<DataAwardBaseResponse>("award");
            award_base_list.Clear();
            award_base_list.AddRange(response.award_base_list);
        }

        /// <summary>
        /// Indexes the server's first-mission flag list by enum value, so the list must have an
        /// entry for that value. Any positive entry counts as cleared.
        /// </summary>
        public bool isFirstMissionClear(Constants.eFirstMission in_firstMission)
        {
            return first_mission_clear_list[(int)in_firstMission] > 0;
        }
    }
}
