/*
 * Copies server response data, given as a string-keyed dictionary, into typed response objects one
 * field at a time. Each parse is an iterator that can be stepped across several calls. Every
 * response type has a static iterator that first fills the common base fields through
 * ParseClass_ServerWebResponse and then reads its own keys in a fixed order, pausing with yield
 * return null after each field. Most types also have an extension overload on
 * Framework.ServerResponseParseHelper that only yields that static iterator. Each parse creates
 * one StringBuilder and passes it by reference to every helper call in that run.
 */
namespace Telrorex.Network{
	using System.Collections.Generic;
	using System.Collections;
	using System.Text;
	using Framework;
	public static partial class ServerResponseParseHelperExtension
	{
		#region GameGameStartResponse
		/// <summary>
		/// Fills a GameGameStartResponse in eighteen steps: the base fields, then seventeen keys.
		/// Nothing is parsed until the first MoveNext. The enumerator has to be driven to its end
		/// for every field to be set; if stepping stops early, later fields keep whatever they held
		/// before.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_GameGameStartResponse( Dictionary<string, object> dictionary, GameGameStartResponse target) {
			// One builder per parse run, handed by ref to every helper below, so anything the
			// helpers append collects in one buffer for the whole response. Because it is passed
			// by ref, a helper that replaces the builder makes every later helper in this run see
			// the new one.
			var sb = new System.Text.StringBuilder();
			// The base fields shared by all responses are read first, on the first MoveNext,
			// before any type-specific key. The cast is to the parameter's own type, so it
			// converts nothing.
			Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse( dictionary, (GameGameStartResponse)target, ref sb);
			// Each yield return null ends one step, and MoveNext returns true after every field. A
			// caller that steps once per tick therefore spreads this parse over eighteen steps
			// instead of doing the whole response at once.
			yield return null;
			// Fields are passed by ref, which the language allows only for fields and not
			// properties, so the helper writes straight into target. The string is the dictionary
			// key and has to match the incoming key exactly.
			ParseStruct_UserData( dictionary,  "user_data", ref target.user_data, ref sb);
			yield return null;
			ParseStruct_StaminaData( dictionary,  "stamina", ref target.stamina, ref sb);
			yield return null;
			// Struct arrays go through a ParseStructArray_ helper that receives the array field by
			// ref, so it can assign a whole new array to the field.
			ParseStructArray_CharacterScoreData( dictionary,  "chara_score_data", ref target.chara_score_data, ref sb);
			yield return null;
			ParseStruct_GameExtension( dictionary,  "game_extension", ref target.game_extension, ref sb);
			yield return null;
			// Plain integer lists use the Framework helper's ParseIntArray rather than a struct
			// parser of this partial class.
			Framework.ServerResponseParseHelper.ParseIntArray( dictionary,  "last_bonus_roulette_list", ref target.last_bonus_roulette_list, ref sb);
			yield return null;
			// stage_def is read as a single string through ParseString; this method does not look
			// inside it.
			Framework.ServerResponseParseHelper.ParseString( dictionary,  "stage_def", ref target.stage_def, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseIntArray( dictionary,  "sp_list", ref target.sp_list, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseIntArray( dictionary,  "use_item_id_array", ref target.use_item_id_array, ref sb);
			yield return null;
			// collection_event_drop_rate, pre_release_event_status, sp_stage_effects and
			// travel_stage_data each use their own struct parser from this partial class.
			ParseStruct_CollectionEventDropRate( dictionary,  "collection_event_drop_rate", ref target.collection_event_drop_rate, ref sb);
			yield return null;
			ParseStruct_PreReleaseEventStatus( dictionary,  "pre_release_event_status", ref target.pre_release_event_status, ref sb);
			yield return null;
			ParseStruct_SpecialStageEffects( dictionary,  "sp_stage_effects", ref target.sp_stage_effects, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "event_type", ref target.event_type, ref sb);
			yield return null;
			ParseStruct_TravelEventStageData( dictionary,  "travel_stage_data", ref target.travel_stage_data, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "puzzle_play_id", ref target.puzzle_play_id, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "curtain_call_for_review", ref target.curtain_call_for_review, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "is_enable_swipe_guide", ref target.is_enable_swipe_guide, ref sb);
			yield return null;
			// Last key. After this yield, the next MoveNext runs off the end and returns false,
			// which is how the caller can tell target is complete.
			ParseStructArray_RoomItemParameter( dictionary,  "room_item_bonus_list", ref target.room_item_bonus_list, ref sb);
			yield return null;
		}
		#endregion
		#region GameOptionGetResponse
		/// <summary>
		/// Extension form, so code holding a Framework.ServerResponseParseHelper can start this
		/// parse as a method on it. The helper argument is not read; only dictionary and target are
		/// forwarded.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_GameOptionGetResponse(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameOptionGetResponse target) {
			// Yields the inner iterator as one value instead of stepping it, and nothing here
			// calls MoveNext on it. The fields are filled only if whatever drives this outer
			// enumerator also runs yielded enumerators; the outer one itself finishes after a
			// single step.
			yield return Telrorex.Network.ServerResponseParseHelperExtension.ParseClass_GameOptionGetResponse( dictionary, target); 
		}
		/// <summary>
		/// Takes three MoveNext calls. The first parses the base fields and returns true, the
		/// second parses param_array and returns true, and the third reaches the end and returns
		/// false.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_GameOptionGetResponse( Dictionary<string, object> dictionary, GameOptionGetResponse target) {
			var sb = new System.Text.StringBuilder();
			Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse( dictionary, (GameOptionGetResponse)target, ref sb);
			yield return null;
			// param_array is a list of OptionVal structs parsed whole in one call, so the list's
			// length does not change the number of steps.
			ParseStructArray_OptionVal( dictionary,  "param_array", ref target.param_array, ref sb);
			yield return null;
		}
		#endregion
		#region GameOptionSetResponse
		/// <summary>
		/// Same forwarding pattern as the other extension overloads; helper is not read.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_GameOptionSetResponse(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameOptionSetResponse target) {
			yield return Telrorex.Network.ServerResponseParseHelperExtension.ParseClass_GameOptionSetResponse( dictionary, target); 
		}
		/// <summary>
		/// Has no keys of its own: one step fills the base fields, and the second MoveNext returns
		/// false.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_GameOptionSetResponse( Dictionary<string, object> dictionary, GameOptionSetResponse target) {
			var sb = new System.Text.StringBuilder();
			Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse( dictionary, (GameOptionSetResponse)target, ref sb);
			yield return null;
		}
		#endregion
		#region GamePreGameStartResponse
		/// <summary>
		/// Forwards dictionary and target to the static pre-game-start iterator below.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_GamePreGameStartResponse(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GamePreGameStartResponse target) {
			yield return Telrorex.Network.ServerResponseParseHelperExtension.ParseClass_GamePreGameStartResponse( dictionary, target); 
		}
		/// <summary>
		/// Nine steps: the base fields, then eight keys.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_GamePreGameStartResponse( Dictionary<string, object> dictionary, GamePreGameStartResponse target) {
			var sb = new System.Text.StringBuilder();
			Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse( dictionary, (GamePreGameStartResponse)target, ref sb);
			yield return null;
			ParseStructArray_PuzzleItemData( dictionary,  "puzzle_item_list", ref target.puzzle_item_list, ref sb);
			yield return null;
			// Daily and limited missions share the MissionData array parser; only the key and the
			// target field differ. A change to that parser therefore affects both lists, and also
			// beginner_mission_list in the home response.
			ParseStructArray_MissionData( dictionary,  "daily_mission_list", ref target.daily_mission_list, ref sb);
			yield return null;
			ParseStructArray_MissionData( dictionary,  "limited_mission_list", ref target.limited_mission_list, ref sb);
			yield return null;
			// hiroba_status is a single struct. The two hiroba_*_played values after it are
			// separate integer keys at the top level of the same dictionary, not members of that
			// struct.
			ParseStruct_HirobaStatus( dictionary,  "hiroba_status", ref target.hiroba_status, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "hiroba_onechance_played", ref target.hiroba_onechance_played, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "hiroba_invitation_played", ref target.hiroba_invitation_played, ref sb);
			yield return null;
			// event_name is read as a string, between the integer hiroba counts and the boost_data
			// struct.
			Framework.ServerResponseParseHelper.ParseString( dictionary,  "event_name", ref target.event_name, ref sb);
			yield return null;
			ParseStruct_BoostData( dictionary,  "boost_data", ref target.boost_data, ref sb);
			yield return null;
		}
		#endregion
		#region GameTutorialResponse
		public static System.Collections.IEnumerator ParseClass_GameTutorialResponse(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameTutorialResponse target) {
			yield return Telrorex.Network.ServerResponseParseHelperExtension.ParseClass_GameTutorialResponse( dictionary, target); 
		}
		/// <summary>
		/// Three steps: the base fields, user_data and present_num.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_GameTutorialResponse( Dictionary<string, object> dictionary, GameTutorialResponse target) {
			var sb = new System.Text.StringBuilder();
			Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse( dictionary, (GameTutorialResponse)target, ref sb);
			yield return null;
			ParseStruct_UserData( dictionary,  "user_data", ref target.user_data, ref sb);
			yield return null;
			// present_num is a top-level integer key of this response, separate from the user_data
			// struct parsed just before it.
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "present_num", ref target.present_num, ref sb);
			yield return null;
		}
		#endregion
		#region GameTutorialGameStartResponse
		/// <summary>
		/// Forwards to the static tutorial-game-start iterator; helper is not read.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_GameTutorialGameStartResponse(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameTutorialGameStartResponse target) {
			yield return Telrorex.Network.ServerResponseParseHelperExtension.ParseClass_GameTutorialGameStartResponse( dictionary, target); 
		}
		/// <summary>
		/// Like GameOptionSetResponse, only the base fields are read, and the second MoveNext ends
		/// the iterator.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_GameTutorialGameStartResponse( Dictionary<string, object> dictionary, GameTutorialGameStartResponse target) {
			var sb = new System.Text.StringBuilder();
			Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse( dictionary, (GameTutorialGameStartResponse)target, ref sb);
			yield return null;
		}
		#endregion
		#region GameTutorialStartResponse
		public static System.Collections.IEnumerator ParseClass_GameTutorialStartResponse(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameTutorialStartResponse target) {
			yield return Telrorex.Network.ServerResponseParseHelperExtension.ParseClass_GameTutorialStartResponse( dictionary, target); 
		}
		/// <summary>
		/// Five steps. piece_chara_list and prize_tutorial_id_list are integer arrays, while
		/// prize_data_list between them is a struct array.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_GameTutorialStartResponse( Dictionary<string, object> dictionary, GameTutorialStartResponse target) {
			var sb = new System.Text.StringBuilder();
			Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse( dictionary, (GameTutorialStartResponse)target, ref sb);
			yield return null;
			ParseStruct_UserData( dictionary,  "user_data", ref target.user_data, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseIntArray( dictionary,  "piece_chara_list", ref target.piece_chara_list, ref sb);
			yield return null;
			ParseStructArray_PrizeData( dictionary,  "prize_data_list", ref target.prize_data_list, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseIntArray( dictionary,  "prize_tutorial_id_list", ref target.prize_tutorial_id_list, ref sb);
			yield return null;
		}
		#endregion
		#region GameFairytailStoryResponse
		/// <summary>
		/// Forwards dictionary and target to the static story iterator below.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_GameFairytailStoryResponse(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameFairytailStoryResponse target) {
			yield return Telrorex.Network.ServerResponseParseHelperExtension.ParseClass_GameFairytailStoryResponse( dictionary, target); 
		}
		/// <summary>
		/// Two steps: the base fields, then story as one string through ParseString.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_GameFairytailStoryResponse( Dictionary<string, object> dictionary, GameFairytailStoryResponse target) {
			var sb = new System.Text.StringBuilder();
			Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse( dictionary, (GameFairytailStoryResponse)target, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseString( dictionary,  "story", ref target.story, ref sb);
			yield return null;
		}
		#endregion
		#region GameHomeResponse
		/// <summary>
		/// Extension form for the home response, forwarding dictionary and target to the static
		/// iterator below.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_GameHomeResponse(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameHomeResponse target) {
			yield return Telrorex.Network.ServerResponseParseHelperExtension.ParseClass_GameHomeResponse( dictionary, target); 
		}
		/// <summary>
		/// The largest parse here: the base fields plus forty-five keys, so forty-six MoveNext
		/// calls return true before the forty-seventh returns false. Because target is filled in
		/// place, code that reads it between steps sees a partly updated object, with earlier keys
		/// set and later ones unchanged.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_GameHomeResponse( Dictionary<string, object> dictionary, GameHomeResponse target) {
			var sb = new System.Text.StringBuilder();
			Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse( dictionary, (GameHomeResponse)target, ref sb);
			yield return null;
			// user_data and stamina use the same struct parsers and key names as the game start
			// response, so both responses fill those fields the same way.
			ParseStruct_UserData( dictionary,  "user_data", ref target.user_data, ref sb);
			yield return null;
			ParseStruct_StaminaData( dictionary,  "stamina", ref target.stamina, ref sb);
			yield return null;
			// The characters array uses the same parser as the seen-character and level-cap
			// responses.
			ParseStructArray_CharacterData( dictionary,  "characters", ref target.characters, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseIntArray( dictionary,  "enable_character_id_list", ref target.enable_character_id_list, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "skill_up_ticket_num", ref target.skill_up_ticket_num, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "present_num", ref target.present_num, ref sb);
			yield return null;
			ParseStruct_PickupOrderData( dictionary,  "pick_up_order", ref target.pick_up_order, ref sb);
			yield return null;
			// character_base_list is a different struct array from characters above and has its
			// own parser.
			ParseStructArray_CharacterBase( dictionary,  "character_base_list", ref target.character_base_list, ref sb);
			yield return null;
			// weekly_ranking and rival_ranking share ParseStruct_RankingTable and differ only in
			// key and field. Their reset data comes from separate keys with different parsers just
			// below.
			ParseStruct_RankingTable( dictionary,  "weekly_ranking", ref target.weekly_ranking, ref sb);
			yield return null;
			ParseStruct_RankingTable( dictionary,  "rival_ranking", ref target.rival_ranking, ref sb);
			yield return null;
			ParseStruct_WeeklyRankingReset( dictionary,  "weekly_ranking_reset", ref target.weekly_ranking_reset, ref sb);
			yield return null;
			ParseStruct_RivalRankingReset( dictionary,  "rival_ranking_reset", ref target.rival_ranking_reset, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "regular_mission_clear_num", ref target.regular_mission_clear_num, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "limited_mission_clear_num", ref target.limited_mission_clear_num, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "poster_mission_new_num", ref target.poster_mission_new_num, ref sb);
			yield return null;
			ParseStruct_FriendRankingEventData( dictionary,  "friend_ranking_event", ref target.friend_ranking_event, ref sb);
			yield return null;
			// The four keys from collection_event through event_base all use
			// ParseStruct_EventBase, each writing a different field of target. Swapping two key
			// strings would swap which event lands in which field.
			ParseStruct_EventBase( dictionary,  "collection_event", ref target.collection_event, ref sb);
			yield return null;
			ParseStruct_EventBase( dictionary,  "pre_release_event", ref target.pre_release_event, ref sb);
			yield return null;
			ParseStruct_EventBase( dictionary,  "travel_event", ref target.travel_event, ref sb);
			yield return null;
			ParseStruct_EventBase( dictionary,  "event_base", ref target.event_base, ref sb);
			yield return null;
			// The sale_flg_* values are read as plain ints by ParseInt; this method gives them no
			// further meaning.
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "sale_flg_cp", ref target.sale_flg_cp, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "sale_flg_coin", ref target.sale_flg_coin, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "sale_flg_heart", ref target.sale_flg_heart, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "sale_flg_daily_mission", ref target.sale_flg_daily_mission, ref sb);
			yield return null;
			ParseStruct_HomeInformation( dictionary,  "home_information", ref target.home_information, ref sb);
			yield return null;
			ParseStructArray_BannerData( dictionary,  "banner_list", ref target.banner_list, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "is_party_hiroba_end", ref target.is_party_hiroba_end, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "invitation_num", ref target.invitation_num, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "party_friend_request_num", ref target.party_friend_request_num, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "party_hiroba_update_num", ref target.party_hiroba_update_num, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "new_friend_num", ref target.new_friend_num, ref sb);
			yield return null;
			// The regular and special login bonus lists share one struct-array parser.
			ParseStructArray_LoginBonus( dictionary,  "login_bonus_list", ref target.login_bonus_list, ref sb);
			yield return null;
			ParseStructArray_LoginBonus( dictionary,  "login_bonus_sp_list", ref target.login_bonus_sp_list, ref sb);
			yield return null;
			ParseStructArray_MissionData( dictionary,  "beginner_mission_list", ref target.beginner_mission_list, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "is_beginner_mission_comp", ref target.is_beginner_mission_comp, ref sb);
			yield return null;
			// first_mission_clear_flg_list is an int array, and the is_first_mission_clear_all key
			// after it is a separate int.
			Framework.ServerResponseParseHelper.ParseIntArray( dictionary,  "first_mission_clear_flg_list", ref target.first_mission_clear_flg_list, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "is_first_mission_clear_all", ref target.is_first_mission_clear_all, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "gacha_badge", ref target.gacha_badge, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "point_shop_new_item_flg", ref target.point_shop_new_item_flg, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "is_new_room_item", ref target.is_new_room_item, ref sb);
			yield return null;
			// cast_ranking is a CastRankingInfo struct with its own parser, unrelated to the
			// RankingTable parser used for the weekly and rival rankings.
			ParseStruct_CastRankingInfo( dictionary,  "cast_ranking", ref target.cast_ranking, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "not_open_play_id", ref target.not_open_play_id, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "need_cp_open_box", ref target.need_cp_open_box, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseIntArray( dictionary,  "opened_medal_list", ref target.opened_medal_list, ref sb);
			yield return null;
			// Last home key. Each call reads its own key from the same dictionary, so changing the
			// order here changes mainly which step sets each field and what order text reaches the
			// shared builder.
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "is_new_limited_mission", ref target.is_new_limited_mission, ref sb);
			yield return null;
		}
		#endregion
		#region GameHomeBadgeResponse
		/// <summary>
		/// Forwards to the static badge iterator; helper is not read.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_GameHomeBadgeResponse(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameHomeBadgeResponse target) {
			yield return Telrorex.Network.ServerResponseParseHelperExtension.ParseClass_GameHomeBadgeResponse( dictionary, target); 
		}
		/// <summary>
		/// Ten steps. Its keys overlap the home response (user_data, present_num, both rankings,
		/// and the party and friend counts) with the same key names and parsers, so a change to one
		/// of those shared keys needs the same edit in both methods.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_GameHomeBadgeResponse( Dictionary<string, object> dictionary, GameHomeBadgeResponse target) {
			var sb = new System.Text.StringBuilder();
			Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse( dictionary, (GameHomeBadgeResponse)target, ref sb);
			yield return null;
			ParseStruct_UserData( dictionary,  "user_data", ref target.user_data, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "present_num", ref target.present_num, ref sb);
			yield return null;
			ParseStruct_RankingTable( dictionary,  "weekly_ranking", ref target.weekly_ranking, ref sb);
			yield return null;
			ParseStruct_RankingTable( dictionary,  "rival_ranking", ref target.rival_ranking, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "is_party_hiroba_end", ref target.is_party_hiroba_end, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "invitation_num", ref target.invitation_num, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "party_friend_request_num", ref target.party_friend_request_num, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "party_hiroba_update_num", ref target.party_hiroba_update_num, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "new_friend_num", ref target.new_friend_num, ref sb);
			yield return null;
		}
		#endregion
		#region GameSeenCharacterResponse
		public static System.Collections.IEnumerator ParseClass_GameSeenCharacterResponse(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameSeenCharacterResponse target) {
			yield return Telrorex.Network.ServerResponseParseHelperExtension.ParseClass_GameSeenCharacterResponse( dictionary, target); 
		}
		/// <summary>
		/// Two steps; reads only the characters array, with the same parser the home response uses.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_GameSeenCharacterResponse( Dictionary<string, object> dictionary, GameSeenCharacterResponse target) {
			var sb = new System.Text.StringBuilder();
			Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse( dictionary, (GameSeenCharacterResponse)target, ref sb);
			yield return null;
			ParseStructArray_CharacterData( dictionary,  "characters", ref target.characters, ref sb);
			yield return null;
		}
		#endregion
		#region GameSetUseCharacterResponse
		public static System.Collections.IEnumerator ParseClass_GameSetUseCharacterResponse(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameSetUseCharacterResponse target) {
			yield return Telrorex.Network.ServerResponseParseHelperExtension.ParseClass_GameSetUseCharacterResponse( dictionary, target); 
		}
		/// <summary>
		/// Two steps; reads only user_data.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_GameSetUseCharacterResponse( Dictionary<string, object> dictionary, GameSetUseCharacterResponse target) {
			var sb = new System.Text.StringBuilder();
			Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse( dictionary, (GameSetUseCharacterResponse)target, ref sb);
			yield return null;
			ParseStruct_UserData( dictionary,  "user_data", ref target.user_data, ref sb);
			yield return null;
		}
		#endregion
		#region GameSkillUpCharacterResponse
		public static System.Collections.IEnumerator ParseClass_GameSkillUpCharacterResponse(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameSkillUpCharacterResponse target) {
			yield return Telrorex.Network.ServerResponseParseHelperExtension.ParseClass_GameSkillUpCharacterResponse( dictionary, target); 
		}
		/// <summary>
		/// Nine steps. Before and after values come from separate keys: old_skill_lv and
		/// old_skill_exp before skill_lv and skill_exp, and skill before skill_old, both through
		/// ParseStruct_SkillStatus into different fields. Swapping a key string here would swap the
		/// before and after values.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_GameSkillUpCharacterResponse( Dictionary<string, object> dictionary, GameSkillUpCharacterResponse target) {
			var sb = new System.Text.StringBuilder();
			Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse( dictionary, (GameSkillUpCharacterResponse)target, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "old_skill_lv", ref target.old_skill_lv, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "old_skill_exp", ref target.old_skill_exp, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "skill_lv", ref target.skill_lv, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "skill_exp", ref target.skill_exp, ref sb);
			yield return null;
			ParseStruct_SkillStatus( dictionary,  "skill", ref target.skill, ref sb);
			yield return null;
			ParseStruct_SkillStatus( dictionary,  "skill_old", ref target.skill_old, ref sb);
			yield return null;
			// skill_exp_base_list is a struct array. skill_up_ticket_num comes last and is read
			// the same way as the home response's key of that name.
			ParseStructArray_SkillExpBase( dictionary,  "skill_exp_base_list", ref target.skill_exp_base_list, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "skill_up_ticket_num", ref target.skill_up_ticket_num, ref sb);
			yield return null;
		}
		#endregion
		#region GameUnlockCharaLevelCapResponse
		public static System.Collections.IEnumerator ParseClass_GameUnlockCharaLevelCapResponse(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameUnlockCharaLevelCapResponse target) {
			yield return Telrorex.Network.ServerResponseParseHelperExtension.ParseClass_GameUnlockCharaLevelCapResponse( dictionary, target); 
		}
		/// <summary>
		/// Five steps: the base fields, next_max_level, user_data, characters and
		/// enable_character_id_list.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_GameUnlockCharaLevelCapResponse( Dictionary<string, object> dictionary, GameUnlockCharaLevelCapResponse target) {
			var sb = new System.Text.StringBuilder();
			Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse( dictionary, (GameUnlockCharaLevelCapResponse)target, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "next_max_level", ref target.next_max_level, ref sb);
			yield return null;
			ParseStruct_UserData( dictionary,  "user_data", ref target.user_data, ref sb);
			yield return null;
			ParseStructArray_CharacterData( dictionary,  "characters", ref target.characters, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseIntArray( dictionary,  "enable_character_id_list", ref target.enable_character_id_list, ref sb);
			yield return null;
		}
		#endregion
		#region IapCompleteIapPurchaseAppleResponse
		/// <summary>
		/// Forwards to the static Apple purchase-completion iterator; helper is not read.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_IapCompleteIapPurchaseAppleResponse(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, IapCompleteIapPurchaseAppleResponse target) {
			yield return Telrorex.Network.ServerResponseParseHelperExtension.ParseClass_IapCompleteIapPurchaseAppleResponse( dictionary, target); 
		}
		/// <summary>
		/// Five steps; all four purchase keys are ints.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_IapCompleteIapPurchaseAppleResponse( Dictionary<string, object> dictionary, IapCompleteIapPurchaseAppleResponse target) {
			var sb = new System.Text.StringBuilder();
			Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse( dictionary, (IapCompleteIapPurchaseAppleResponse)target, ref sb);
			yield return null;
			// cp_destination is read before the cp totals, and each is its own top-level int key.
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "cp_destination", ref target.cp_destination, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "cp", ref target.cp, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "cp_buy", ref target.cp_buy, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "cp_free", ref target.cp_free, ref sb);
			yield return null;
		}
		#endregion
		#region IapCompleteIapPurchaseGoogleResponse
		/// <summary>
		/// Forwards to the static Google purchase-completion iterator; helper is not read.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_IapCompleteIapPurchaseGoogleResponse(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, IapCompleteIapPurchaseGoogleResponse target) {
			yield return Telrorex.Network.ServerResponseParseHelperExtension.ParseClass_IapCompleteIapPurchaseGoogleResponse( dictionary, target); 
		}
		/// <summary>
		/// Seven steps: the same cp keys as the Apple completion response, preceded by error_msg
		/// and stat, which only this form reads.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_IapCompleteIapPurchaseGoogleResponse( Dictionary<string, object> dictionary, IapCompleteIapPurchaseGoogleResponse target) {
			var sb = new System.Text.StringBuilder();
			Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse( dictionary, (IapCompleteIapPurchaseGoogleResponse)target, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseString( dictionary,  "error_msg", ref target.error_msg, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "stat", ref target.stat, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "cp_destination", ref target.cp_destination, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "cp", ref target.cp, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "cp_buy", ref target.cp_buy, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "cp_free", ref target.cp_free, ref sb);
			yield return null;
		}
		#endregion
		#region IapCpProductListResponse
		/// <summary>
		/// Forwards to the static product-list iterator; helper is not read.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_IapCpProductListResponse(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, IapCpProductListResponse target) {
			yield return Telrorex.Network.ServerResponseParseHelperExtension.ParseClass_IapCpProductListResponse( dictionary, target); 
		}
		/// <summary>
		/// Four steps: disable_cp_buy, then the product and banner struct arrays. banner_list uses
		/// the same parser as in the home response.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_IapCpProductListResponse( Dictionary<string, object> dictionary, IapCpProductListResponse target) {
			var sb = new System.Text.StringBuilder();
			Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse( dictionary, (IapCpProductListResponse)target, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "disable_cp_buy", ref target.disable_cp_buy, ref sb);
			yield return null;
			ParseStructArray_CpShopProductData( dictionary,  "product_list", ref target.product_list, ref sb);
			yield return null;
			ParseStructArray_BannerData( dictionary,  "banner_list", ref target.banner_list, ref sb);
			yield return null;
		}
		#endregion
		#region IapStartIapPurchaseAppleResponse
		/// <summary>
		/// Forwards to the static Apple purchase-start iterator; helper is not read.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_IapStartIapPurchaseAppleResponse(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, IapStartIapPurchaseAppleResponse target) {
			yield return Telrorex.Network.ServerResponseParseHelperExtension.ParseClass_IapStartIapPurchaseAppleResponse( dictionary, target); 
		}
		/// <summary>
		/// Four steps. need_parental_confirm is an int, while item_id and uniq_id are strings.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_IapStartIapPurchaseAppleResponse( Dictionary<string, object> dictionary, IapStartIapPurchaseAppleResponse target) {
			var sb = new System.Text.StringBuilder();
			Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse( dictionary, (IapStartIapPurchaseAppleResponse)target, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "need_parental_confirm", ref target.need_parental_confirm, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseString( dictionary,  "item_id", ref target.item_id, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseString( dictionary,  "uniq_id", ref target.uniq_id, ref sb);
			yield return null;
		}
		#endregion
		#region IapStartIapPurchaseGoogleResponse
		/// <summary>
		/// Forwards to the static Google purchase-start iterator; helper is not read.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_IapStartIapPurchaseGoogleResponse(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, IapStartIapPurchaseGoogleResponse target) {
			yield return Telrorex.Network.ServerResponseParseHelperExtension.ParseClass_IapStartIapPurchaseGoogleResponse( dictionary, target); 
		}
		/// <summary>
		/// Reads the same three keys, in the same order, as the Apple start response.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_IapStartIapPurchaseGoogleResponse( Dictionary<string, object> dictionary, IapStartIapPurchaseGoogleResponse target) {
			var sb = new System.Text.StringBuilder();
			Framework.ServerResponseParseHelper.ParseClass_ServerWebResponse( dictionary, (IapStartIapPurchaseGoogleResponse)target, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseInt( dictionary,  "need_parental_confirm", ref target.need_parental_confirm, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseString( dictionary,  "item_id", ref target.item_id, ref sb);
			yield return null;
			Framework.ServerResponseParseHelper.ParseString( dictionary,  "uniq_id", ref target.uniq_id, ref sb);
			yield return null;
		}
		#endregion
		#region IapUserAgeChangeExecResponse
		/// <summary>
		/// Extension form that forwards dictionary and target to the static
		/// ParseClass_IapUserAgeChangeExecResponse overload of this partial class; helper is not
		/// read.
		/// </summary>
		public static System.Collections.IEnumerator ParseClass_IapUserAgeChangeExecResponse(this Framework.ServerResponseParseHelper helper, Dictionary<string, object> dictionary, IapUserAgeChangeExecResponse target) {
			// As with the other wrappers, the inner iterator is yielded once and not stepped here.
			yield return Telrorex.Network.ServerResponseParseHelperExtension.ParseClass_IapUserAgeChangeExecResponse( dictionary, target); 
		}
		#endregion
	}
}//namespace Telrorex.Network
