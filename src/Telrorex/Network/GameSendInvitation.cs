/*
 * Builds the send-invitation call for a single target user and the object for its reply. Create
 * passes the target id to a private constructor, which also registers RequestFactory and
 * ResponseFactory. RequestFactory_Common posts that id as one form field and returns a
 * ServerWebRequest with sessionExist and SERVER_TYPE.SIM set. The response declares no data
 * fields, and its ParseResponse runs the matching parse helper inside a guarded loop.
 */
using Framework;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Telrorex.Network;

namespace Telrorex.Network{
	public class GameSendInvitationRequest : ServerWebRequestFunctions {

		public int target_user_id;
		private GameSendInvitationRequest(int target_user_id) {
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
			// Public field, read only when the request is built, so a value assigned after Create
			// is the one sent.
			this.target_user_id = target_user_id;
		}

		public static GameSendInvitationRequest Create(int target_user_id) {
			return new GameSendInvitationRequest(target_user_id);
		}

		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
			string url = stBaseURL + "game/SendInvitation.do";
			WWWForm parameters = new WWWForm();
			// Always sent, including 0, as decimal text: 42 becomes "42".
			parameters.AddField("target_user_id", target_user_id.ToString());
            ServerWebRequest request = new ServerWebRequest(url, parameters, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameSendInvitation", funcs);
			request.sessionExist = true;
			request.ServerType = SERVER_TYPE.SIM;
			return request;
		}

		public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs) {
			// Fixes the base to NetworkContext.baseURL; the endpoint is appended directly, giving
			// base + "game/SendInvitation.do".
			return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
		}

		public static ServerWebResponse ResponseFactory() {
    		return new GameSendInvitationResponse();
		}
	}

	public class GameSendInvitationResponse : ServerWebResponse {

		public GameSendInvitationResponse() {
			__type = "GameSendInvitation";
		}

	    public override IEnumerator ParseResponse(Dictionary<String, object> dictionary) {
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GameSendInvitationResponse(dictionary, this);
			while (true) {
				// C# bars yield return inside a try with a catch, so only MoveNext is guarded. A
				// failure is stored by SetException and iteration ends.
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
