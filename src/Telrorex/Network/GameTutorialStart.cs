/*
 * Begins the tutorial on the server. Create takes no arguments, and RequestFactory posts an empty
 * form to game/TutorialStart.do on the SIM server with a session required. ResponseFactory returns
 * a GameTutorialStartResponse for user data and the character and prize lists. ParseResponse fills
 * that response through the shared parse helper and records any exception with SetException.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Framework;

namespace Telrorex.Network
{

	public class GameTutorialStartRequest : ServerWebRequestFunctions
	{

		private GameTutorialStartRequest () {
			ReqFactoryDelegate = new ServerWebRequestFactoryDelegate( RequestFactory );
			RespFactoryDelegate = new ServerResponseFactoryDelegate( ResponseFactory );

		}

		public static GameTutorialStartRequest Create () {
			return new GameTutorialStartRequest ();
		}

		public ServerWebRequest RequestFactory_Common ( ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs , string stBaseURL )
		{
			string url = stBaseURL + "game/TutorialStart.do";
			// No fields are added, yet the form is still passed to ServerWebRequest just as in the
			// other calls.
			WWWForm form = new WWWForm();


			ServerWebRequest req = new ServerWebRequest ( url , form , rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , "GameTutorialStart" , funcs );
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
			return new GameTutorialStartResponse();

		}
	}


	public class GameTutorialStartResponse : ServerWebResponse 
	{
		public UserData user_data;
		public int[] piece_chara_list; 		// キャラ化しているキャラのリスト
		public PrizeData[] prize_data_list; 		// 報酬リスト
		public int[] prize_tutorial_id_list; 		// 報酬情報のtutorial_idリスト

		public GameTutorialStartResponse()
		{
			user_data = new UserData();
			// The three lists start null and stay so unless parsing assigns them, so callers must
			// check them before reading, while user_data starts as a fresh object.
			piece_chara_list = null;
			prize_data_list = null;
			prize_tutorial_id_list = null;
			__type = "GameTutorialStart";
		}


		public override IEnumerator ParseResponse ( Dictionary<string , object> dictionary )
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GameTutorialStartResponse(dictionary, this);

			// Each step yields the helper enumerator itself, not its Current value; an exception
			// from MoveNext goes to SetException and ends the coroutine.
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
