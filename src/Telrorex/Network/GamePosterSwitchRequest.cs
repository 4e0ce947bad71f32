/*
 * Switches the active mission poster by sending one poster id as poster_id in a POST to
 * game/PosterSwitch.do. On the request side it matches GamePosterOpenRequest, and only the path,
 * the tag "GamePosterSwitch" and the response type differ. The GamePosterSwitchResponse holds a
 * mission count, a cleared mission count and a poster list, which ParseResponse fills through its
 * helper. The private constructor wires RequestFactory and ResponseFactory into the base class,
 * and RequestFactory passes NetworkContext.baseURL unchanged.
 */
#define CODE_REBIRTH

using UnityEngine;
using System.Collections;
using Framework;

namespace Telrorex.Network
{
    /*
     　NW:【ミッションポスター】ポスター変更時に呼ばれる通信処理
     */
    public class GamePosterSwitchRequest : ServerWebRequestFunctions
    {
	
        /////////////////////入力ｉｆ//////////////////////////////
        public int poster_id;
        /////////////////////////////////////////////////////////

        private GamePosterSwitchRequest (int poster_id)
        {
            ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
            RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);

            // poster_id is public, so it can be changed after Create, because
            // RequestFactory_Common reads it only when building the form.
            this.poster_id = poster_id;

        }

        public static GamePosterSwitchRequest Create ( int poster_id)
        {
            return new GamePosterSwitchRequest(poster_id);
        }

        public ServerWebRequest RequestFactory_Common ( ServerResponseDelegate rspDelegate
		                                                , ServerResponseDelegate rspErrDelegate
		                                                , ServerWebAccessManager.ErrorMessageHandler errmsgHandler
		                                                , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal
		                                                , ServerWebRequestFunctions funcs, string stBaseURL)
        {
            string url = stBaseURL + @"game/PosterSwitch.do";
            WWWForm cParams = new WWWForm();
            // The id is sent as text, so poster id 12 becomes "12".
            cParams.AddField("poster_id", this.poster_id.ToString());
            ServerWebRequest cRequest = new ServerWebRequest(url, cParams, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GamePosterSwitch", funcs);
			// Sent with sessionExist true and server type SIM, like the other poster and mission
			// requests.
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
            return new GamePosterSwitchResponse();
        }
    }

    /*
     　NW:【ミッションポスター】ポスター変更時に呼ばれる通信処理
     */
    public class GamePosterSwitchResponse : ServerWebResponse
    {
		
        //{"fail_code":0,"error_message":"","mission_num":0,"clear_mission_num":0,"poster_list":[{"id":1,"disp_order":1,"category_id":1,"body":"ポスター説明文章。BelviVik共通。","sale_flg":0,"location":"poster_freestyle_001","star_num":0,"mission_num":0,"clear_mission_num":0,"new_mission_num":0,"user_state":1,"bonus_flg":0,"bonus_viewed":0}]}
        ////////////////////////////////////////////////////////////
        public int mission_num;
        public int clear_mission_num;
        public PosterData[] poster_list;
        ////////////////////////////////////////////////////////////

        public GamePosterSwitchResponse ()
        {

            /////////////////////////////////////////////////////////
            mission_num = 0;
            // Both counts start at 0 and poster_list starts null before parsing.
            clear_mission_num = 0;
            poster_list = null;
            /////////////////////////////////////////////////////////

            __type = "GamePosterSwitch";
        }

        override public IEnumerator ParseResponse (System.Collections.Generic.Dictionary<string, object> dictionary)
        {
			// Runs ParseClass_GamePosterSwitchResponse one step per loop iteration.
			IEnumerator e =ServerResponseParseHelperExtension.ParseClass_GamePosterSwitchResponse(dictionary, this);
		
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
					// An exception inside the helper is caught here, recorded with SetException,
					// and ends parsing.
					SetException(ex);
					break;
				}
				
				yield return e;
			}
		
        }/*終端！！*/
    }
}
