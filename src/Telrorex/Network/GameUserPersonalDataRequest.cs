/*
 * Builds a session-bound POST to game/UserPersonalData.do that names the user to look up through
 * target_user_id. Create calls the private constructor, which stores the id and registers
 * RequestFactory and the static ResponseFactory as the delegates the framework calls to obtain the
 * request and an empty GameUserPersonalDataResponse. RequestFactory passes NetworkContext.baseURL
 * as read at that time, and RequestFactory_Common builds the URL, form and request.
 */
using UnityEngine;
using Framework;

namespace Telrorex.Network
{
	public class GameUserPersonalDataRequest : ServerWebRequestFunctions
	{
		public int	target_user_id;
		
		
		private GameUserPersonalDataRequest (int target_user_id) : base()
		{
			this.ReqFactoryDelegate = new ServerWebRequestFactoryDelegate (this.RequestFactory);
			this.RespFactoryDelegate = new ServerResponseFactoryDelegate (ResponseFactory);
			this.target_user_id		= target_user_id;
		}
		
		public static GameUserPersonalDataRequest Create(int target_user_id)
		{
			return new GameUserPersonalDataRequest(target_user_id);
		}
		
		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate		rspDelegate,
											ServerResponseDelegate		rspErrDelegate,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
											ServerWebRequestFunctions	funcs,
											string stBaseURL)
		{
			// Concatenated without a separator, so the base URL needs its trailing slash.
			string url = stBaseURL + "game/UserPersonalData.do";
			
			WWWForm www	= new WWWForm ();
			// e.g. target_user_id 42 is posted as "42".
			www.AddField("target_user_id", this.target_user_id.ToString () );
			
			ServerWebRequest req = new ServerWebRequest (	url, 
															www, 
															rspDelegate, 
															rspErrDelegate, 
															errmsgHandler,
															errmsgHandlerFatal, 
															"GameUserPersonalData",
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
			return new GameUserPersonalDataResponse();
		}
	}
}
