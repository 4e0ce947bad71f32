/*
 * Builds the party friend request call, which posts a list of user ids, and the object for its
 * reply. Create is the only way in, and it keeps the given array on the request. When
 * RequestFactory_Common runs, it turns each id into a form field and sets the session and server
 * type on a ServerWebRequest. The response class holds only its type name; ParseResponse drives
 * the matching parse helper and captures any exception it throws.
 */
using Framework;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Telrorex.Network;

namespace Telrorex.Network{
	public class GamePartyFriendRequestRequest : ServerWebRequestFunctions {

		public int[] user_ids;
		private GamePartyFriendRequestRequest(int[] user_ids) {
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
			// The array reference is stored, not copied, so any changes the caller makes before
			// the request is built are what gets sent.
			this.user_ids = user_ids;
		}

		public static GamePartyFriendRequestRequest Create(int[] user_ids) {
			return new GamePartyFriendRequestRequest(user_ids);
		}

		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
			string url = stBaseURL + "game/PartyFriendRequest.do";
			WWWForm parameters = new WWWForm();
			// A null or empty user_ids adds no field at all. Otherwise each id becomes its own
			// "user_ids" entry in array order, so [3, 7] posts the key twice, with "3" and then
			// "7".
			if (user_ids != null && user_ids.Length > 0) {
				foreach (int v in user_ids) {
					parameters.AddField("user_ids", v.ToString());
				}
			}
            ServerWebRequest request = new ServerWebRequest(url, parameters, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GamePartyFriendRequest", funcs);
			request.sessionExist = true;
			request.ServerType = SERVER_TYPE.SIM;
			return request;
		}

		public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs) {
			// Fixes the base to NetworkContext.baseURL; the joined path becomes base +
			// "game/PartyFriendRequest.do".
			return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
		}

		public static ServerWebResponse ResponseFactory() {
    		return new GamePartyFriendRequestResponse();
		}
	}

	public class GamePartyFriendRequestResponse : ServerWebResponse {

		/// <summary>
		/// The reply declares no data fields of its own; only __type is set.
		/// </summary>
		public GamePartyFriendRequestResponse() {
			__type = "GamePartyFriendRequest";
		}

	    public override IEnumerator ParseResponse(Dictionary<String, object> dictionary) {
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GamePartyFriendRequestResponse(dictionary, this);
			while (true) {
				// Only MoveNext sits in the try, because C# forbids yield return inside a try with
				// a catch. A failure is stored via SetException and iteration simply stops.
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
