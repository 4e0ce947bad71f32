/*
 * Sends one character id to the set-use-character endpoint and receives user data back. Create
 * stores the id and wires the factory delegates. RequestFactory_Common then turns the id into a
 * single form field. The response holds one UserData, which is non-null from construction and
 * filled by the stepped parse helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;

using Framework;

namespace Telrorex.Network
{
	public class GameSetUseCharacterRequest : ServerWebRequestFunctions
	{
		/// <summary>
		/// Sent as its decimal string, so 12 goes out as "12". Nothing here checks the range, so 0
		/// or a negative id is sent unchanged.
		/// </summary>
		public int set_character_id;

		private GameSetUseCharacterRequest(int set_character_id)
		{
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
			this.set_character_id = set_character_id;
		}
		public static GameSetUseCharacterRequest Create(int set_character_id)
		{
			return new GameSetUseCharacterRequest(set_character_id);
		}

		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs,
			string stBaseURL)
		{
			// The relative path is joined to the base as is, so the base needs a trailing slash.
			string url = stBaseURL + "game/SetUseCharacter.do";
			WWWForm sendForm = new WWWForm();
			sendForm.AddField("set_character_id", set_character_id.ToString());
			ServerWebRequest req = new ServerWebRequest(url, sendForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameSetUseCharacter", funcs);
			req.sessionExist = true;
			req.ServerType = SERVER_TYPE.SIM;
			return req;

		}
		public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs)
		{
			// Uses the base URL unchanged, unlike the two purchase-completion calls, which switch
			// it to https.
			return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
		}
		public static ServerWebResponse ResponseFactory()
		{
			return new GameSetUseCharacterResponse();
		}
	}
	public class GameSetUseCharacterResponse : ServerWebResponse
	{
		public UserData user_data;

		public GameSetUseCharacterResponse()
		{
			{
				user_data = new UserData();
				__type = "GameSetUseCharacter";
			}
		}

		/// <summary>
		/// An exception from the helper is recorded and stops parsing; it is not thrown to the
		/// caller.
		/// </summary>
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GameSetUseCharacterResponse(dictionary, this);
			while (true) {
				try {
					if (!en.MoveNext()) {
						break;
					}
				} catch (Exception ex) {
					SetException(ex);
					break;
				}
				yield return en;
			}
		}
	}
}
