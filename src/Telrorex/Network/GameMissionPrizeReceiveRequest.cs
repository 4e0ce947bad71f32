/*
 * Claims mission rewards. Create takes an array of regular mission ids, and when the request is
 * built each id becomes a separate regular_mission_id field in a POST to
 * game/MissionPrizeReceive.do. The reply is parsed into a GameMissionPrizeReceiveResponse carrying
 * update flags, refreshed regular and limited mission lists, clear counts and a present count. The
 * private constructor hooks RequestFactory and ResponseFactory into the base class, and
 * RequestFactory supplies NetworkContext.baseURL unchanged.
 */
#define CODE_REBIRTH

using UnityEngine;
using System.Collections;
using Framework;

namespace Telrorex.Network
{
    /*
     　NW:【ミッション】ミッションで報酬を受け取ったときに呼ばれる処理
     */
    public class GameMissionPrizeReceiveRequest : ServerWebRequestFunctions
    {
	
        /////////////////////入力ｉｆ//////////////////////////////
        public int[] regular_mission_id;
        /////////////////////////////////////////////////////////

        private GameMissionPrizeReceiveRequest (int[] regular_mission_id)
        {
            ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
            RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);

            // The array is stored by reference, so changes the caller makes to it before the
            // request is built are what gets sent.
            this.regular_mission_id = regular_mission_id;

        }

        public static GameMissionPrizeReceiveRequest Create ( int[] regular_mission_id)
        {
            return new GameMissionPrizeReceiveRequest(regular_mission_id);
        }

        public ServerWebRequest RequestFactory_Common ( ServerResponseDelegate rspDelegate
		                                                , ServerResponseDelegate rspErrDelegate
		                                                , ServerWebAccessManager.ErrorMessageHandler errmsgHandler
		                                                , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal
		                                                , ServerWebRequestFunctions funcs, string stBaseURL)
        {
            string url = stBaseURL + @"game/MissionPrizeReceive.do";
            WWWForm cParams = new WWWForm();
            // A null or empty array skips the loop and sends an empty form instead of throwing.
            if (this.regular_mission_id != null && this.regular_mission_id.Length>0)
            {
                foreach(int obj in this.regular_mission_id)
                {
                    // The same key is added once per id, in array order: ids {3, 7} give
                    // regular_mission_id=3 then regular_mission_id=7, and a duplicate id is sent
                    // twice.
                    cParams.AddField("regular_mission_id", obj.ToString());
                }
            }
            ServerWebRequest cRequest = new ServerWebRequest(url, cParams, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameMissionPrizeReceive", funcs);
			// sessionExist is true, as for every game/ request here except login.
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
            return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
        }

        public static ServerWebResponse ResponseFactory ()
        {
            return new GameMissionPrizeReceiveResponse();
        }
    }

    /*
     　NW:【ミッション】ミッションで報酬を受け取ったときに呼ばれる処理
     */
    public class GameMissionPrizeReceiveResponse : ServerWebResponse
    {
		
        //{"fail_code":0,"error_message":"","regular_mission_update":0,"regular_mission_list":[],"regular_mission_clear_num":0,"limited_mission_update":0,"limited_mission_list":[],"limited_mission_clear_num":0,"present_num":0}
        ////////////////////////////////////////////////////////////
        public int regular_mission_update;
        /// <summary>
        /// Each list is paired with an update flag and a clear count, regular first and limited
        /// second.
        /// </summary>
        public MissionData[] regular_mission_list;
        public int regular_mission_clear_num;
        public int limited_mission_update;
        public MissionData[] limited_mission_list;
        public int limited_mission_clear_num;
        public int present_num;
        ////////////////////////////////////////////////////////////

        public GameMissionPrizeReceiveResponse ()
        {

            /////////////////////////////////////////////////////////
            regular_mission_update = 0;
            // The lists start null and all counts start at 0, including present_num.
            regular_mission_list = null;
            regular_mission_clear_num = 0;
            limited_mission_update = 0;
            limited_mission_list = null;
            limited_mission_clear_num = 0;
            present_num = 0;
            /////////////////////////////////////////////////////////

            __type = "GameMissionPrizeReceive";
        }

        override public IEnumerator ParseResponse (System.Collections.Generic.Dictionary<string, object> dictionary)
        {
			IEnumerator e =ServerResponseParseHelperExtension.ParseClass_GameMissionPrizeReceiveResponse(dictionary, this);
		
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
					// If the helper throws partway, SetException records it, and fields parsed so
					// far keep their values.
					SetException(ex);
					break;
				}
				
				yield return e;
			}
		
        }/*終端！！*/
    }
}
