/*
 * Builds the present-receive call and the object that receives its reply. Create passes a uid list
 * and two integer flags to a private constructor, which also registers the factories.
 * RequestFactory_Common posts each uid as its own field, then always adds both flags. It returns a
 * ServerWebRequest with sessionExist and SERVER_TYPE.SIM set. GamePresentRecvResponse gathers
 * user, stamina, character, room-item and present data, and ParseResponse fills it through a parse
 * helper while catching any exception the helper throws.
 */
using Framework;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Telrorex.Network;

namespace Telrorex.Network{
	public class GamePresentRecvRequest : ServerWebRequestFunctions {

		public long[] uid_list;
		public int is_onedari_ng;
		public int is_all;
		private GamePresentRecvRequest(long[] uid_list, int is_onedari_ng, int is_all) {
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
			// The array reference is kept, not copied, so edits the caller makes to it before the
			// request is built are sent.
			this.uid_list = uid_list;
			this.is_onedari_ng = is_onedari_ng;
			this.is_all = is_all;
		}

		public static GamePresentRecvRequest Create(long[] uid_list, int is_onedari_ng, int is_all) {
			return new GamePresentRecvRequest(uid_list, is_onedari_ng, is_all);
		}

		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
			string url = stBaseURL + "game/PresentRecv.do";
			WWWForm parameters = new WWWForm();
			// A null or empty uid_list adds no field. Otherwise each uid becomes its own
			// "uid_list" entry, and long.ToString keeps values beyond the int range, so 5000000000
			// is sent as "5000000000".
			if (uid_list != null && uid_list.Length > 0) {
				foreach (long v in uid_list) {
					parameters.AddField("uid_list", v.ToString());
				}
			}
			// Both flags are always sent, even at 0, as decimal text such as "1". Unlike uid_list,
			// they never drop out of the form.
			parameters.AddField("is_onedari_ng", is_onedari_ng.ToString());
			parameters.AddField("is_all", is_all.ToString());
            ServerWebRequest request = new ServerWebRequest(url, parameters, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GamePresentRecv", funcs);
			request.sessionExist = true;
			request.ServerType = SERVER_TYPE.SIM;
			return request;
		}

		public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs) {
			return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
		}

		public static ServerWebResponse ResponseFactory() {
    		return new GamePresentRecvResponse();
		}
	}

	public class GamePresentRecvResponse : ServerWebResponse {

		public UserData user_data;
		public int present_num;
		public StaminaData stamina;
		public CharacterGet character_get;
		public int is_character_convert_ticket;
		public RoomItemGet room_item_get;
		public PresentData[] present_list;
		public int skill_up_ticket_num;
		public int[] send_heart_user_id_list;
		public int is_new_room_item;

		/// <summary>
		/// The nested objects start as new instances, while present_list and
		/// send_heart_user_id_list start null. Before parsing, the objects can be read without a
		/// null check, but the arrays cannot.
		/// </summary>
		public GamePresentRecvResponse() {
			user_data = new UserData();
			present_num = 0;
			stamina = new StaminaData();
			character_get = new CharacterGet();
			is_character_convert_ticket = 0;
			room_item_get = new RoomItemGet();
			present_list = null;
			skill_up_ticket_num = 0;
			send_heart_user_id_list = null;
			is_new_room_item = 0;
			__type = "GamePresentRecv";
		}

	    public override IEnumerator ParseResponse(Dictionary<String, object> dictionary) {
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GamePresentRecvResponse(dictionary, this);
			while (true) {
				// MoveNext alone is in the try, because C# bars yield return inside a try with a
				// catch. A thrown exception is stored by SetException and ends iteration.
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
