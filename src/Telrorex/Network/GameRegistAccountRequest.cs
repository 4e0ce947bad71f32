/*
 * Registers a new account. Create stores a name, device identifiers, a platform code and a
 * registration route, and RequestFactory_Common posts all six as form fields to
 * game/RegistAccount.do. As with the login request, RequestFactory switches the base URL from
 * http: to https: before building. The reply is parsed into a GameRegistAccountResponse that
 * carries only the new account id, which starts empty.
 */
#define CODE_REBIRTH

using UnityEngine;
using System.Collections;
using Framework;

/* 新規アカウント登録を行います */
namespace Telrorex.Network
{
    /// <summary>
    /// Every field is sent as given, with integers turned into decimal text.
    /// </summary>
    public class GameRegistAccountRequest : ServerWebRequestFunctions
    {
        /// <summary>
        /// 登録する名前。末尾サロゲート修正対象
        /// </summary>
        public string name;
        /// <summary>
        /// Android:UUIDTable
        /// iPhone:Any Value
        /// </summary>
        public string uuid;
        /// <summary>
        /// NOAH SDKのToken
        /// </summary>
        public string noah_id;
        /// <summary>
        /// Android:getCuid(Context)
        /// iPhone:[IMKit UDID]
        /// </summary>
        public string device_id;
        /// <summary>
        /// 0always
        /// 1android
        /// 2ios
        /// 3mobage
        /// 4wp
        /// 5adot
        /// 6amazon
        /// </summary>
        public int platform;
        /// <summary>
        /// 8アプリ直接
        /// 9フリックちゃんアプリ
        /// </summary>
        public int register_route;

        private GameRegistAccountRequest ( string name, string uuid, string noah_id, string device_id, int platform, int register_route)
        {
            ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
            RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);

            this.name = name;
            this.uuid = uuid;
            this.noah_id = noah_id;
            this.device_id = device_id;
            // The summary above numbers Android 1 and iOS 2, the reverse of
            // CommonGetUrlRequest.ePlatform (IOS = 1, ANDROID = 2), so as documented the two codes
            // are not interchangeable.
            this.platform = platform;
            this.register_route = register_route;
        }

        /*
          新規アカウント登録を行います
         */
        public static GameRegistAccountRequest Create (string name, string uuid, string noah_id, string device_id, int platform, int register_route)
        {
            return new GameRegistAccountRequest(name, uuid, noah_id, device_id, platform, register_route);
        }

        public ServerWebRequest RequestFactory_Common ( ServerResponseDelegate rspDelegate
		                                                , ServerResponseDelegate rspErrDelegate
		                                                , ServerWebAccessManager.ErrorMessageHandler errmsgHandler
		                                                , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal
		                                                , ServerWebRequestFunctions funcs,string stBaseURL)
        {
            string url = stBaseURL + @"game/RegistAccount.do";
            WWWForm cParams = new WWWForm();
            // This class makes no change to name, and the form gets it exactly as stored.
            cParams.AddField("name", this.name);
            cParams.AddField("uuid", this.uuid);
            cParams.AddField("noah_id", this.noah_id);
            cParams.AddField("device_id", this.device_id);
            cParams.AddField("platform", this.platform.ToString());
            // register_route, which its summary gives as 8 or 9, is sent as text such as "8".
            cParams.AddField("register_route", this.register_route.ToString());
            ServerWebRequest cRequest = new ServerWebRequest(url, cParams, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameRegistAccount", funcs);
			// Registration sets sessionExist true, although login sets it false.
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
            return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL.Replace ("http:", "https:"));
        }

        public static ServerWebResponse ResponseFactory ()
        {
            return new GameRegistAccountResponse();
        }
    }

    /* 新規アカウント登録を行います */
    public class GameRegistAccountResponse : ServerWebResponse
    {
        /// <summary>
        /// 登録したアカウントのハッシュ化したID
        /// </summary>
        public string account_id;

        public GameRegistAccountResponse ()
        {
            // account_id starts empty rather than null, so it reads "" if parsing stops before
            // setting it.
            this.account_id = string.Empty;

            __type = "GameRegistAccount";
        }

        override public IEnumerator ParseResponse (System.Collections.Generic.Dictionary<string, object> dictionary)
        {
			IEnumerator e = ServerResponseParseHelperExtension.ParseClass_GameRegistAccountResponse(dictionary, this);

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
					// A parse failure is stored on the response and ends the loop, and nothing is
					// rethrown.
					SetException(ex);
					break;
				}
				
				yield return e;
			}
		}
    }
}
