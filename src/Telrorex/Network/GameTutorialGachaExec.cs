/*
 * Requests the tutorial gacha draw from TutorialGachaExec.do without parameters. It defines the
 * response holding draw results, the full character list and the gacha consumption data. Unlike
 * GameGachaExecRequest, it carries no gacha id or count, so the form stays empty. Create, the
 * private constructor, RequestFactory and RequestFactory_Common follow the same delegate-binding
 * and base-URL path as the other requests. ParseResponse fills the response through the generated
 * helper.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
//using Telrorex.Utility;
using Framework;

namespace Telrorex.Network
{
	//******** リクエスト関連 ********
	public class GameTutorialGachaExecRequest : ServerWebRequestFunctions
	{
		/// <summary>
		/// Binds both factories as delegates; no state is stored because the request has no
		/// parameters.
		/// </summary>
		private GameTutorialGachaExecRequest()
		{
			this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
			this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		}

		// Request作成のポイントは > 
		// 1.外部から参照される create
		// 2.サーバ直叩き等に行う各パラメータのセット
		// RequestFactoryが最後に ServerWebRequest 型を返すところ！
		public static GameTutorialGachaExecRequest Create()
		{
			GameTutorialGachaExecRequest request = new GameTutorialGachaExecRequest();

			return request;
		}

		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
		{
			// Joins the base and "game/TutorialGachaExec.do" directly, so the base must already
			// end with a separator.
			string stUrl  = stBaseURL + "game/TutorialGachaExec.do";
			// No AddField calls follow, so the request is sent with an empty form.
			WWWForm form = new WWWForm();
			
			ServerWebRequest request = new ServerWebRequest(stUrl, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameTutorialGachaExec", funcs);
			request.sessionExist = true;
			request.ServerType = SERVER_TYPE.SIM;
			return request;
		}

		public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
		{
			return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
		}

		public static ServerWebResponse ResponseFactory()
		{
			GameTutorialGachaExecResponse response = new GameTutorialGachaExecResponse();
			return response;
		}
	}

	//******** レスポンス関連 ********
	public class GameTutorialGachaExecResponse : ServerWebResponse
	{
		/// <summary> ガチャ引いた結果 </summary>
		public GachaResultData[] result;
		/// <summary> 全キャラクターリスト </summary>
		public CharacterData[] characters;
		/// <summary> ガチャ消費データ </summary>
		public GachaData gacha_data;
		
		/// <summary>
		/// The two arrays start as null and gacha_data as an empty instance, so only gacha_data can
		/// be read safely before parsing assigns values.
		/// </summary>
		public GameTutorialGachaExecResponse() {
			this.result = null;
			this.characters = null;
			this.gacha_data = new GachaData();
			this.__type = "GameTutorialGachaExec";
		}
		
		/// <summary>
		/// Yields the helper enumerator each step and converts any thrown exception into a
		/// SetException call that stops the enumeration.
		/// </summary>
		public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary) {
			IEnumerator parser = ServerResponseParseHelperExtension.ParseClass_GameTutorialGachaExecResponse(dictionary, this);
			while (true) {
				try {
					if (!parser.MoveNext()) {
						break;
					}
				} catch (Exception ex) {
					SetException(ex);
					break;
				}
				yield return parser;
			}
		}
	}


} // Telrorex.Network 
