/*
 * Builds a session-bound POST to game/UserRename.do carrying the requested new_name. Create calls
 * the private constructor, which stores the name and registers RequestFactory and the static
 * ResponseFactory as the delegates the framework uses to get the request and an empty
 * GameUserRenameResponse. RequestFactory supplies NetworkContext.baseURL as read at call time, and
 * RequestFactory_Common assembles the request.
 */
using UnityEngine;
using Framework;

namespace Telrorex.Network
{
	public class GameUserRenameRequest : ServerWebRequestFunctions
	{
		public string	new_name;
		
		
		private GameUserRenameRequest (string new_name) : base()
		{
			this.ReqFactoryDelegate = new ServerWebRequestFactoryDelegate (this.RequestFactory);
			this.RespFactoryDelegate = new ServerResponseFactoryDelegate (ResponseFactory);
			this.new_name		= new_name;
		}
		
		public static GameUserRenameRequest Create(string new_name)
		{
			return new GameUserRenameRequest(new_name);
		}
		
		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate		rspDelegate,
											ServerResponseDelegate		rspErrDelegate,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
											ServerWebRequestFunctions	funcs,
											string stBaseURL)
		{
			// The base URL must end with a slash, because this path is appended directly.
			string url = stBaseURL + "game/UserRename.do";
			
			WWWForm www	= new WWWForm ();
			// Already a string, so it is posted as given, with no conversion.
			www.AddField("new_name", this.new_name );
			
			ServerWebRequest req = new ServerWebRequest (	url, 
															www, 
															rspDelegate, 
															rspErrDelegate, 
															errmsgHandler,
															errmsgHandlerFatal, 
															"GameUserRename",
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
			return new GameUserRenameResponse();
		}
	}
}
