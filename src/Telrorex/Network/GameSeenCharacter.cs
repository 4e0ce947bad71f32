/*
 * Sends two lists of character ids to the seen-character endpoint and receives a character array
 * back. Create stores the two arrays by reference and wires the factory delegates. The arrays are
 * only read when RequestFactory_Common builds the form, so any change made to them between Create
 * and that call is what gets sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;

using Framework;

namespace Telrorex.Network
{
	public class GameSeenCharacterRequest : ServerWebRequestFunctions
	{
		/// <summary>
		/// These arrays are not copied, and either may be null or empty.
		/// </summary>
		public int[] seen_character_id_list;
		public int[] seen_story_character_id_list;

		private GameSeenCharacterRequest(int[] seen_character_id_list, int[] seen_story_character_id_list)
		{
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
			this.seen_character_id_list = seen_character_id_list;
			this.seen_story_character_id_list = seen_story_character_id_list;
		}
		public static GameSeenCharacterRequest Create(int[] seen_character_id_list, int[] seen_story_character_id_list)
		{
			return new GameSeenCharacterRequest(seen_character_id_list, seen_story_character_id_list);
		}

		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs,
			string stBaseURL)
		{
			string url = stBaseURL + "game/SeenCharacter.do";
			WWWForm sendForm = new WWWForm();
			// Each id is added as its own field under the same key, which gives a repeated
			// parameter. For example, {3, 7} yields two seen_character_id_list fields, "3" then
			// "7". A null or empty list adds nothing, so if both lists are empty the form has no
			// fields at all.
			if (seen_character_id_list != null && seen_character_id_list.Length > 0) {
				foreach (int idx_seen_character_id_list in seen_character_id_list) {
					sendForm.AddField("seen_character_id_list", idx_seen_character_id_list.ToString());
				}
			}
			if (seen_story_character_id_list != null && seen_story_character_id_list.Length > 0) {
				foreach (int idx_seen_story_character_id_list in seen_story_character_id_list) {
					sendForm.AddField("seen_story_character_id_list", idx_seen_story_character_id_list.ToString());
				}
			}
			// The tag string passed here matches the __type that the response constructor sets.
			ServerWebRequest req = new ServerWebRequest(url, sendForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameSeenCharacter", funcs);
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
			return new GameSeenCharacterResponse();
		}
	}
	/// <summary>
	/// Reply holding only the characters array, which is null until parsing assigns it.
	/// </summary>
	public class GameSeenCharacterResponse : ServerWebResponse
	{
		public CharacterData[] characters;

		public GameSeenCharacterResponse()
		{
			{
				characters = null;
				__type = "GameSeenCharacter";
			}
		}

		/// <summary>
		/// Parse errors are stored through SetException and end the iteration instead of
		/// propagating.
		/// </summary>
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GameSeenCharacterResponse(dictionary, this);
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
