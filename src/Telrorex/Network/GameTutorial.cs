/*
 * Reports tutorial progress. Create stores a tutorial_step and a tutorial_flag, and RequestFactory
 * posts them to game/Tutorial.do on the SIM server with a session required. ResponseFactory
 * returns a GameTutorialResponse for user data and present_num. The private constructor binds the
 * inherited factory delegates, so the network layer can build both the request and an empty
 * response from the stored values, and ParseResponse then fills that response through the shared
 * helper.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Framework;

namespace Telrorex.Network
{

	public class GameTutorialRequest : ServerWebRequestFunctions
	{
		public int tutorial_step;
		public int tutorial_flag;

		private GameTutorialRequest ( int tutorial_step , int tutorial_flag ) {
			ReqFactoryDelegate = new ServerWebRequestFactoryDelegate( RequestFactory );
			RespFactoryDelegate = new ServerResponseFactoryDelegate( ResponseFactory );
			this.tutorial_step = tutorial_step;
			this.tutorial_flag = tutorial_flag;

		}

		public static GameTutorialRequest Create ( int tutorial_step , int tutorial_flag ) {
			return new GameTutorialRequest ( tutorial_step , tutorial_flag );
		}

		public ServerWebRequest RequestFactory_Common ( ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs , string stBaseURL )
		{
			string url = stBaseURL + "game/Tutorial.do";
			WWWForm form = new WWWForm();
			// Both ints are always sent, step then flag, as decimal text; a step of 3 with a flag
			// of 1 posts "3" and "1".
			form.AddField( "tutorial_step" , tutorial_step.ToString() );
			form.AddField( "tutorial_flag" , tutorial_flag.ToString() );


			ServerWebRequest req = new ServerWebRequest ( url , form , rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , "GameTutorial" , funcs );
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
			return new GameTutorialResponse();

		}
	}


	public class GameTutorialResponse : ServerWebResponse 
	{
		public UserData user_data;
		public int present_num;

		public GameTutorialResponse()
		{
			// user_data starts as a fresh UserData and present_num at 0, so neither is null if
			// parsing skips them.
			user_data = new UserData();
			present_num = 0;
			__type = "GameTutorial";
		}


		public override IEnumerator ParseResponse ( Dictionary<string , object> dictionary )
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GameTutorialResponse(dictionary, this);

			// Exceptions from the helper's MoveNext are stored via SetException and end the
			// coroutine.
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
