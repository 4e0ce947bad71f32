/*
 * Prepares a game before it starts. Create stores an event_id and a long hiroba_id, and
 * RequestFactory posts both to game/PreGameStart.do on the SIM server with a session required.
 * ResponseFactory returns a GamePreGameStartResponse holding item, mission, hiroba and boost data.
 * ParseResponse fills that response through the shared parse helper, recording any exception with
 * SetException instead of throwing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Framework;

namespace Telrorex.Network
{

	public class GamePreGameStartRequest : ServerWebRequestFunctions
	{
		public int event_id;
		/// <summary>
		/// hiroba_id is a long, so values beyond the int range are posted in full as decimal text.
		/// </summary>
		public long hiroba_id;

		private GamePreGameStartRequest ( int event_id , long hiroba_id ) {
			ReqFactoryDelegate = new ServerWebRequestFactoryDelegate( RequestFactory );
			RespFactoryDelegate = new ServerResponseFactoryDelegate( ResponseFactory );
			this.event_id = event_id;
			this.hiroba_id = hiroba_id;

		}

		public static GamePreGameStartRequest Create ( int event_id , long hiroba_id ) {
			return new GamePreGameStartRequest ( event_id , hiroba_id );
		}

		public ServerWebRequest RequestFactory_Common ( ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs , string stBaseURL )
		{
			string url = stBaseURL + "game/PreGameStart.do";
			WWWForm form = new WWWForm();
			// event_id goes first and hiroba_id second, and both are always present even when
			// zero.
			form.AddField( "event_id" , event_id.ToString() );
			form.AddField( "hiroba_id" , hiroba_id.ToString() );


			ServerWebRequest req = new ServerWebRequest ( url , form , rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , "GamePreGameStart" , funcs );
			req.sessionExist = true;
			req.ServerType = SERVER_TYPE.SIM;
			return req;
		}

		public ServerWebRequest RequestFactory ( ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs )
		{
			return RequestFactory_Common ( rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , funcs , NetworkContext.baseURL );
		}

		public static ServerWebResponse ResponseFactory()
		{
			return new GamePreGameStartResponse();

		}
	}


	public class GamePreGameStartResponse : ServerWebResponse 
	{
		public PuzzleItemData[] puzzle_item_list;
		public MissionData[] daily_mission_list;
		public MissionData[] limited_mission_list;
		public HirobaStatus hiroba_status;
		public int hiroba_onechance_played;
		public int hiroba_invitation_played; 		// プレイしたクリア報酬を獲得したら1
		public string event_name;
		public BoostData boost_data;

		public GamePreGameStartResponse()
		{
			// The three lists start null, while hiroba_status and boost_data start as fresh
			// objects and event_name as empty, so only the lists need null checks when parsing
			// leaves them unset.
			puzzle_item_list = null;
			daily_mission_list = null;
			limited_mission_list = null;
			hiroba_status = new HirobaStatus();
			hiroba_onechance_played = 0;
			hiroba_invitation_played = 0;
			event_name = string.Empty;
			boost_data = new BoostData();
			__type = "GamePreGameStart";
		}


		public override IEnumerator ParseResponse ( Dictionary<string , object> dictionary )
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GamePreGameStartResponse(dictionary, this);

			// Any exception from the helper's MoveNext is passed to SetException and the coroutine
			// ends without rethrowing.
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
