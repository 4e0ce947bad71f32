/*
 * Creates the request for the FriendWaitApprovalList endpoint, sent with an empty form, and the
 * response that receives a FriendData array. Create is the only public way in. The private
 * constructor registers RequestFactory and ResponseFactory as delegates. RequestFactory supplies
 * NetworkContext.baseURL to RequestFactory_Common. Later, ParseResponse drives the generated parse
 * helper over the decoded dictionary.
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
	public class GameFriendWaitApprovalListRequest : ServerWebRequestFunctions
	{
		/// <summary>
		/// Delegates are bound here, so every instance carries its own request factory and the
		/// shared static response factory.
		/// </summary>
		private GameFriendWaitApprovalListRequest()
		{
			this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
			this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		}

		// Request作成のポイントは > 
		// 1.外部から参照される create
		// 2.サーバ直叩き等に行う各パラメータのセット
		// RequestFactoryが最後に ServerWebRequest 型を返すところ！
		public static GameFriendWaitApprovalListRequest Create()
		{
			GameFriendWaitApprovalListRequest request = new GameFriendWaitApprovalListRequest();

			return request;
		}

		/// <summary>
		/// Because the base URL is a parameter, a caller can target a base other than
		/// NetworkContext.baseURL. The "GameFriendWaitApprovalList" name given to ServerWebRequest
		/// matches the response's __type.
		/// </summary>
		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
		{
			string stUrl  = stBaseURL + "game/FriendWaitApprovalList.do";
			WWWForm form = new WWWForm();
			
			ServerWebRequest request = new ServerWebRequest(stUrl, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameFriendWaitApprovalList", funcs);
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
			GameFriendWaitApprovalListResponse response = new GameFriendWaitApprovalListResponse();
			return response;
		}
	}

	//******** レスポンス関連 ********
	public class GameFriendWaitApprovalListResponse : ServerWebResponse
	{
		/// <summary> 返答用配列 </summary>
		public FriendData[] user_list;
		
		
		public GameFriendWaitApprovalListResponse() {
			// A null here means the list was never assigned, so readers must check for null before
			// iterating.
			this.user_list = null;
			this.__type = "GameFriendWaitApprovalList";
		}
		
		public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary) {
			IEnumerator parser = ServerResponseParseHelperExtension.ParseClass_GameFriendWaitApprovalListResponse(dictionary, this);
			// Each pass advances the helper one step and yields the helper enumerator itself, not
			// its Current value. A thrown exception is recorded with SetException and stops the
			// loop, so the exception never escapes to the iterating code.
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
