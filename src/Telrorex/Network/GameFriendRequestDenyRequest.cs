/*
 * Describes the game/FriendRequestDeny.do call, built the same way as FriendRequestAccept with one
 * target_user_id. Create stores the id and registers the two factories. RequestFactory supplies
 * NetworkContext.baseURL to RequestFactory_Common, which posts the id and returns the configured
 * ServerWebRequest. Replies are parsed into GameFriendRequestDenyResponse.
 */
namespace Telrorex.Network
{
	
		
	public class GameFriendRequestDenyRequest: Framework.ServerWebRequestFunctions
	{
		public int target_user_id;

		private GameFriendRequestDenyRequest(int target_user_id)
			{
				this.ReqFactoryDelegate = RequestFactory;
				this.RespFactoryDelegate = ResponseFactory;
				this.target_user_id=target_user_id;
				
			}

		public static GameFriendRequestDenyRequest Create(int target_user_id)
			{
				
				return new GameFriendRequestDenyRequest(target_user_id);
			}
			
		public Framework.ServerWebRequest RequestFactory_Common(
			Framework.ServerResponseDelegate rspDelegate,
			Framework.ServerResponseDelegate rspErrDelegate,
			Framework.ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			Framework.ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			Framework.ServerWebRequestFunctions funcs,
			string stBaseURL
		)
			{
				// No slash is added, so a base ending in "/api/" yields
				// "/api/game/FriendRequestDeny.do".
				string url = stBaseURL+"game/FriendRequestDeny.do";
				UnityEngine.WWWForm postParams = new UnityEngine.WWWForm();
								postParams.AddField("target_user_id",target_user_id.ToString());
				
				var req = new Framework.ServerWebRequest(	url, 
															postParams, 
															rspDelegate,
															rspErrDelegate,
															errmsgHandler,
															errmsgHandlerFatal,
															"GameFriendRequestDeny",
															funcs);
				// These are assigned after construction, so they replace whatever the
				// ServerWebRequest constructor put in them.
				req.sessionExist = true;
				req.ServerType = Framework.SERVER_TYPE.SIM;
				return req;
				
			}

		public Framework.ServerWebRequest RequestFactory(
			Framework.ServerResponseDelegate rspDelegate,
			Framework.ServerResponseDelegate rspErrDelegate,
			Framework.ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			Framework.ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			Framework.ServerWebRequestFunctions funcs
		)
			{
				return RequestFactory_Common(
					rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal,
					funcs,Framework.NetworkContext.baseURL);
			}

		public static Framework.ServerWebResponse ResponseFactory()
			{
				return new GameFriendRequestDenyResponse();
			}
	}

}
