/*
 * Sends a character id to the skill-up endpoint and receives skill values from before and after
 * the call. Create stores the id and wires the factory delegates. RequestFactory_Common turns the
 * id into a single form field. The response pairs old_ values with current ones and also returns
 * the skill experience table and a ticket count, all filled by the stepped parse helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;

using Framework;

namespace Telrorex.Network
{
	public class GameSkillUpCharacterRequest : ServerWebRequestFunctions
	{
		/// <summary>
		/// Sent as a decimal string with no range check, so any int, including 0, reaches the
		/// server.
		/// </summary>
		public int character_id;

		private GameSkillUpCharacterRequest(int character_id)
		{
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
			this.character_id = character_id;
		}
		public static GameSkillUpCharacterRequest Create(int character_id)
		{
			return new GameSkillUpCharacterRequest(character_id);
		}

		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs,
			string stBaseURL)
		{
			string url = stBaseURL + "game/SkillUpCharacter.do";
			WWWForm sendForm = new WWWForm();
			sendForm.AddField("character_id", character_id.ToString());
			ServerWebRequest req = new ServerWebRequest(url, sendForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameSkillUpCharacter", funcs);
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
			return new GameSkillUpCharacterResponse();
		}
	}
	/// <summary>
	/// The old_skill_ fields and skill_old hold the values before the call, and the unprefixed
	/// fields hold the values after it. The ticket count has the same name as the field in the home
	/// reply.
	/// </summary>
	public class GameSkillUpCharacterResponse : ServerWebResponse
	{
		public int old_skill_lv;
		public int old_skill_exp;
		public int skill_lv;
		public int skill_exp;
		public SkillStatus skill;
		public SkillStatus skill_old;
		public SkillExpBase[] skill_exp_base_list;
		public int skill_up_ticket_num;

		/// <summary>
		/// Both SkillStatus fields start as empty objects, so they are never null before parsing.
		/// The experience table array starts null.
		/// </summary>
		public GameSkillUpCharacterResponse()
		{
			{
				old_skill_lv = 0;
				old_skill_exp = 0;
				skill_lv = 0;
				skill_exp = 0;
				skill = new SkillStatus();
				skill_old = new SkillStatus();
				skill_exp_base_list = null;
				skill_up_ticket_num = 0;
				__type = "GameSkillUpCharacter";
			}
		}

		/// <summary>
		/// Uses the same stepping as the other responses; a failure is kept through SetException.
		/// </summary>
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GameSkillUpCharacterResponse(dictionary, this);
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
