/*
 * Asks the server for the story of one fairytail. Create is the only entry point because the
 * constructor is private. The constructor stores the id and binds the inherited request and
 * response factory delegates. RequestFactory posts the id to game/FairytailStory.do under
 * NetworkContext.baseURL, and ResponseFactory supplies an empty GameFairytailStoryResponse.
 * ParseResponse fills its story field by stepping a shared parse helper and turns any exception
 * into SetException.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Framework;

namespace Telrorex.Network
{

	public class GameFairytailStoryRequest : ServerWebRequestFunctions
	{
		public int fairytail_id;

		private GameFairytailStoryRequest ( int fairytail_id ) {
			ReqFactoryDelegate = new ServerWebRequestFactoryDelegate( RequestFactory );
			RespFactoryDelegate = new ServerResponseFactoryDelegate( ResponseFactory );
			this.fairytail_id = fairytail_id;

		}

		public static GameFairytailStoryRequest Create ( int fairytail_id ) {
			return new GameFairytailStoryRequest ( fairytail_id );
		}

		public ServerWebRequest RequestFactory_Common ( ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs , string stBaseURL )
		{
			// The path is appended with no separator, so the base URL must already end in one; a
			// base of "srv/" yields "srv/game/FairytailStory.do".
			string url = stBaseURL + "game/FairytailStory.do";
			WWWForm form = new WWWForm();
			form.AddField( "fairytail_id" , fairytail_id.ToString() );


			ServerWebRequest req = new ServerWebRequest ( url , form , rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , "GameFairytailStory" , funcs );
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
			return new GameFairytailStoryResponse();

		}
	}


	public class GameFairytailStoryResponse : ServerWebResponse 
	{
		public string story;

		public GameFairytailStoryResponse()
		{
			story = string.Empty;
			__type = "GameFairytailStory";
		}


		public override IEnumerator ParseResponse ( Dictionary<string , object> dictionary )
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GameFairytailStoryResponse(dictionary, this);

			while ( true ) {
				try {
					// Only MoveNext sits inside the try because C# forbids yield return in a try
					// block that has a catch; a thrown exception is recorded and iteration stops.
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
