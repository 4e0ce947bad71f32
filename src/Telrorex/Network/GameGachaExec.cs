/*
 * Sends a gacha draw to GachaExec.do with the gacha id and count as form fields. It also defines
 * the response carrying draw results, the character list, refreshed gacha and banner lists, user
 * data, a present count and room-item flags. Create(gacha_id, count) is the only construction
 * path. The values sit on public fields and are read only when RequestFactory_Common builds the
 * form, so changing them between Create and the factory call changes what is posted.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
//using Telrorex.Utility;
using Framework;

namespace Telrorex.Network
{
	//******** リクエスト関連 ********
	public class GameGachaExecRequest : ServerWebRequestFunctions
	{
		//******** コンストラクタ ********
		public int gacha_id;
		/// <summary>
		/// Posted as decimal text with no range check in this class, so 0 or a negative count is
		/// sent as given.
		/// </summary>
		public int count;
		
		/// <summary>
		/// Binds both factory delegates before storing the draw parameters.
		/// </summary>
		private GameGachaExecRequest(int gacha_id, int count)
		{
			this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
			this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
			

			this.gacha_id = gacha_id;
			this.count = count;

		}

		// Request作成のポイントは > 
		// 1.外部から参照される create
		// 2.サーバ直叩き等に行う各パラメータのセット
		// RequestFactoryが最後に ServerWebRequest 型を返すところ！
		public static GameGachaExecRequest Create(int gacha_id, int count)
		{
			GameGachaExecRequest request = new GameGachaExecRequest(gacha_id, count);

			return request;
		}

		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
		{
			string stUrl  = stBaseURL + "game/GachaExec.do";
			WWWForm form = new WWWForm();
			
			// Both fields are always added: gacha_id 12 with count 10 posts gacha_id="12" and
			// count="10".
			form.AddField("gacha_id", this.gacha_id.ToString());
			form.AddField("count", this.count.ToString());


			
			// Uses the same request name, "GameGachaExec", that the response writes into __type.
			ServerWebRequest request = new ServerWebRequest(stUrl, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGachaExec", funcs);
			request.sessionExist = true;
			request.ServerType = SERVER_TYPE.SIM;
			return request;
		}

		public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
		{
			return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
		}

		public static ServerWebResponse ResponseFactory()
		{
			GameGachaExecResponse response = new GameGachaExecResponse();
			return response;
		}
	}

	//******** レスポンス関連 ********
	public class GameGachaExecResponse : ServerWebResponse
	{
		/// <summary> ガチャ引いた結果 </summary>
		public GachaResultData[] result;
		/// <summary> 全キャラクターリスト </summary>
		public CharacterData[] characters;
		/// <summary> 図鑑でNewマーク出力したキャラIDリスト </summary>
		public int[] enable_character_id_list;
		/// <summary> ガチャ消費データ </summary>
		public GachaData gacha_data;
		/// <summary> ユーザーデータ </summary>
		public UserData user_data;
		/// <summary> ガチャリスト ガチャ引いた後最新のガチャリスト </summary>
		public GachaData[] gacha_list;
		/// <summary> バナーリスト ガチャ引いた後最新のバナーリスト </summary>
		public BannerData[] banner_list;
		/// <summary> 付与アイテム数 </summary>
		public int present_num;
		/// <summary> 新しいお部屋アイテムを排出したか (0:なし 1:あり) </summary>
		public int is_new_room_item;
		/// <summary> お部屋アイテムが上限を超えたか (0:否 1:YES) </summary>
		public int is_room_item_over;
		

		/// <summary>
		/// gacha_data and user_data start as empty instances rather than null, unlike the arrays.
		/// That lets them be dereferenced before parsing assigns real values, while the arrays
		/// still need null checks.
		/// </summary>
		public GameGachaExecResponse() {
			this.result = null;
			this.characters = null;
			this.enable_character_id_list = null;
			this.gacha_data = new GachaData();
			this.user_data = new UserData();
			this.gacha_list = null;
			this.banner_list = null;
			this.present_num = 0;
			this.is_new_room_item = 0;
			this.is_room_item_over = 0;
			this.__type = "GameGachaExec";
		}
		
		/// <summary>
		/// Steps through the generated helper one MoveNext at a time and yields the helper itself
		/// each step. An exception from a step is stored with SetException and stops the
		/// enumeration instead of being rethrown.
		/// </summary>
		public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary) {
			IEnumerator parser = ServerResponseParseHelperExtension.ParseClass_GameGachaExecResponse(dictionary, this);
			while (true) {
				try {
					if (!parser.MoveNext()) {
						break;
					}
				} catch (Exception ex) {
					SetException(ex);
					break;
				}
				yield return parser;
			}
		}
	}


} // Telrorex.Network 
