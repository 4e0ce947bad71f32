/*
 * Starts a tutorial game by id. Create stores tutorial_id, and RequestFactory posts it to
 * game/TutorialGameStart.do under NetworkContext.baseURL on the SIM server with a session
 * required. ResponseFactory returns a GameTutorialGameStartResponse with no fields of its own.
 * ParseResponse still runs the shared parse helper so that any failure reaches SetException.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Framework;

namespace Telrorex.Network
{

	public class GameTutorialGameStartRequest : ServerWebRequestFunctions
	{
		public int tutorial_id;

		/// <summary>
		/// Binding the delegates in the constructor lets the network layer call RequestFactory and
		/// ResponseFactory without knowing this type.
		/// </summary>
		private GameTutorialGameStartRequest ( int tutorial_id ) {
			ReqFactoryDelegate = new ServerWebRequestFactoryDelegate( RequestFactory );
			RespFactoryDelegate = new ServerResponseFactoryDelegate( ResponseFactory );
			this.tutorial_id = tutorial_id;

		}

		public static GameTutorialGameStartRequest Create ( int tutorial_id ) {
			return new GameTutorialGameStartRequest ( tutorial_id );
		}

		public ServerWebRequest RequestFactory_Common ( ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs , string stBaseURL )
		{
			// The base URL is joined to the path with no added separator, so it must end with one.
			string url = stBaseURL + "game/TutorialGameStart.do";
			WWWForm form = new WWWForm();
			form.AddField( "tutorial_id" , tutorial_id.ToString() );


			ServerWebRequest req = new ServerWebRequest ( url , form , rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , "GameTutorialGameStart" , funcs );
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
			return new GameTutorialGameStartResponse();

		}
	}


	public class GameTutorialGameStartResponse : ServerWebResponse 
	{

		public GameTutorialGameStartResponse()
		{
			__type = "GameTutorialGameStart";
		}


		public override IEnumerator ParseResponse ( Dictionary<string , object> dictionary )
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GameTutorialGameStartResponse(dictionary, this);

			// Only MoveNext is inside the try, since C# does not allow yield return in a try block
			// with a catch; after an exception the coroutine stops.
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
