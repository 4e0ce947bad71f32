/*
 * Fetches option values for an account. Create stores the account string, and RequestFactory posts
 * it to game/OptionGet.do on the SIM server under NetworkContext.baseURL. ResponseFactory gives a
 * GameOptionGetResponse, and ParseResponse fills its param_array from the decoded dictionary
 * through the shared parse helper.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Framework;

namespace Telrorex.Network
{

	public class GameOptionGetRequest : ServerWebRequestFunctions
	{
		public string account;

		private GameOptionGetRequest ( string account ) {
			ReqFactoryDelegate = new ServerWebRequestFactoryDelegate( RequestFactory );
			RespFactoryDelegate = new ServerResponseFactoryDelegate( ResponseFactory );
			this.account = account;

		}

		public static GameOptionGetRequest Create ( string account ) {
			return new GameOptionGetRequest ( account );
		}

		public ServerWebRequest RequestFactory_Common ( ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs , string stBaseURL )
		{
			string url = stBaseURL + "game/OptionGet.do";
			WWWForm form = new WWWForm();
			// The account string is added as given, with no conversion or check.
			form.AddField( "account" , account );


			ServerWebRequest req = new ServerWebRequest ( url , form , rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , "GameOptionGet" , funcs );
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
			return new GameOptionGetResponse();

		}
	}


	public class GameOptionGetResponse : ServerWebResponse 
	{
		public OptionVal[] param_array;

		public GameOptionGetResponse()
		{
			// param_array stays null, not empty, unless parsing assigns it, so readers must test
			// for null before iterating.
			param_array = null;
			__type = "GameOptionGet";
		}


		public override IEnumerator ParseResponse ( Dictionary<string , object> dictionary )
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GameOptionGetResponse(dictionary, this);

			// The loop forwards the helper's steps one at a time; any exception thrown while
			// stepping goes to SetException and ends parsing without a rethrow.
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
