/*
 * Builds the set-party-ID call, which posts a party id and three integer flags, and the object
 * that receives its reply. Create passes all four values to a private constructor that also
 * registers the request and response factories. RequestFactory_Common writes each value as a
 * decimal form field and sets sessionExist and SERVER_TYPE.SIM on the ServerWebRequest.
 * GameSetPartyIDResponse returns one integer, which its ParseResponse loop fills through a parse
 * helper.
 */
using Framework;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Telrorex.Network;

namespace Telrorex.Network{
	public class GameSetPartyIDRequest : ServerWebRequestFunctions {

		/// <summary>
		/// Held as long, so ids above the int range are kept whole when sent.
		/// </summary>
		public long party_id;
		public int has_agreed_agreement;
		public int is_registered_account;
		public int is_resistered_phone_number;
		private GameSetPartyIDRequest(long party_id, int has_agreed_agreement, int is_registered_account, int is_resistered_phone_number) {
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
			this.party_id = party_id;
			this.has_agreed_agreement = has_agreed_agreement;
			this.is_registered_account = is_registered_account;
			this.is_resistered_phone_number = is_resistered_phone_number;
		}

		public static GameSetPartyIDRequest Create(long party_id, int has_agreed_agreement, int is_registered_account, int is_resistered_phone_number) {
			return new GameSetPartyIDRequest(party_id, has_agreed_agreement, is_registered_account, is_resistered_phone_number);
		}

		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
			string url = stBaseURL + "game/SetPartyID.do";
			WWWForm parameters = new WWWForm();
			// All four fields are sent on every call, even at 0, in the order shown. For example,
			// party_id 5000000000 is sent as "5000000000".
			parameters.AddField("party_id", party_id.ToString());
			parameters.AddField("has_agreed_agreement", has_agreed_agreement.ToString());
			parameters.AddField("is_registered_account", is_registered_account.ToString());
			// The form key is sent exactly as spelled here, so renaming the field must leave this
			// string unchanged.
			parameters.AddField("is_resistered_phone_number", is_resistered_phone_number.ToString());
            ServerWebRequest request = new ServerWebRequest(url, parameters, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameSetPartyID", funcs);
			request.sessionExist = true;
			request.ServerType = SERVER_TYPE.SIM;
			return request;
		}

		public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs) {
			// Uses NetworkContext.baseURL as the base; the full path is base +
			// "game/SetPartyID.do".
			return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
		}

		public static ServerWebResponse ResponseFactory() {
    		return new GameSetPartyIDResponse();
		}
	}

	public class GameSetPartyIDResponse : ServerWebResponse {

		public int is_account_transfer;

		public GameSetPartyIDResponse() {
			// Starts at 0 and keeps that value if the parse step does not set it.
			is_account_transfer = 0;
			__type = "GameSetPartyID";
		}

	    public override IEnumerator ParseResponse(Dictionary<String, object> dictionary) {
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GameSetPartyIDResponse(dictionary, this);
			while (true) {
				// Only MoveNext is guarded, because C# does not permit yield return in a try with
				// a catch. Exceptions go to SetException and stop the loop.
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
