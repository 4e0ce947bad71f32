/*
 * Builds the party-invite call, which posts the two strings u and v, and the object for its reply.
 * Create passes both values to a private constructor, which also registers the request and
 * response factories. RequestFactory_Common reads the fields when it runs, adds them to the form,
 * and returns a ServerWebRequest with sessionExist set and SERVER_TYPE.SIM.
 * GamePartyInviteResponse carries only its type name and parses through a guarded step loop.
 */
using Framework;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Telrorex.Network;

namespace Telrorex.Network{
	public class GamePartyInviteRequest : ServerWebRequestFunctions {

		public string u;
		public string v;
		private GamePartyInviteRequest(String u, String v) {
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
			// u and v are public and are read only when the request is built, so values set after
			// Create are the ones sent.
			this.u = u;
			this.v = v;
		}

		public static GamePartyInviteRequest Create(String u, String v) {
			return new GamePartyInviteRequest(u, v);
		}

		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
			string url = stBaseURL + "game/PartyInvite.do";
			WWWForm parameters = new WWWForm();
			// Both fields are added on every call, u before v, with no check on their contents.
			parameters.AddField("u", u);
			parameters.AddField("v", v);
            ServerWebRequest request = new ServerWebRequest(url, parameters, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GamePartyInvite", funcs);
			request.sessionExist = true;
			request.ServerType = SERVER_TYPE.SIM;
			return request;
		}

		public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs) {
			return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
		}

		public static ServerWebResponse ResponseFactory() {
    		return new GamePartyInviteResponse();
		}
	}

	public class GamePartyInviteResponse : ServerWebResponse {

		/// <summary>
		/// No reply fields are declared here; __type matches the name given to ServerWebRequest.
		/// </summary>
		public GamePartyInviteResponse() {
			__type = "GamePartyInvite";
		}

	    public override IEnumerator ParseResponse(Dictionary<String, object> dictionary) {
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GamePartyInviteResponse(dictionary, this);
			while (true) {
				// yield return cannot appear inside a try with a catch, so only MoveNext is
				// guarded. An exception is stored with SetException and ends parsing.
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
