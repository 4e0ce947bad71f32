/*
 * Performs the game-start login: a POST to game/Login.do carrying the account, device identifiers,
 * a check code, the asset version and a first-run flag, sent over https. Create copies all seven
 * values into public fields, and the private constructor hooks RequestFactory and ResponseFactory
 * into the base class delegates. When the request is built, RequestFactory rewrites the base URL's
 * http: scheme to https: before RequestFactory_Common assembles the form. The reply is parsed into
 * a GameLoginResponse holding the user id, an inquiry id, tutorial character data and a URL list.
 */
#define CODE_REBIRTH

using UnityEngine;
using System.Collections;
using Framework;

/* ゲーム開始時のログインを行います */
namespace Telrorex.Network
{
    /// <summary>
    /// Holds the login inputs as public fields, which are read only when RequestFactory_Common
    /// builds the form, so edits made after Create still take effect.
    /// </summary>
    public class GameLoginRequest : ServerWebRequestFunctions
    {
        /// <summary>
        /// 端末上で固有のアプリ端末共通の文字列
        /// </summary>
        public string account;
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
        /// check_code and asset_version_id are sent exactly as given, with no local checks.
        /// </summary>
        public string check_code;
        public string asset_version_id;
        /// <summary>
        /// インストール後初回制御
        /// Android:adjust[Android]
        /// iPhone:
        /// 0:初回
        /// 1:2回目以降
        /// </summary>
        public int rjbflg;

        private GameLoginRequest ( string account, string uuid, string noah_id, string device_id, string check_code, string asset_version_id, int rjbflg)
        {
            ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
            RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);

            this.account = account;
            this.uuid = uuid;
            this.noah_id = noah_id;
            this.device_id = device_id;
            this.check_code = check_code;
            this.asset_version_id = asset_version_id;
            this.rjbflg = rjbflg;
        }

        /*
          ゲーム開始時のログインを行います
         */
        public static GameLoginRequest Create (string account, string uuid, string noah_id, string device_id, string check_code, string asset_version_id, int rjbflg)
        {
            return new GameLoginRequest(account, uuid, noah_id, device_id, check_code, asset_version_id, rjbflg);
        }

        public ServerWebRequest RequestFactory_Common ( ServerResponseDelegate rspDelegate
		                                                , ServerResponseDelegate rspErrDelegate
		                                                , ServerWebAccessManager.ErrorMessageHandler errmsgHandler
		                                                , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal
		                                                , ServerWebRequestFunctions funcs, string stBaseURL)
        {
            string url = stBaseURL + @"game/Login.do";
            WWWForm cParams = new WWWForm();
            cParams.AddField("account", this.account);
            cParams.AddField("uuid", this.uuid);
            cParams.AddField("noah_id", this.noah_id);
            cParams.AddField("device_id", this.device_id);
            cParams.AddField("check_code", this.check_code);
            cParams.AddField("asset_version_id", this.asset_version_id);
            // rjbflg is the only numeric field and is sent as decimal text, so 1 becomes "1".
            cParams.AddField("rjbflg", this.rjbflg.ToString());
            ServerWebRequest cRequest = new ServerWebRequest(url, cParams, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameLogin", funcs);
            // Login is built with sessionExist false, as are the URL list and terms requests,
            // whereas registration sets it true.
            cRequest.sessionExist = false;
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
            return new GameLoginResponse();
        }
    }

    /* ゲーム開始時のログインを行います */
    public class GameLoginResponse : ServerWebResponse
    {
        /// <summary>
        /// ユーザーID
        /// </summary>
        public int user_id;
        /// <summary>
        /// 引き継ぎ用
        /// アカウントの暗号化した文字列
        /// </summary>
        public string inquiry_id;
        /// <summary>
        /// 選択されたチュートリアル用のキャラクタID。
        /// </summary>
        public int use_tutorial_chara_id;
        /// <summary>
        /// チュートリアルで利用可能なキャラクタ一覧
        /// </summary>
        public int[] tutorial_chara_list;
        /// <summary>
        /// External Usage. Only NetWork.
        /// 常用URL一覧
        /// </summary>
        public UrlData[] url_list;

        public GameLoginResponse ()
        {
            this.user_id = 0;
            this.inquiry_id = string.Empty;
            this.use_tutorial_chara_id = 0;
            // The two arrays start null, so code reading a response whose parse failed must handle
            // null tutorial_chara_list and url_list.
            this.tutorial_chara_list = null;
            this.url_list = null;

            __type = "GameLogin";
        }

        override public IEnumerator ParseResponse (System.Collections.Generic.Dictionary<string, object> dictionary)
        {
			// Uses the same stepping pattern as the other responses, driven by
			// ParseClass_GameLoginResponse.
			IEnumerator e = ServerResponseParseHelperExtension.ParseClass_GameLoginResponse(dictionary, this);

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
		}
    }
}
