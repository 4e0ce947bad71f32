/*
 * Fills typed server response objects from an already decoded dictionary of keys and values, with
 * one coroutine per response type. Each response type gets a pair of methods: an extension
 * overload on ServerResponseParseHelper that ignores the helper and yields the static overload's
 * enumerator, and a static overload that does the work. The static overload first copies the
 * shared base fields through ServerResponseParseHelper.ParseClass_ServerWebResponse. It then reads
 * each response-specific key into the field of target with the same name, yielding null after
 * every step so the work is spread over successive MoveNext calls. Within one call a single
 * StringBuilder is passed by ref to every step.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Framework;

namespace Telrorex.Network
{
    public static partial class ServerResponseParseHelperExtension
    {
        /// <summary>
        /// Extension entry point. The helper argument is never read, and calling an extension
        /// method on a null receiver does not throw by itself, so a null helper reaches the same
        /// code. The body yields the static overload's enumerator as its one element and does not
        /// step through it. The parse therefore runs only if whatever drives this outer enumerator
        /// also drives nested enumerators it receives. After that single element the outer
        /// enumerator ends.
        /// </summary>
        public static IEnumerator ParseClass_DataCmnInfoResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, DataCmnInfoResponse target) {yield return ParseClass_DataCmnInfoResponse(dictionary, target);}
        /// <summary>
        /// Static worker for DataCmnInfoResponse. Because it is an iterator, calling it only
        /// creates the enumerator, and no field of target is touched until the first MoveNext. It
        /// has two steps, the base fields and then the "cmn_message" array, so two MoveNext calls
        /// return true and the third returns false.
        /// </summary>
        public static IEnumerator ParseClass_DataCmnInfoResponse(Dictionary<string, object> dictionary, DataCmnInfoResponse target)
        {
            // Created on the first MoveNext and kept for the life of this enumerator. Every parse
            // call below receives it by ref, so if a helper assigns a new instance, the later
            // steps see that replacement instead of the original.
            var stringBuilder = new StringBuilder();

            // Every worker in this file reads the base ServerWebResponse fields first, with target
            // passed as its base type, and reads the response-specific fields only after that.
            // Moving this call later would change which fields are already set when a caller stops
            // early.
            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            // Each yield return null ends one step, and the caller's next MoveNext resumes at the
            // following parse call. A caller that stops advancing leaves target partly filled: the
            // fields before the stopping point are set and the later ones keep whatever values
            // they had.
            yield return null;
            // Reads the array stored under "cmn_message" into target.cmn_message through the
            // struct-array helper of this partial class. The field is passed by ref so the helper
            // can assign a new array to it rather than only change elements.
            ParseStructArray_CmnMessage(dictionary, "cmn_message", ref target.cmn_message, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_DataFairytaleBaseResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, DataFairytaleBaseResponse target) {yield return ParseClass_DataFairytaleBaseResponse(dictionary, target);}
        /// <summary>
        /// Two steps: the base fields, then the "fairytale_base_list" array of FairytaleBase
        /// elements into the field of the same name.
        /// </summary>
        public static IEnumerator ParseClass_DataFairytaleBaseResponse(Dictionary<string, object> dictionary, DataFairytaleBaseResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
            ParseStructArray_FairytaleBase(dictionary, "fairytale_base_list", ref target.fairytale_base_list, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_DataPuzzleItemBaseResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, DataPuzzleItemBaseResponse target) {yield return ParseClass_DataPuzzleItemBaseResponse(dictionary, target);}
        /// <summary>
        /// Four steps in this order: the base fields, the "puzzle_item_base_list" array,
        /// "default_description_str" and "default_name_str". A caller that stops after two MoveNext
        /// calls has the array but neither default string.
        /// </summary>
        public static IEnumerator ParseClass_DataPuzzleItemBaseResponse(Dictionary<string, object> dictionary, DataPuzzleItemBaseResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
            ParseStructArray_PuzzleItemBase(dictionary, "puzzle_item_base_list", ref target.puzzle_item_base_list, ref stringBuilder);
            yield return null;
            // Both default strings are top-level values read with the shared ParseString helper,
            // not with a struct helper, and each key matches its target field name exactly.
            ServerResponseParseHelper.ParseString(dictionary, "default_description_str", ref target.default_description_str, ref stringBuilder);
            yield return null;
            ServerResponseParseHelper.ParseString(dictionary, "default_name_str", ref target.default_name_str, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_DataRoomItemBaseResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, DataRoomItemBaseResponse target) {yield return ParseClass_DataRoomItemBaseResponse(dictionary, target);}
        /// <summary>
        /// Two steps: the base fields, then the "room_item_base_list" array of RoomItemBase
        /// elements.
        /// </summary>
        public static IEnumerator ParseClass_DataRoomItemBaseResponse(Dictionary<string, object> dictionary, DataRoomItemBaseResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
            ParseStructArray_RoomItemBase(dictionary, "room_item_base_list", ref target.room_item_base_list, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_DataSkillExpBaseResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, DataSkillExpBaseResponse target) {yield return ParseClass_DataSkillExpBaseResponse(dictionary, target);}
        /// <summary>
        /// Two steps: the base fields, then the "skill_exp_base_list" array of SkillExpBase
        /// elements.
        /// </summary>
        public static IEnumerator ParseClass_DataSkillExpBaseResponse(Dictionary<string, object> dictionary, DataSkillExpBaseResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
            ParseStructArray_SkillExpBase(dictionary, "skill_exp_base_list", ref target.skill_exp_base_list, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_DataUserRankBaseResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, DataUserRankBaseResponse target) {yield return ParseClass_DataUserRankBaseResponse(dictionary, target);}
        /// <summary>
        /// Two steps: the base fields, then the "user_rank_base_list" array of UserRankBase
        /// elements.
        /// </summary>
        public static IEnumerator ParseClass_DataUserRankBaseResponse(Dictionary<string, object> dictionary, DataUserRankBaseResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
            ParseStructArray_UserRankBase(dictionary, "user_rank_base_list", ref target.user_rank_base_list, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_GameGetMasterDataResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameGetMasterDataResponse target) {yield return ParseClass_GameGetMasterDataResponse(dictionary, target);}
        /// <summary>
        /// Two steps. The "md_base" key is read as an array of MDBase structs into target.md_base,
        /// even though its key has no "_list" suffix.
        /// </summary>
        public static IEnumerator ParseClass_GameGetMasterDataResponse(Dictionary<string, object> dictionary, GameGetMasterDataResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
            ParseStructArray_MDBase(dictionary, "md_base", ref target.md_base, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_GameCollectionEventInfoResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameCollectionEventInfoResponse target) {yield return ParseClass_GameCollectionEventInfoResponse(dictionary, target);}
        /// <summary>
        /// Two steps. "collection_event_info" goes through the single-struct helper, so one
        /// CollectionEventInfo value is filled and no array is built.
        /// </summary>
        public static IEnumerator ParseClass_GameCollectionEventInfoResponse(Dictionary<string, object> dictionary, GameCollectionEventInfoResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
            ParseStruct_CollectionEventInfo(dictionary, "collection_event_info", ref target.collection_event_info, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_GameEventRankingInfoResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameEventRankingInfoResponse target) {yield return ParseClass_GameEventRankingInfoResponse(dictionary, target);}
        /// <summary>
        /// Three steps. "event_ranking_list" is read as an array of EventRankingData, and
        /// "my_ranking" uses the single-struct helper for the same element type, so it fills one
        /// entry in place of a list.
        /// </summary>
        public static IEnumerator ParseClass_GameEventRankingInfoResponse(Dictionary<string, object> dictionary, GameEventRankingInfoResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
            ParseStructArray_EventRankingData(dictionary, "event_ranking_list", ref target.event_ranking_list, ref stringBuilder);
            yield return null;
            ParseStruct_EventRankingData(dictionary, "my_ranking", ref target.my_ranking, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_GameExitMedalBoxResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameExitMedalBoxResponse target) {yield return ParseClass_GameExitMedalBoxResponse(dictionary, target);}
        /// <summary>
        /// Only the base step runs, so the enumerator yields null once and finishes on the second
        /// MoveNext. No key specific to this response is read here.
        /// </summary>
        public static IEnumerator ParseClass_GameExitMedalBoxResponse(Dictionary<string, object> dictionary, GameExitMedalBoxResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_GameOpenMedalBoxResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameOpenMedalBoxResponse target) {yield return ParseClass_GameOpenMedalBoxResponse(dictionary, target);}
        /// <summary>
        /// Five steps. "user_data" is filled before the two counts and the medal box list, so a
        /// caller that stops after two MoveNext calls sees user_data set while need_cp_open_box,
        /// get_medal_num and travel_medal_box_list still hold their earlier values.
        /// </summary>
        public static IEnumerator ParseClass_GameOpenMedalBoxResponse(Dictionary<string, object> dictionary, GameOpenMedalBoxResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
            ParseStruct_UserData(dictionary, "user_data", ref target.user_data, ref stringBuilder);
            yield return null;
            // Both counts are read with ParseInt from top-level keys whose names match the target
            // fields one to one.
            ServerResponseParseHelper.ParseInt(dictionary, "need_cp_open_box", ref target.need_cp_open_box, ref stringBuilder);
            yield return null;
            ServerResponseParseHelper.ParseInt(dictionary, "get_medal_num", ref target.get_medal_num, ref stringBuilder);
            yield return null;
            // Reads the MedalBoxData array from "travel_medal_box_list". GameGameClearResponse
            // reads the same key with the same helper.
            ParseStructArray_MedalBoxData(dictionary, "travel_medal_box_list", ref target.travel_medal_box_list, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_GamePreEventStartResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GamePreEventStartResponse target) {yield return ParseClass_GamePreEventStartResponse(dictionary, target);}
        /// <summary>
        /// Five steps: the base fields, the area list, the stage list, ranking_enable and
        /// my_ranking, in that order.
        /// </summary>
        public static IEnumerator ParseClass_GamePreEventStartResponse(Dictionary<string, object> dictionary, GamePreEventStartResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
            ParseStructArray_TravelEventAreaData(dictionary, "travel_area_list", ref target.travel_area_list, ref stringBuilder);
            yield return null;
            ParseStructArray_TravelEventStageData(dictionary, "travel_stage_list", ref target.travel_stage_list, ref stringBuilder);
            yield return null;
            // ranking_enable is read as an int, not a bool; what its values mean is left to the
            // code that reads the field.
            ServerResponseParseHelper.ParseInt(dictionary, "ranking_enable", ref target.ranking_enable, ref stringBuilder);
            yield return null;
            // Same single-struct helper and key as "my_ranking" in GameEventRankingInfoResponse,
            // so both responses fill the field from an identically named entry.
            ParseStruct_EventRankingData(dictionary, "my_ranking", ref target.my_ranking, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_GameSetEventViewResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameSetEventViewResponse target) {yield return ParseClass_GameSetEventViewResponse(dictionary, target);}
        /// <summary>
        /// One step only, the base fields; the second MoveNext returns false.
        /// </summary>
        public static IEnumerator ParseClass_GameSetEventViewResponse(Dictionary<string, object> dictionary, GameSetEventViewResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_GameFriendDeleteResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameFriendDeleteResponse target) {yield return ParseClass_GameFriendDeleteResponse(dictionary, target);}
        /// <summary>
        /// One step only, the base fields; the second MoveNext returns false.
        /// </summary>
        public static IEnumerator ParseClass_GameFriendDeleteResponse(Dictionary<string, object> dictionary, GameFriendDeleteResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_GameFriendListResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameFriendListResponse target) {yield return ParseClass_GameFriendListResponse(dictionary, target);}
        /// <summary>
        /// Two steps. The friend array here comes from the "friend_list" key, unlike the search and
        /// approval responses, which read the same element type from "user_list".
        /// </summary>
        public static IEnumerator ParseClass_GameFriendListResponse(Dictionary<string, object> dictionary, GameFriendListResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
            ParseStructArray_FriendData(dictionary, "friend_list", ref target.friend_list, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_GameFriendMenuTopResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameFriendMenuTopResponse target) {yield return ParseClass_GameFriendMenuTopResponse(dictionary, target);}
        /// <summary>
        /// Four steps: the base fields, two ParseInt counts, then the "banner_list" array of
        /// BannerData.
        /// </summary>
        public static IEnumerator ParseClass_GameFriendMenuTopResponse(Dictionary<string, object> dictionary, GameFriendMenuTopResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
            ServerResponseParseHelper.ParseInt(dictionary, "new_friend_num", ref target.new_friend_num, ref stringBuilder);
            yield return null;
            ServerResponseParseHelper.ParseInt(dictionary, "party_friend_request_num", ref target.party_friend_request_num, ref stringBuilder);
            yield return null;
            ParseStructArray_BannerData(dictionary, "banner_list", ref target.banner_list, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_GameFriendPresentsResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameFriendPresentsResponse target) {yield return ParseClass_GameFriendPresentsResponse(dictionary, target);}
        /// <summary>
        /// Two steps. After the base fields, the only key read is the int
        /// "regular_mission_clear_num".
        /// </summary>
        public static IEnumerator ParseClass_GameFriendPresentsResponse(Dictionary<string, object> dictionary, GameFriendPresentsResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
            ServerResponseParseHelper.ParseInt(dictionary, "regular_mission_clear_num", ref target.regular_mission_clear_num, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_GameFriendRequestAcceptResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameFriendRequestAcceptResponse target) {yield return ParseClass_GameFriendRequestAcceptResponse(dictionary, target);}
        /// <summary>
        /// One step only, the base fields.
        /// </summary>
        public static IEnumerator ParseClass_GameFriendRequestAcceptResponse(Dictionary<string, object> dictionary, GameFriendRequestAcceptResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_GameFriendRequestDenyResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameFriendRequestDenyResponse target) {yield return ParseClass_GameFriendRequestDenyResponse(dictionary, target);}
        /// <summary>
        /// One step only, the base fields.
        /// </summary>
        public static IEnumerator ParseClass_GameFriendRequestDenyResponse(Dictionary<string, object> dictionary, GameFriendRequestDenyResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_GameFriendSearchResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameFriendSearchResponse target) {yield return ParseClass_GameFriendSearchResponse(dictionary, target);}
        /// <summary>
        /// Two steps. FriendData elements are read from "user_list", the same key and helper as
        /// GameFriendWaitApprovalListResponse, so a change to that key affects both workers.
        /// </summary>
        public static IEnumerator ParseClass_GameFriendSearchResponse(Dictionary<string, object> dictionary, GameFriendSearchResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
            ParseStructArray_FriendData(dictionary, "user_list", ref target.user_list, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_GameFriendWaitApprovalListResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameFriendWaitApprovalListResponse target) {yield return ParseClass_GameFriendWaitApprovalListResponse(dictionary, target);}
        /// <summary>
        /// Two steps, reading the FriendData array from "user_list" as the search worker does.
        /// </summary>
        public static IEnumerator ParseClass_GameFriendWaitApprovalListResponse(Dictionary<string, object> dictionary, GameFriendWaitApprovalListResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
            ParseStructArray_FriendData(dictionary, "user_list", ref target.user_list, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_GameTestRegistFriendsResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameTestRegistFriendsResponse target) {yield return ParseClass_GameTestRegistFriendsResponse(dictionary, target);}
        /// <summary>
        /// One step only, the base fields.
        /// </summary>
        public static IEnumerator ParseClass_GameTestRegistFriendsResponse(Dictionary<string, object> dictionary, GameTestRegistFriendsResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_GameGachaBannerResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameGachaBannerResponse target) {yield return ParseClass_GameGachaBannerResponse(dictionary, target);}
        /// <summary>
        /// Eight steps: the base fields, two arrays, two badge ints and three tab-name strings.
        /// Each key maps to the field of the same name, for example "tab_name_cp_gacha" to
        /// target.tab_name_cp_gacha.
        /// </summary>
        public static IEnumerator ParseClass_GameGachaBannerResponse(Dictionary<string, object> dictionary, GameGachaBannerResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
            ParseStructArray_GachaData(dictionary, "gacha_list", ref target.gacha_list, ref stringBuilder);
            yield return null;
            ParseStructArray_BannerData(dictionary, "banner_list", ref target.banner_list, ref stringBuilder);
            yield return null;
            ServerResponseParseHelper.ParseInt(dictionary, "gacha_badge_normal", ref target.gacha_badge_normal, ref stringBuilder);
            yield return null;
            ServerResponseParseHelper.ParseInt(dictionary, "gacha_badge_event", ref target.gacha_badge_event, ref stringBuilder);
            yield return null;
            ServerResponseParseHelper.ParseString(dictionary, "tab_name_cp_gacha", ref target.tab_name_cp_gacha, ref stringBuilder);
            yield return null;
            ServerResponseParseHelper.ParseString(dictionary, "tab_name_coin_gacha", ref target.tab_name_coin_gacha, ref stringBuilder);
            yield return null;
            ServerResponseParseHelper.ParseString(dictionary, "tab_name_gakuya_gacha", ref target.tab_name_gakuya_gacha, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_GameGachaExecResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameGachaExecResponse target) {yield return ParseClass_GameGachaExecResponse(dictionary, target);}
        /// <summary>
        /// Eleven steps. The order is result, characters, enable_character_id_list, gacha_data,
        /// user_data, gacha_list, banner_list and then three ints. "gacha_data" is a single
        /// GachaData struct, while "gacha_list" is an array of the same type.
        /// </summary>
        public static IEnumerator ParseClass_GameGachaExecResponse(Dictionary<string, object> dictionary, GameGachaExecResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
            ParseStructArray_GachaResultData(dictionary, "result", ref target.result, ref stringBuilder);
            yield return null;
            ParseStructArray_CharacterData(dictionary, "characters", ref target.characters, ref stringBuilder);
            yield return null;
            // The character id list is a plain int array read with ParseIntArray, not a struct
            // array.
            ServerResponseParseHelper.ParseIntArray(dictionary, "enable_character_id_list", ref target.enable_character_id_list, ref stringBuilder);
            yield return null;
            ParseStruct_GachaData(dictionary, "gacha_data", ref target.gacha_data, ref stringBuilder);
            yield return null;
            ParseStruct_UserData(dictionary, "user_data", ref target.user_data, ref stringBuilder);
            yield return null;
            ParseStructArray_GachaData(dictionary, "gacha_list", ref target.gacha_list, ref stringBuilder);
            yield return null;
            ParseStructArray_BannerData(dictionary, "banner_list", ref target.banner_list, ref stringBuilder);
            yield return null;
            ServerResponseParseHelper.ParseInt(dictionary, "present_num", ref target.present_num, ref stringBuilder);
            yield return null;
            // Both room item values are read as ints, not bools, so callers compare them
            // numerically.
            ServerResponseParseHelper.ParseInt(dictionary, "is_new_room_item", ref target.is_new_room_item, ref stringBuilder);
            yield return null;
            ServerResponseParseHelper.ParseInt(dictionary, "is_room_item_over", ref target.is_room_item_over, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_GameTutorialGachaExecResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameTutorialGachaExecResponse target) {yield return ParseClass_GameTutorialGachaExecResponse(dictionary, target);}
        /// <summary>
        /// Four steps: the base fields, "result", "characters" and "gacha_data". Unlike
        /// GameGachaExecResponse, this worker reads no user data, gacha or banner lists, id list or
        /// counters.
        /// </summary>
        public static IEnumerator ParseClass_GameTutorialGachaExecResponse(Dictionary<string, object> dictionary, GameTutorialGachaExecResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
            ParseStructArray_GachaResultData(dictionary, "result", ref target.result, ref stringBuilder);
            yield return null;
            ParseStructArray_CharacterData(dictionary, "characters", ref target.characters, ref stringBuilder);
            yield return null;
            ParseStruct_GachaData(dictionary, "gacha_data", ref target.gacha_data, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_GameCurtainCallResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameCurtainCallResponse target) {yield return ParseClass_GameCurtainCallResponse(dictionary, target);}
        /// <summary>
        /// One step only, the base fields.
        /// </summary>
        public static IEnumerator ParseClass_GameCurtainCallResponse(Dictionary<string, object> dictionary, GameCurtainCallResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
        }
        public static IEnumerator ParseClass_GameGameClearResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameGameClearResponse target) {yield return ParseClass_GameGameClearResponse(dictionary, target);}
        /// <summary>
        /// The largest worker here has 39 steps, the base fields plus 38 keys, so 39 MoveNext calls
        /// return true and the 40th returns false. Fields are filled strictly in the order of the
        /// calls below, which matters to any caller that reads target before the enumerator
        /// finishes.
        /// </summary>
        public static IEnumerator ParseClass_GameGameClearResponse(Dictionary<string, object> dictionary, GameGameClearResponse target)
        {
            var stringBuilder = new StringBuilder();

            ServerResponseParseHelper.ParseClass_ServerWebResponse(dictionary, target, ref stringBuilder);
            yield return null;
            ParseStruct_UserData(dictionary, "user_data", ref target.user_data, ref stringBuilder);
            yield return null;
            // Stamina, score, coin and player rank each use their own single-struct helper, one
            // key per field.
            ParseStruct_StaminaData(dictionary, "stamina", ref target.stamina, ref stringBuilder);
            yield return null;
            ParseStruct_ScoreData(dictionary, "score", ref target.score, ref stringBuilder);
            yield return null;
            ParseStruct_CoinData(dictionary, "coin", ref target.coin, ref stringBuilder);
            yield return null;
            ParseStruct_PlayerRank(dictionary, "player_rank", ref target.player_rank, ref stringBuilder);
            yield return null;
            // The same GamePlayData helper fills three fields from three keys: "play_data_now",
            // "play_data_average" and "play_data_max".
            ParseStruct_GamePlayData(dictionary, "play_data_now", ref target.play_data_now, ref stringBuilder);
            yield return null;
            ParseStruct_GamePlayData(dictionary, "play_data_average", ref target.play_data_average, ref stringBuilder);
            yield return null;
            ParseStruct_GamePlayData(dictionary, "play_data_max", ref target.play_data_max, ref stringBuilder);
            yield return null;
            ParseStructArray_CharacterLevel(dictionary, "character_level_list", ref target.character_level_list, ref stringBuilder);
            yield return null;
            // Sub-mission clears use ClearSubMissionData, a different element type from the
            // MissionData lists that follow.
            ParseStructArray_ClearSubMissionData(dictionary, "clear_sub_mission_list", ref target.clear_sub_mission_list, ref stringBuilder);
            yield return null;
            // Four mission lists share the MissionData array helper and differ only by key.
            // "next_beginner_mission" right after them uses the single-struct helper for the same
            // type.
            ParseStructArray_MissionData(dictionary, "clear_regular_mission_list", ref target.clear_regular_mission_list, ref stringBuilder);
            yield return null;
            ParseStructArray_MissionData(dictionary, "clear_daily_mission_list", ref target.clear_daily_mission_list, ref stringBuilder);
            yield return null;
            ParseStructArray_MissionData(dictionary, "clear_limited_mission_list", ref target.clear_limited_mission_list, ref stringBuilder);
            yield return null;
            ParseStructArray_MissionData(dictionary, "clear_beginner_mission_list", ref target.clear_beginner_mission_list, ref stringBuilder);
            yield return null;
            ParseStruct_MissionData(dictionary, "next_beginner_mission", ref target.next_beginner_mission, ref stringBuilder);
            yield return null;
            ParseStructArray_PosterData(dictionary, "active_poster_list", ref target.active_poster_list, ref stringBuilder);
            yield return null;
            // The travel event base, stage and area are each read as one struct, unlike
            // GamePreEventStartResponse, which reads stage and area as arrays.
            ParseStruct_EventBase(dictionary, "travel_event_base", ref target.travel_event_base, ref stringBuilder);
            yield return null;
            ParseStruct_TravelEventStageData(dictionary, "travel_stage_data", ref target.travel_stage_data, ref stringBuilder);
            yield return null;
            ParseStruct_TravelEventAreaData(dictionary, "travel_area_data", ref target.travel_area_data, ref stringBuilder);
            yield return null;
            // Flags such as is_all_area_clear_now are read with ParseInt, so the field holds
            // whatever integer the dictionary supplies.
            ServerResponseParseHelper.ParseInt(dictionary, "is_all_area_clear_now", ref target.is_all_area_clear_now, ref stringBuilder);
            yield return null;
            ServerResponseParseHelper.ParseInt(dictionary, "present_num", ref target.present_num, ref stringBuilder);
            yield return null;
            // The weekly and rival rankings both use the RankingTable helper and differ only by
            // key.
            ParseStruct_RankingTable(dictionary, "weekly_ranking", ref target.weekly_ranking, ref stringBuilder);
            yield return null;
            ParseStruct_RankingTable(dictionary, "rival_ranking", ref target.rival_ranking, ref stringBuilder);
            yield return null;
            ServerResponseParseHelper.ParseInt(dictionary, "is_first_start_review_stage", ref target.is_first_start_review_stage, ref stringBuilder);
            yield return null;
            ParseStruct_ReviewStageInfo(dictionary, "review_stage_info", ref target.review_stage_info, ref stringBuilder);
            yield return null;
            ServerResponseParseHelper.ParseInt(dictionary, "is_tutorial", ref target.is_tutorial, ref stringBuilder);
            yield return null;
            // The collection, critic, pre-release and hiroba results each use their own
            // single-struct helper, with keys matching the field names.
            ParseStruct_CollectionEventDrop(dictionary, "collection_event_drop", ref target.collection_event_drop, ref stringBuilder);
            yield return null;
            ParseStruct_CriticEventComplete(dictionary, "critic_event_complete", ref target.critic_event_complete, ref stringBuilder);
            yield return null;
            ParseStruct_PreReleaseEventResult(dictionary, "pre_release_event_result", ref target.pre_release_event_result, ref stringBuilder);
            yield return null;
            ParseStruct_HirobaPlayResult(dictionary, "hiroba_play_result", ref target.hiroba_play_result, ref stringBuilder);
            yield return null;
            // gacha_push_flg is read as an int, and the banner under "gacha_banner_data" right
            // after it is one BannerData struct rather than an array.
            ServerResponseParseHelper.ParseInt(dictionary, "gacha_push_flg", ref target.gacha_push_flg, ref stringBuilder);
            yield return null;
            ParseStruct_BannerData(dictionary, "gacha_banner_data", ref target.gacha_banner_data, ref stringBuilder);
            yield return null;
            // Three int arrays follow, each read with ParseIntArray from a key matching its field
            // name.
            ServerResponseParseHelper.ParseIntArray(dictionary, "new_character_id_list", ref target.new_character_id_list, ref stringBuilder);
            yield return null;
            ServerResponseParseHelper.ParseIntArray(dictionary, "first_mission_clear_flg_list", ref target.first_mission_clear_flg_list, ref stringBuilder);
            yield return null;
            ServerResponseParseHelper.ParseIntArray(dictionary, "first_mission_clear_now_flg_list", ref target.first_mission_clear_now_flg_list, ref stringBuilder);
            yield return null;
            // is_first_mission_clear_all is read as a single int, after the two per-mission int
            // arrays.
            ServerResponseParseHelper.ParseInt(dictionary, "is_first_mission_clear_all", ref target.is_first_mission_clear_all, ref stringBuilder);
            yield return null;
            // Same key and MedalBoxData array helper as in GameOpenMedalBoxResponse.
            ParseStructArray_MedalBoxData(dictionary, "travel_medal_box_list", ref target.travel_medal_box_list, ref stringBuilder);
            yield return null;
            // The last key read. After this step's null, the next MoveNext returns false and
            // target is fully filled.
            ServerResponseParseHelper.ParseInt(dictionary, "force_disp_beginner_tutorial", ref target.force_disp_beginner_tutorial, ref stringBuilder);
            yield return null;
        }
        /// <summary>
        /// Extension entry point for GameGameStartResponse. Like the other wrappers, it ignores
        /// helper and yields, as its only element, the enumerator returned by the two-argument
        /// overload for dictionary and target.
        /// </summary>
        public static IEnumerator ParseClass_GameGameStartResponse(this ServerResponseParseHelper helper, Dictionary<string, object> dictionary, GameGameStartResponse target) {yield return ParseClass_GameGameStartResponse(dictionary, target);}
    }
}
