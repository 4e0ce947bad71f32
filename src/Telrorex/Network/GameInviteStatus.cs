/*
 * Builds the invite-status call and the object that receives its reply. GameInviteStatusRequest
 * can only be made through Create, because its constructor is private. That constructor stores
 * RequestFactory and ResponseFactory in the delegate fields inherited from
 * ServerWebRequestFunctions. RequestFactory_Common joins a base URL with the endpoint path, sends
 * an empty form, and sets sessionExist and SERVER_TYPE.SIM on the request.
 * GameInviteStatusResponse holds four reply fields, which ParseResponse fills by stepping a parse
 * helper one item at a time.
 */
using Framework;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Telrorex.Network;

namespace Telrorex.Network{
	public class GameInviteStatusRequest : ServerWebRequestFunctions {

		private GameInviteStatusRequest() {
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
		}

		public static GameInviteStatusRequest Create() {
			return new GameInviteStatusRequest();
		}

		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
			// stBaseURL is joined with no separator, so it must end in one: a base of "B/" gives
			// "B/game/InviteStatus.do".
			string url = stBaseURL + "game/InviteStatus.do";
			WWWForm parameters = new WWWForm();
            ServerWebRequest request = new ServerWebRequest(url, parameters, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameInviteStatus", funcs);
			request.sessionExist = true;
			request.ServerType = SERVER_TYPE.SIM;
			return request;
		}

		public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs) {
			// Fixes the base to NetworkContext.baseURL; RequestFactory_Common is the variant that
			// accepts another base.
			return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
		}

		public static ServerWebResponse ResponseFactory() {
    		return new GameInviteStatusResponse();
		}
	}

	public class GameInviteStatusResponse : ServerWebResponse {

		public int campaign_flg;
		public int invite_num;
		public String invite_num_str;
		public String disp_message;

		/// <summary>
		/// The counts start at 0 and the strings start empty rather than null. __type matches the
		/// name passed to ServerWebRequest.
		/// </summary>
		public GameInviteStatusResponse() {
			campaign_flg = 0;
			invite_num = 0;
			invite_num_str = string.Empty;
			disp_message = string.Empty;
			__type = "GameInviteStatus";
		}

	    public override IEnumerator ParseResponse(Dictionary<String, object> dictionary) {
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GameInviteStatusResponse(dictionary, this);
			while (true) {
				// C# does not allow yield return inside a try that has a catch, so only MoveNext
				// is guarded. A helper exception is stored with SetException and ends the loop
				// quietly instead of reaching the caller.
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
