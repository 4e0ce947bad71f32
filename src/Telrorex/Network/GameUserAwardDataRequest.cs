/*
 * Builds a session-bound POST to game/UserAwardData.do asking for one user's awards by user_id.
 * Create calls the private constructor, which stores the id and registers RequestFactory and the
 * static ResponseFactory as the framework's delegates for building the request and an empty
 * GameUserAwardDataResponse. RequestFactory reads NetworkContext.baseURL at call time and defers
 * to RequestFactory_Common, which assembles the URL, form and request.
 */
using UnityEngine;
using Framework;

namespace Telrorex.Network
{
	public class GameUserAwardDataRequest : ServerWebRequestFunctions
	{
		public int	user_id;
		
		
		private GameUserAwardDataRequest (int user_id) : base()
		{
			this.ReqFactoryDelegate = new ServerWebRequestFactoryDelegate (this.RequestFactory);
			this.RespFactoryDelegate = new ServerResponseFactoryDelegate (ResponseFactory);
			this.user_id		= user_id;
		}
		
		public static GameUserAwardDataRequest Create(int user_id)
		{
			return new GameUserAwardDataRequest(user_id);
		}
		
		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate		rspDelegate,
											ServerResponseDelegate		rspErrDelegate,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
											ServerWebRequestFunctions	funcs,
											string stBaseURL)
		{
			// The base must end with a slash, since the path is appended directly.
			string url = stBaseURL + "game/UserAwardData.do";
			
			WWWForm www	= new WWWForm ();
			// e.g. user_id 1001 is posted as "1001".
			www.AddField("user_id", this.user_id.ToString () );
			
			ServerWebRequest req = new ServerWebRequest (	url, 
															www, 
															rspDelegate, 
															rspErrDelegate, 
															errmsgHandler,
															errmsgHandlerFatal, 
															"GameUserAwardData",
		                                                	funcs);
			
			req.sessionExist = true; 
			req.ServerType = SERVER_TYPE.SIM;
			return ( req );
		}
		
		public ServerWebRequest RequestFactory(	ServerResponseDelegate		rspDelegate,
												ServerResponseDelegate		rspErrDelegate,
												ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
												ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
												ServerWebRequestFunctions	funcs) { 
			return this.RequestFactory_Common(rspDelegate, 
											  rspErrDelegate, 
				                              errmsgHandler, 
				                              errmsgHandlerFatal, 
				                              funcs, 
											  NetworkContext.baseURL);
		}
		
		public static ServerWebResponse ResponseFactory()
		{
			return new GameUserAwardDataResponse();
		}
	}
}
