/*
 * Builds the room-edit-start call, which takes no parameters, and the object that receives the
 * room layout reply. Create hands out a new request whose constructor registers both factory
 * delegates. RequestFactory_Common forms the endpoint URL from a base and sets sessionExist and
 * SERVER_TYPE.SIM. GameRoomEditStartResponse holds size limits, a save slot, item and bonus
 * arrays, a price list, a help link and two flags. Its ParseResponse loop fills these through a
 * parse helper.
 */
using Framework;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Telrorex.Network;

namespace Telrorex.Network{
	public class GameRoomEditStartRequest : ServerWebRequestFunctions {

		private GameRoomEditStartRequest() {
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
		}

		public static GameRoomEditStartRequest Create() {
			return new GameRoomEditStartRequest();
		}

		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
			// The base is joined as is: "B/" gives "B/game/RoomEditStart.do".
			string url = stBaseURL + "game/RoomEditStart.do";
			WWWForm parameters = new WWWForm();
            ServerWebRequest request = new ServerWebRequest(url, parameters, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameRoomEditStart", funcs);
			request.sessionExist = true;
			request.ServerType = SERVER_TYPE.SIM;
			return request;
		}

		public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs) {
			// Uses NetworkContext.baseURL. Pass a different base to RequestFactory_Common directly
			// to target another host.
			return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
		}

		public static ServerWebResponse ResponseFactory() {
    		return new GameRoomEditStartResponse();
		}
	}

	public class GameRoomEditStartResponse : ServerWebResponse {

		public int room_max_x;
		public int room_max_y;
		public int award_max_x;
		public int floor_max_y;
		public int wall_max_y;
		public int active_save_slot;
		public RoomItemData[] room_item_list;
		public RoomItemBonusData[] room_item_bonus_list;
		public int[] rality_price_list;
		public int is_post_reward_enable;
		public String help_url;
		public int tutorial_flg;

		/// <summary>
		/// The integers start at 0, help_url starts as an empty string rather than null, and the
		/// three arrays start null. Any field the parse step leaves untouched keeps these values.
		/// </summary>
		public GameRoomEditStartResponse() {
			room_max_x = 0;
			room_max_y = 0;
			award_max_x = 0;
			floor_max_y = 0;
			wall_max_y = 0;
			active_save_slot = 0;
			room_item_list = null;
			room_item_bonus_list = null;
			rality_price_list = null;
			is_post_reward_enable = 0;
			help_url = string.Empty;
			tutorial_flg = 0;
			// Matches the name passed to ServerWebRequest in RequestFactory_Common.
			__type = "GameRoomEditStart";
		}

	    public override IEnumerator ParseResponse(Dictionary<String, object> dictionary) {
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GameRoomEditStartResponse(dictionary, this);
			while (true) {
				// Only MoveNext is in the try, since C# disallows yield return in a try with a
				// catch. Exceptions are handed to SetException and end parsing.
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
