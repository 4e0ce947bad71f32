/*
 * Sends option data for an account. Create stores two strings, account and p, and RequestFactory
 * posts both as form fields to game/OptionSet.do with a session required on the SIM server.
 * ResponseFactory returns a GameOptionSetResponse that has no data fields of its own.
 * ParseResponse still runs the shared parse helper so that failures surface through SetException.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Framework;

namespace Telrorex.Network
{

	public class GameOptionSetRequest : ServerWebRequestFunctions
	{
		public string account;
		public string p;

		private GameOptionSetRequest ( string account , string p ) {
			ReqFactoryDelegate = new ServerWebRequestFactoryDelegate( RequestFactory );
			RespFactoryDelegate = new ServerResponseFactoryDelegate( ResponseFactory );
			this.account = account;
			this.p = p;

		}

		public static GameOptionSetRequest Create ( string account , string p ) {
			return new GameOptionSetRequest ( account , p );
		}

		public ServerWebRequest RequestFactory_Common ( ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs , string stBaseURL )
		{
			string url = stBaseURL + "game/OptionSet.do";
			WWWForm form = new WWWForm();
			form.AddField( "account" , account );
			// p is posted unchanged under the key "p", after account.
			form.AddField( "p" , p );


			ServerWebRequest req = new ServerWebRequest ( url , form , rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , "GameOptionSet" , funcs );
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
			return new GameOptionSetResponse();

		}
	}


	public class GameOptionSetResponse : ServerWebResponse 
	{

		/// <summary>
		/// Only __type is set; the response carries nothing beyond its base class members.
		/// </summary>
		public GameOptionSetResponse()
		{
			__type = "GameOptionSet";
		}


		public override IEnumerator ParseResponse ( Dictionary<string , object> dictionary )
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_GameOptionSetResponse(dictionary, this);

			// Because yield return cannot sit in a try block with a catch, only MoveNext is
			// guarded; an exception there is stored and iteration stops.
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
