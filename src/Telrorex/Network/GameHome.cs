/*
 * Holds the data returned for the home screen and for the smaller badge refresh, and builds the
 * badge request. GameHomeBadgeRequest is made only through Create, whose constructor stores its
 * own RequestFactory and the static ResponseFactory in the base delegates. That lets code holding
 * only the base type build the web request and an empty response to fill. Each response class
 * starts with default values and fills itself in ParseResponse by stepping a parse helper over the
 * decoded reply dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;

using Framework;

namespace Telrorex.Network
{
	/// <summary>
	/// Reply to the full home call. Flags such as the sale_flg_, is_ and _flg fields are plain ints
	/// rather than bools, and the list fields are arrays that may stay null.
	/// </summary>
	public class GameHomeResponse : ServerWebResponse
	{
		public UserData user_data;
		public StaminaData stamina;
		public CharacterData[] characters;
		public int[] enable_character_id_list;
		public int skill_up_ticket_num;
		public int present_num;
		public PickupOrderData pick_up_order;
		public CharacterBase[] character_base_list;
		public RankingTable weekly_ranking;
		public RankingTable rival_ranking;
		public WeeklyRankingReset weekly_ranking_reset;
		public RivalRankingReset rival_ranking_reset;
		public int regular_mission_clear_num;
		public int limited_mission_clear_num;
		public int poster_mission_new_num;
		public FriendRankingEventData friend_ranking_event;
		public EventBase collection_event;
		public EventBase pre_release_event;
		public EventBase travel_event;
		public EventBase event_base;
		public int sale_flg_cp;
		public int sale_flg_coin;
		public int sale_flg_heart;
		public int sale_flg_daily_mission;
		public HomeInformation home_information;
		public BannerData[] banner_list;
		public int is_party_hiroba_end;
		public int invitation_num;
		public int party_friend_request_num;
		public int party_hiroba_update_num;
		public int new_friend_num;
		public LoginBonus[] login_bonus_list;
		public LoginBonus[] login_bonus_sp_list;
		public MissionData[] beginner_mission_list;
		public int is_beginner_mission_comp;
		public int[] first_mission_clear_flg_list;
		public int is_first_mission_clear_all;
		public int gacha_badge;
		public int point_shop_new_item_flg;
		public int is_new_room_item;
		public CastRankingInfo cast_ranking;
		public int not_open_play_id;
		public int need_cp_open_box;
		public int[] opened_medal_list;
		public int is_new_limited_mission;

		/// <summary>
		/// Nested objects start as fresh empty instances, so a reader gets a non-null object even
		/// before parsing. Every array starts null and needs a null check unless parsing assigns
		/// it. The inner braces only scope the assignments and change nothing.
		/// </summary>
		public GameHomeResponse()
		{
			{
				user_data = new UserData();
				stamina = new StaminaData();
				characters = null;
				enable_character_id_list = null;
				skill_up_ticket_num = 0;
				present_num = 0;
				pick_up_order = new PickupOrderData();
				character_base_list = null;
				weekly_ranking = new RankingTable();
				rival_ranking = new RankingTable();
				weekly_ranking_reset = new WeeklyRankingReset();
				rival_ranking_reset = new RivalRankingReset();
				regular_mission_clear_num = 0;
				limited_mission_clear_num = 0;
				poster_mission_new_num = 0;
				friend_ranking_event = new FriendRankingEventData();
				collection_event = new EventBase();
				pre_release_event = new EventBase();
				travel_event = new EventBase();
				event_base = new EventBase();
				sale_flg_cp = 0;
				sale_flg_coin = 0;
				sale_flg_heart = 0;
				sale_flg_daily_mission = 0;
				home_information = new HomeInformation();
				banner_list = null;
				is_party_hiroba_end = 0;
				invitation_num = 0;
				party_friend_request_num = 0;
				party_hiroba_update_num = 0;
				new_friend_num = 0;
				login_bonus_list = null;
				login_bonus_sp_list = null;
				beginner_mission_list = null;
				is_beginner_mission_comp = 0;
				first_mission_clear_flg_list = null;
				is_first_mission_clear_all = 0;
				gacha_badge = 0;
				point_shop_new_item_flg = 0;
				is_new_room_item = 0;
				cast_ranking = new CastRankingInfo();
				not_open_play_id = 0;
				need_cp_open_box = 0;
				opened_medal_list = null;
				is_new_limited_mission = 0;
				__type = "GameHome";
			}
		}

		/// <summary>
		/// Advances the helper enumerator one step per step of this one and yields the helper after
		/// each step. MoveNext sits alone in the try because C# forbids yield return inside a try
		/// block that has a catch clause. An exception is passed to SetException and ends the loop
		/// without being rethrown, so to the caller iterating this method a failed parse ends like
		/// a normal one.
		/// </summary>
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GameHomeResponse(dictionary, this);
			while (true) {
				try {
					if (!en.MoveNext()) {
						break;
					}
				} catch (Exception ex) {
					SetException(ex);
					break;
				}
				yield return en;
			}
		}
	}

	/// <summary>
	/// The private constructor means instances come only from Create, with both factory delegates
	/// already set.
	/// </summary>
	public class GameHomeBadgeRequest : ServerWebRequestFunctions
	{
		private GameHomeBadgeRequest()
		{
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
		}
		public static GameHomeBadgeRequest Create()
		{
			return new GameHomeBadgeRequest();
		}

		/// <summary>
		/// Builds the badge request with an empty form, since this call sends no fields. The path
		/// is appended to the base with no separator, so the base must end with a slash. Taking the
		/// base as a parameter lets a caller pass another one; RequestFactory passes
		/// NetworkContext.baseURL.
		/// </summary>
		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs,
			string stBaseURL)
		{
			string url = stBaseURL + "game/HomeBadge.do";
			WWWForm sendForm = new WWWForm();
			ServerWebRequest req = new ServerWebRequest(url, sendForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameHomeBadge", funcs);
			req.sessionExist = true;
			req.ServerType = SERVER_TYPE.SIM;
			return req;

		}
		/// <summary>
		/// Has the parameter list that the constructor's assignment to ReqFactoryDelegate requires,
		/// and fills in the default base URL.
		/// </summary>
		public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs)
		{
			return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
		}
		/// <summary>
		/// Static, so the constructor can store it without capturing the instance. Each call
		/// returns a new, unparsed response.
		/// </summary>
		public static ServerWebResponse ResponseFactory()
		{
			return new GameHomeBadgeResponse();
		}
	}
	/// <summary>
	/// Reply to the badge call. It repeats a subset of the home reply's fields: user data, both
	/// ranking tables and the unread counters.
	/// </summary>
	public class GameHomeBadgeResponse : ServerWebResponse
	{
		public UserData user_data;
		public int present_num;
		public RankingTable weekly_ranking;
		public RankingTable rival_ranking;
		public int is_party_hiroba_end;
		public int invitation_num;
		public int party_friend_request_num;
		public int party_hiroba_update_num;
		public int new_friend_num;

		public GameHomeBadgeResponse()
		{
			{
				user_data = new UserData();
				present_num = 0;
				weekly_ranking = new RankingTable();
				rival_ranking = new RankingTable();
				is_party_hiroba_end = 0;
				invitation_num = 0;
				party_friend_request_num = 0;
				party_hiroba_update_num = 0;
				new_friend_num = 0;
				__type = "GameHomeBadge";
			}
		}

		/// <summary>
		/// Uses the same guarded stepping as GameHomeResponse.ParseResponse, with the badge parse
		/// helper.
		/// </summary>
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GameHomeBadgeResponse(dictionary, this);
			while (true) {
				try {
					if (!en.MoveNext()) {
						break;
					}
				} catch (Exception ex) {
					SetException(ex);
					break;
				}
				yield return en;
			}
		}
	}
}
