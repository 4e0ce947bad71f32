/*
 * Sends a character id and a tutorial flag to the level-cap unlock endpoint. The reply carries the
 * new maximum level, user data and refreshed character lists. Create stores both values and wires
 * the factory delegates, and RequestFactory_Common turns each value into its own form field. The
 * response is filled by the stepped parse helper, and its arrays stay null until parsing sets
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;

using Framework;

namespace Telrorex.Network
{
	public class GameUnlockCharaLevelCapRequest : ServerWebRequestFunctions
	{
		public int unlock_character_id;
		/// <summary>
		/// The flag is an int rather than a bool and is sent as its string, so 1 goes out as "1".
		/// No check limits it to 0 or 1.
		/// </summary>
		public int is_tutorial;

		private GameUnlockCharaLevelCapRequest(int unlock_character_id, int is_tutorial)
		{
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
			this.unlock_character_id = unlock_character_id;
			this.is_tutorial = is_tutorial;
		}
		public static GameUnlockCharaLevelCapRequest Create(int unlock_character_id, int is_tutorial)
		{
			return new GameUnlockCharaLevelCapRequest(unlock_character_id, is_tutorial);
		}

		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs,
			string stBaseURL)
		{
			string url = stBaseURL + "game/UnlockCharaLevelCap.do";
			WWWForm sendForm = new WWWForm();
			// Both fields are always added, even when their values are 0.
			sendForm.AddField("unlock_character_id", unlock_character_id.ToString());
			sendForm.AddField("is_tutorial", is_tutorial.ToString());
			ServerWebRequest req = new ServerWebRequest(url, sendForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameUnlockCharaLevelCap", funcs);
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
			return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
		}
		public static ServerWebResponse ResponseFactory()
		{
			return new GameUnlockCharaLevelCapResponse();
		}
	}
	/// <summary>
	/// next_max_level starts at 0, and both arrays start null.
	/// </summary>
	public class GameUnlockCharaLevelCapResponse : ServerWebResponse
	{
		public int next_max_level;
		public UserData user_data;
		public CharacterData[] characters;
		public int[] enable_character_id_list;

		public GameUnlockCharaLevelCapResponse()
		{
			{
				next_max_level = 0;
				user_data = new UserData();
				characters = null;
				enable_character_id_list = null;
				__type = "GameUnlockCharaLevelCap";
			}
		}

		/// <summary>
		/// A parse exception is stored with SetException and ends the loop without rethrowing.
		/// </summary>
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GameUnlockCharaLevelCapResponse(dictionary, this);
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
