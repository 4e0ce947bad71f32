/*
 * Builds the game/Home.do call carrying one disable_ranking_reset value. Create is the only way to
 * construct it, and the private constructor binds the inherited factory delegates. Through them,
 * the network layer later produces the ServerWebRequest via RequestFactory and an empty
 * GameHomeResponse via ResponseFactory.
 */
using UnityEngine;

using Framework;

namespace Telrorex.Network
{
	public class GameHomeRequest : ServerWebRequestFunctions
	{
		public int disable_ranking_reset;

		private GameHomeRequest ( int disable_ranking_reset ) {
			ReqFactoryDelegate = new ServerWebRequestFactoryDelegate( RequestFactory );
			RespFactoryDelegate = new ServerResponseFactoryDelegate( ResponseFactory );
			this.disable_ranking_reset = disable_ranking_reset;

		}

		public static GameHomeRequest Create ( int disable_ranking_reset ) {
			return new GameHomeRequest ( disable_ranking_reset );
		}

		public ServerWebRequest RequestFactory_Common ( ServerResponseDelegate rspDelegate , ServerResponseDelegate rspErrDelegate , ServerWebAccessManager.ErrorMessageHandler errmsgHandler , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal , ServerWebRequestFunctions funcs , string stBaseURL )
		{
			string url = stBaseURL + "game/Home.do";
			WWWForm form = new WWWForm();
			// The int is sent as its decimal text, so 0 posts "0"; the field is present on every
			// call.
			form.AddField( "disable_ranking_reset" , disable_ranking_reset.ToString() );


			ServerWebRequest req = new ServerWebRequest ( url , form , rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , "GameHome" , funcs );
			// Requires an existing session and targets the SIM server, as every other game call
			// here does.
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
			return new GameHomeResponse();

		}
	}


}
