/*
 * Requests the gacha and banner lists from the GachaBanner endpoint with no form fields. It also
 * defines the response that holds those lists, two badge counts and three tab labels. Create
 * builds the object through a private constructor that binds RequestFactory and ResponseFactory as
 * delegates. RequestFactory adds NetworkContext.baseURL and calls RequestFactory_Common, which
 * creates the ServerWebRequest and sets its session flag and server type. ParseResponse then fills
 * the response fields through the generated helper.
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
	public class GameGachaBannerRequest : ServerWebRequestFunctions
	{
		private GameGachaBannerRequest()
		{
			this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
			this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		}

		// Request作成のポイントは > 
		// 1.外部から参照される create
		// 2.サーバ直叩き等に行う各パラメータのセット
		// RequestFactoryが最後に ServerWebRequest 型を返すところ！
		public static GameGachaBannerRequest Create()
		{
			GameGachaBannerRequest request = new GameGachaBannerRequest();

			return request;
		}

		/// <summary>
		/// The URL is the base followed directly by "game/GachaBanner.do", so the base needs its
		/// trailing separator.
		/// </summary>
		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
		{
			string stUrl  = stBaseURL + "game/GachaBanner.do";
			WWWForm form = new WWWForm();
			
			ServerWebRequest request = new ServerWebRequest(stUrl, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGachaBanner", funcs);
			// Both settings are applied after construction and are the same on every request built
			// here.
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
			GameGachaBannerResponse response = new GameGachaBannerResponse();
			return response;
		}
	}

	//******** レスポンス関連 ********
	public class GameGachaBannerResponse : ServerWebResponse
	{
		/// <summary> ガチャリスト </summary>
		public GachaData[] gacha_list;
		/// <summary> バナーリスト </summary>
		public BannerData[] banner_list;
		/// <summary> ガチャバッジ(通常) </summary>
		public int gacha_badge_normal;
		/// <summary> ガチャバッジ(イベント) </summary>
		public int gacha_badge_event;
		
		/// <summary> タブ名 : CP </summary>
		public string tab_name_cp_gacha;
		
		/// <summary> タブ名 : コインガチャ </summary>
		public string tab_name_coin_gacha;
		
		/// <summary> タブ名 : 学屋ガチャ </summary>
		public string tab_name_gakuya_gacha;
		
		
		/// <summary>
		/// Until parsing assigns them, the tab names read as empty strings rather than null, the
		/// badge counts read as 0, and both lists stay null.
		/// </summary>
		public GameGachaBannerResponse() {
			this.gacha_list = null;
			this.banner_list = null;
			this.gacha_badge_normal = 0;
			this.gacha_badge_event = 0;
			this.tab_name_cp_gacha = string.Empty;
			this.tab_name_coin_gacha = string.Empty;
			this.tab_name_gakuya_gacha = string.Empty;
			this.__type = "GameGachaBanner";
		}
		
		/// <summary>
		/// The try wraps only MoveNext, because a yield return cannot appear inside a try that has
		/// a catch clause. A parse failure is handed to SetException and ends the iteration
		/// quietly.
		/// </summary>
		public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary) {
			IEnumerator parser = ServerResponseParseHelperExtension.ParseClass_GameGachaBannerResponse(dictionary, this);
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
