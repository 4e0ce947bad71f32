/*
 * Builds the recommended-user-list call and the object that receives its FriendData array. The
 * request takes no arguments. Its private constructor registers RequestFactory and ResponseFactory
 * in the inherited delegate fields, and Create is the only way to obtain one.
 * RequestFactory_Common joins the base URL with the endpoint, sends an empty form, and sets
 * sessionExist and SERVER_TYPE.SIM. The response's ParseResponse steps a parse helper and records
 * any exception instead of throwing it.
 */
using Framework;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Telrorex.Network;

namespace Telrorex.Network{
	public class GameRecommendedUserListRequest : ServerWebRequestFunctions {

		private GameRecommendedUserListRequest() {
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
		}

		public static GameRecommendedUserListRequest Create() {
			return new GameRecommendedUserListRequest();
		}

		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
			// stBaseURL is joined without a separator, so a base of "B/" gives
			// "B/game/RecommendedUserList.do".
			string url = stBaseURL + "game/RecommendedUserList.do";
			WWWForm parameters = new WWWForm();
            ServerWebRequest request = new ServerWebRequest(url, parameters, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameRecommendedUserList", funcs);
			request.sessionExist = true;
			request.ServerType = SERVER_TYPE.SIM;
			return request;
		}

		public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs) {
			return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
		}

		public static ServerWebResponse ResponseFactory() {
    		return new GameRecommendedUserListResponse();
		}
	}

	public class GameRecommendedUserListResponse : ServerWebResponse {

		/// <summary>
		/// Starts null, so callers must handle null before using the list.
		/// </summary>
		public FriendData[] user_list;

		public GameRecommendedUserListResponse() {
			user_list = null;
			__type = "GameRecommendedUserList";
		}

	    public override IEnumerator ParseResponse(Dictionary<String, object> dictionary) {
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GameRecommendedUserListResponse(dictionary, this);
			while (true) {
				// C# forbids yield return inside a try with a catch, so only MoveNext is guarded.
				// An exception is stored with SetException and stops the loop.
				try {
					if (!en.MoveNext()) {
						break;
					}
				} catch (Exception e) {
					SetException(e);
					break;
				}
				yield return en;
			}
        }
    }
}
