/*
 * Tells the server that the limited mission list has been viewed, using a POST to
 * game/LimitedMissionViewed.do with an empty form, and reads back a reply that declares no fields
 * of its own. Create calls the private constructor, which hooks RequestFactory and ResponseFactory
 * into the base class, and RequestFactory hands NetworkContext.baseURL to RequestFactory_Common.
 * The response class holds nothing beyond its type tag. Whatever ParseResponse records therefore
 * goes to members inherited from ServerWebResponse.
 */
#define CODE_REBIRTH

using UnityEngine;
using System.Collections;
using Framework;

namespace Telrorex.Network
{
    /*
     　NW:【リミテッドミッション】ミッション一覧画面からボタン押下で呼ばれる通信処理
     */
    public class GameLimitedMissionViewedRequest : ServerWebRequestFunctions
    {
	
        /////////////////////入力ｉｆ//////////////////////////////
        /////////////////////////////////////////////////////////

        private GameLimitedMissionViewedRequest ()
        {
            ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
            RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);

        }

        public static GameLimitedMissionViewedRequest Create ()
        {
            return new GameLimitedMissionViewedRequest();
        }

        public ServerWebRequest RequestFactory_Common ( ServerResponseDelegate rspDelegate
		                                                , ServerResponseDelegate rspErrDelegate
		                                                , ServerWebAccessManager.ErrorMessageHandler errmsgHandler
		                                                , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal
		                                                , ServerWebRequestFunctions funcs, string stBaseURL)
        {
            string url = stBaseURL + @"game/LimitedMissionViewed.do";
            // No fields are added, so the request carries an empty form.
            WWWForm cParams = new WWWForm();
            ServerWebRequest cRequest = new ServerWebRequest(url, cParams, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameLimitedMissionViewed", funcs);
			// sessionExist is true here, unlike the login, URL list and terms requests.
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
            // Each call returns a new response object, so results from separate calls never share
            // state.
            return new GameLimitedMissionViewedResponse();
        }
    }

    /*
     　NW:【リミテッドミッション】ミッション一覧画面からボタン押下で呼ばれる通信処理
     */
    public class GameLimitedMissionViewedResponse : ServerWebResponse
    {
		
        //{"fail_code":0,"error_message":""}
        ////////////////////////////////////////////////////////////
        ////////////////////////////////////////////////////////////

        public GameLimitedMissionViewedResponse ()
        {
		
            /////////////////////////////////////////////////////////
            /////////////////////////////////////////////////////////

            __type = "GameLimitedMissionViewed";
        }

        override public IEnumerator ParseResponse (System.Collections.Generic.Dictionary<string, object> dictionary)
        {
			IEnumerator e =ServerResponseParseHelperExtension.ParseClass_GameLimitedMissionViewedResponse(dictionary, this);
		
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
				
				// Each successful step is followed by one yield, which hands back the helper
				// enumerator itself rather than its Current value.
				yield return e;
			}
		
        }/*終端！！*/
    }
}
