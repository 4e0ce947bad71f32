/*
 * Builds the update-party-friend call, which sends no parameters, and the object that receives
 * three integer results. The request can only be made through Create. Its constructor stores
 * RequestFactory and ResponseFactory in the delegate fields inherited from
 * ServerWebRequestFunctions. RequestFactory_Common forms the endpoint URL from a base and sets
 * sessionExist and SERVER_TYPE.SIM. The response's ParseResponse steps a parse helper and records
 * any thrown exception instead of passing it on.
 */
using Framework;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Telrorex.Network;

namespace Telrorex.Network{
	public class GameUpdatePartyFriendRequest : ServerWebRequestFunctions {

		private GameUpdatePartyFriendRequest() {
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
		}

		public static GameUpdatePartyFriendRequest Create() {
			return new GameUpdatePartyFriendRequest();
		}

		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
			// stBaseURL is concatenated directly, so a base of "B/" gives
			// "B/game/UpdatePartyFriend.do".
			string url = stBaseURL + "game/UpdatePartyFriend.do";
			WWWForm parameters = new WWWForm();
            ServerWebRequest request = new ServerWebRequest(url, parameters, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameUpdatePartyFriend", funcs);
			request.sessionExist = true;
			request.ServerType = SERVER_TYPE.SIM;
			return request;
		}

		public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs) {
			return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
		}

		public static ServerWebResponse ResponseFactory() {
    		return new GameUpdatePartyFriendResponse();
		}
	}

	public class GameUpdatePartyFriendResponse : ServerWebResponse {

		public int regular_mission_clear_num;
		public int reload_time_friend;
		public int is_update_friend;

		/// <summary>
		/// All three values start at 0 and keep that value for any field the parse step does not
		/// set.
		/// </summary>
		public GameUpdatePartyFriendResponse() {
			regular_mission_clear_num = 0;
			reload_time_friend = 0;
			is_update_friend = 0;
			__type = "GameUpdatePartyFriend";
		}

	    public override IEnumerator ParseResponse(Dictionary<String, object> dictionary) {
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GameUpdatePartyFriendResponse(dictionary, this);
			while (true) {
				// C# forbids yield return inside a try with a catch, so only MoveNext is in the
				// try. An exception is stored with SetException and ends iteration.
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
