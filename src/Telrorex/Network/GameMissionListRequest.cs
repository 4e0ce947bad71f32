/*
 * Fetches the whole mission screen state with an empty POST to game/MissionList.do and parses it
 * into a GameMissionListResponse. The response gathers regular, daily and limited mission arrays,
 * poster data, clear counts, a sale flag, a critic event block, the end time of limited missions
 * and a flag for new limited missions. Create, the private constructor and the two factory
 * delegates follow the same pattern as the other requests in this namespace, and only the URL, the
 * tag string and the response type differ. ParseClass_GameMissionListResponse does the parsing
 * step by step under ParseResponse.
 */
#define CODE_REBIRTH

using UnityEngine;
using System.Collections;
using Framework;

namespace Telrorex.Network
{
    /*
     　NW:【ミッション】ミッション一覧を取得する通信処理
     */
    public class GameMissionListRequest : ServerWebRequestFunctions
    {
	
        /////////////////////入力ｉｆ//////////////////////////////
        /////////////////////////////////////////////////////////

        private GameMissionListRequest ()
        {
            ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
            RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);

        }

        public static GameMissionListRequest Create ()
        {
            return new GameMissionListRequest();
        }

        public ServerWebRequest RequestFactory_Common ( ServerResponseDelegate rspDelegate
		                                                , ServerResponseDelegate rspErrDelegate
		                                                , ServerWebAccessManager.ErrorMessageHandler errmsgHandler
		                                                , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal
		                                                , ServerWebRequestFunctions funcs, string stBaseURL)
        {
            string url = stBaseURL + @"game/MissionList.do";
            // The list request sends an empty form.
            WWWForm cParams = new WWWForm();
            ServerWebRequest cRequest = new ServerWebRequest(url, cParams, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameMissionList", funcs);
			// Sent with sessionExist true and the SIM server type.
			cRequest.sessionExist = true;
			cRequest.ServerType = SERVER_TYPE.SIM;
            return cRequest;
        }

        public ServerWebRequest RequestFactory ( ServerResponseDelegate rspDelegate
		                                         , ServerResponseDelegate rspErrDelegate
		                                         , ServerWebAccessManager.ErrorMessageHandler errmsgHandler
		                                         , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal
		                                         , ServerWebRequestFunctions funcs)
        {
            // Uses NetworkContext.baseURL unchanged, so the scheme stays whatever that base holds,
            // unlike login and registration.
            return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
        }

        public static ServerWebResponse ResponseFactory ()
        {
            return new GameMissionListResponse();
        }
    }

    /*
     　NW:【ミッション】ミッション一覧を取得する通信処理
     */
    public class GameMissionListResponse : ServerWebResponse
    {
		
        //{"fail_code":0,"error_message":"","regular_mission_list":[{"id":10,"disp_order":10,"category_id":1,"is_limited":0,"viewed":1,"body":"依頼通知メールを送る<br>を１０回行う","view_switch":0,"is_critical":0,"is_add_automatic":0,"status":0,"num":10,"prize_num":200,"item_type":0,"is_cp":0,"item_id":0,"amount":0,"item":{"id":0,"name":"","body":"","image":"","sale_price":0,"sale_flg":0,"disp_order":999,"pvs":0,"pvp":0,"sold_state":0,"sale_date":"2000/01/01","event_id":0,"category_id":0,"cover_up":0,"open_ymd":"","close_ymd":"","expire_ymd":"","new_icon_flg":0,"remain_icon_flg":0,"gallery_id":0,"gallery_index":0,"book_flg":0,"times":0}}],"daily_mission_list":[],"limited_mission_list":[],"poster_list":[{"id":1,"disp_order":1,"category_id":1,"body":"ポスター説明文章。BelviVik共通。","sale_flg":0,"location":"poster_freestyle_001","star_num":0,"mission_num":10,"clear_mission_num":0,"new_mission_num":0,"user_state":0,"bonus_flg":0,"bonus_viewed":0}],"regular_mission_clear_num":0,"limited_mission_clear_num":0,"daily_mission_sale_flg":0,"critic_event":{"event_on":0,"mission_id":0,"multiplying_factor":0},"limited_mission_end_tm":"","is_new_limited_mission":0}
        ////////////////////////////////////////////////////////////
        public MissionData[] regular_mission_list;
        /// <summary>
        /// All three mission lists share the MissionData element type, so the same per-item parsing
        /// applies to regular, daily and limited missions.
        /// </summary>
        public MissionData[] daily_mission_list;
        public MissionData[] limited_mission_list;
        public PosterData[] poster_list;
        public int regular_mission_clear_num;
        public int limited_mission_clear_num;
        public int daily_mission_sale_flg;
        public MissionDispCriticEvent critic_event;
        /// <summary>
        /// The end time is kept as a string and is not converted here, and it starts empty.
        /// </summary>
        public string limited_mission_end_tm;
        public int is_new_limited_mission;
        ////////////////////////////////////////////////////////////

        public GameMissionListResponse ()
        {

            /////////////////////////////////////////////////////////
            regular_mission_list = null;
            // The arrays start null, while critic_event is created up front. critic_event is
            // therefore non-null right after construction, but the lists are not.
            daily_mission_list = null;
            limited_mission_list = null;
            poster_list = null;
            regular_mission_clear_num = 0;
            limited_mission_clear_num = 0;
            daily_mission_sale_flg = 0;
            critic_event = new MissionDispCriticEvent();
            limited_mission_end_tm = string.Empty;
            is_new_limited_mission = 0;
            /////////////////////////////////////////////////////////

            __type = "GameMissionList";
        }

        override public IEnumerator ParseResponse (System.Collections.Generic.Dictionary<string, object> dictionary)
        {
			// If the helper throws, the loop ends through SetException, and any list not yet
			// assigned stays null.
			IEnumerator e =ServerResponseParseHelperExtension.ParseClass_GameMissionListResponse(dictionary, this);
		
			while(true)
			{
				// If there's an exception, abort and go no further
			    try
				{
					if (!e.MoveNext())
					{
						break;
					}
				}
				catch( System.Exception ex)
				{
					SetException(ex);
					break;
				}
				
				yield return e;
			}
		
        }/*終端！！*/
    }
}
