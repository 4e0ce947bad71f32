/*
 * Reports that a mission poster was opened. Create keeps one poster id, and RequestFactory_Common
 * sends it as the poster_id field of a POST to game/PosterOpen.do. The reply is parsed into a
 * GamePosterOpenResponse with a count of new poster missions and a poster list. Two things tie the
 * request and response together: the factory delegates the private constructor registers, and the
 * shared tag "GamePosterOpen", used as the request name and the response __type.
 */
#define CODE_REBIRTH

using UnityEngine;
using System.Collections;
using Framework;

namespace Telrorex.Network
{
    /*
     　NW:【ミッションポスター】ポスター展開時に呼ばれる通信処理
     */
    public class GamePosterOpenRequest : ServerWebRequestFunctions
    {
	
        /////////////////////入力ｉｆ//////////////////////////////
        public int poster_id;
        /////////////////////////////////////////////////////////

        private GamePosterOpenRequest (int poster_id)
        {
            ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
            RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);

            this.poster_id = poster_id;

        }

        public static GamePosterOpenRequest Create ( int poster_id)
        {
            return new GamePosterOpenRequest(poster_id);
        }

        public ServerWebRequest RequestFactory_Common ( ServerResponseDelegate rspDelegate
		                                                , ServerResponseDelegate rspErrDelegate
		                                                , ServerWebAccessManager.ErrorMessageHandler errmsgHandler
		                                                , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal
		                                                , ServerWebRequestFunctions funcs, string stBaseURL)
        {
            string url = stBaseURL + @"game/PosterOpen.do";
            WWWForm cParams = new WWWForm();
            // The int id is sent as decimal text, and zero or negative ids are not rejected here.
            cParams.AddField("poster_id", this.poster_id.ToString());
            ServerWebRequest cRequest = new ServerWebRequest(url, cParams, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GamePosterOpen", funcs);
			// Sent with sessionExist true.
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
            // The base URL comes from NetworkContext.baseURL with no scheme change.
            return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
        }

        public static ServerWebResponse ResponseFactory ()
        {
            return new GamePosterOpenResponse();
        }
    }

    /*
     　NW:【ミッションポスター】ポスター展開時に呼ばれる通信処理
     */
    public class GamePosterOpenResponse : ServerWebResponse
    {
		
        //{"fail_code":0,"error_message":"","poster_mission_new_num":0,"poster_list":[]}
        ////////////////////////////////////////////////////////////
        public int poster_mission_new_num;
        public PosterData[] poster_list;
        ////////////////////////////////////////////////////////////

        public GamePosterOpenResponse ()
        {

            /////////////////////////////////////////////////////////
            poster_mission_new_num = 0;
            // poster_list starts null and poster_mission_new_num starts at 0 until ParseResponse
            // fills them.
            poster_list = null;
            /////////////////////////////////////////////////////////

            __type = "GamePosterOpen";
        }

        override public IEnumerator ParseResponse (System.Collections.Generic.Dictionary<string, object> dictionary)
        {
			// Driven by ParseClass_GamePosterOpenResponse, and an exception ends the loop after
			// SetException.
			IEnumerator e =ServerResponseParseHelperExtension.ParseClass_GamePosterOpenResponse(dictionary, this);
		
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
