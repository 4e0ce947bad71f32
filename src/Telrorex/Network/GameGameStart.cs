/*
 * Starts a game session on the server. Create stores item ids, sale ids, and the tutorial, hiroba,
 * event and return-play parameters. RequestFactory posts them to game/GameStart.do on the SIM
 * server with a session required, and ResponseFactory hands back a GameGameStartResponse whose
 * defaults ParseResponse then overwrites. The factory delegates, bound in the private constructor,
 * let the network layer create both the outgoing request and the empty response without knowing
 * this type. Array fields go out as repeated form entries, while every scalar is always sent as
 * text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Framework;

namespace Telrorex.Network
{

	public class GameGameStartRequest : ServerWebRequestFunctions
	{
		public int[] use_item_id_array;
		public int[] sale_id_array;
		public int is_tutorial;
		public long hiroba_id;
		public int event_id;
		public int event_param_1;
		public int event_param_2;
		public int tutorial_id;
		public int return_puzzle_play_id;

		/// <summary>
		/// The arrays are stored by reference, not copied, so changing them before RequestFactory
		/// runs changes what is posted.
		/// </summary>
		private GameGameStartRequest ( int[] use_item_id_array , int[] sale_id_array , int is_tutorial , long hiroba_id , int event_id , int event_param_1 , int event_param_2 , int tutorial_id , int return_puzzle_play_id ) {
			ReqFactoryDelegate = new ServerWebRequestFactoryDelegate( RequestFactory );
			RespFactoryDelegate = new ServerResponseFactoryDelegate( ResponseFactory );
			this.use_item_id_array = use_item_id_array;
			this.sale_id_array = sale_id_array;
			this.is_tutorial = is_tutorial;
			this.hiroba_id = hiroba_id;
			this.event_id = event_id;
			this.event_param_1 = event_param_1;
			this.event_param_2 = event_param_2;
			this.tutorial_id = tutorial_id;
			this.return_puzzle_play_id = return_puzzle_play_id;

		}

		public static GameGameStartRequest Create ( int[] use_item_id_array , int[] sale_id_array , int is_tutorial , long hiroba_id , int event_id , int event_param_1 , int event_param_2 , int tutorial_id , int return_puzzle_play_id ) {
			return new GameGameStartRequest ( use_item_id_array , sale_id_array , is_tutorial , hiroba_id , event_id , event_param_1 , event_param_2 , tutorial_id , return_puzzle_play_id );
		}

		public ServerWebRequest RequestFactory_Common ( ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs , string stBaseURL )
		{
			string url = stBaseURL + "game/GameStart.do";
			WWWForm form = new WWWForm();

			// Null and empty arrays add no field at all; otherwise each element becomes its own
			// entry under the same key, so {3, 7} posts use_item_id_array=3 and then
			// use_item_id_array=7.
			if ( use_item_id_array != null && use_item_id_array.Length > 0 ) {
				foreach ( var elm in use_item_id_array ) {
					form.AddField( "use_item_id_array" , elm.ToString() );
				}
			}

			if ( sale_id_array != null && sale_id_array.Length > 0 ) {
				foreach ( var elm in sale_id_array ) {
					form.AddField( "sale_id_array" , elm.ToString() );
				}
			}
			// The scalar fields are added even when zero, so the server always receives all seven
			// of them.
			form.AddField( "is_tutorial" , is_tutorial.ToString() );
			form.AddField( "hiroba_id" , hiroba_id.ToString() );
			form.AddField( "event_id" , event_id.ToString() );
			form.AddField( "event_param_1" , event_param_1.ToString() );
			form.AddField( "event_param_2" , event_param_2.ToString() );
			form.AddField( "tutorial_id" , tutorial_id.ToString() );
			form.AddField( "return_puzzle_play_id" , return_puzzle_play_id.ToString() );


			// The label passed here is the same string the response stores in __type.
			ServerWebRequest req = new ServerWebRequest ( url , form , rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , "GameGameStart" , funcs );
			req.sessionExist = true;
			req.ServerType = SERVER_TYPE.SIM;
			return req;
		}

		public ServerWebRequest RequestFactory ( ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs )
		{
			// RequestFactory always uses NetworkContext.baseURL; RequestFactory_Common takes the
			// base as a parameter so a different one can be passed directly.
			return RequestFactory_Common ( rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , funcs , NetworkContext.baseURL );
		}

		public static ServerWebResponse ResponseFactory()
		{
			return new GameGameStartResponse();

		}
	}


	public class GameGameStartResponse : ServerWebResponse 
	{
		public UserData user_data;
		public StaminaData stamina;
		public CharacterScoreData[] chara_score_data;
		public GameExtension game_extension;
		public int[] last_bonus_roulette_list;
		public string stage_def;
		public int[] sp_list;
		public int[] use_item_id_array;
		public CollectionEventDropRate collection_event_drop_rate;
		public PreReleaseEventStatus pre_release_event_status;
		public SpecialStageEffects sp_stage_effects; 		// 特殊ステージ用の情報
		public int event_type; 		// トラベル開催時にシフト中か
		public TravelEventStageData travel_stage_data; 		// トラベルイベントステージ情報
		public int puzzle_play_id; 		// プレイ単位のid。ゲーム終了時に返します
		public int curtain_call_for_review; 		// アプリレビューダイアログのフラグ
		public int is_enable_swipe_guide; 		// スワイプのみで移動できるようになった時に、ステージ終了時にスワイプ機能解放ダイアログ表示するかどうかのフラグ
		public RoomItemParameter[] room_item_bonus_list; 		// 所持しているボーナス効果持ちルームアイテムのIDリスト

		public GameGameStartResponse()
		{
			user_data = new UserData();
			stamina = new StaminaData();
			// Array fields start null while object fields start as fresh instances, so callers
			// must null-check the arrays if the parse helper leaves them unset.
			chara_score_data = null;
			game_extension = new GameExtension();
			last_bonus_roulette_list = null;
			stage_def = string.Empty;
			sp_list = null;
			use_item_id_array = null;
			collection_event_drop_rate = new CollectionEventDropRate();
			pre_release_event_status = new PreReleaseEventStatus();
			sp_stage_effects = new SpecialStageEffects();
			event_type = 0;
			travel_stage_data = new TravelEventStageData();
			puzzle_play_id = 0;
			curtain_call_for_review = 0;
			is_enable_swipe_guide = 0;
			room_item_bonus_list = null;
			__type = "GameGameStart";
		}


		public override IEnumerator ParseResponse ( Dictionary<string , object> dictionary )
		{
			// Each step yields the helper enumerator object itself rather than its Current value,
			// and an exception from MoveNext is passed to SetException before the coroutine ends
			// early.
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GameGameStartResponse(dictionary, this);

			while ( true ) {
				try {
					if ( !en.MoveNext () ) {
						break;
					}
				}
				catch ( System.Exception e ) {
					SetException ( e );
					yield break;
				}

				yield return en;

			}
		}

	}

}
