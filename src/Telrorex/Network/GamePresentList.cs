/*
 * Builds the present-list call, which sends no parameters, and the object that receives the list.
 * Create returns a fresh request whose private constructor registers RequestFactory and
 * ResponseFactory as delegates. RequestFactory_Common joins the base URL with the endpoint and
 * marks the request with sessionExist and SERVER_TYPE.SIM. GamePresentListResponse keeps a
 * PresentData array, which its ParseResponse loop fills through a parse helper.
 */
using Framework;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Telrorex.Network;

namespace Telrorex.Network{
	public class GamePresentListRequest : ServerWebRequestFunctions {

		private GamePresentListRequest() {
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
		}

		public static GamePresentListRequest Create() {
			return new GamePresentListRequest();
		}

		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
			// stBaseURL is joined as is, so "B/" gives "B/game/PresentList.do".
			string url = stBaseURL + "game/PresentList.do";
			WWWForm parameters = new WWWForm();
            ServerWebRequest request = new ServerWebRequest(url, parameters, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GamePresentList", funcs);
			request.sessionExist = true;
			request.ServerType = SERVER_TYPE.SIM;
			return request;
		}

		public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs) {
			return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
		}

		public static ServerWebResponse ResponseFactory() {
    		return new GamePresentListResponse();
		}
	}

	public class GamePresentListResponse : ServerWebResponse {

		/// <summary>
		/// Starts null, so a reader must check for null before indexing it.
		/// </summary>
		public PresentData[] present_list;

		public GamePresentListResponse() {
			present_list = null;
			__type = "GamePresentList";
		}

	    public override IEnumerator ParseResponse(Dictionary<String, object> dictionary) {
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GamePresentListResponse(dictionary, this);
			while (true) {
				// Only MoveNext is guarded, because C# forbids yield return in a try with a catch.
				// Exceptions go to SetException and end the loop.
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
