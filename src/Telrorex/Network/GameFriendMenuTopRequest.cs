/*
 * Builds the game/FriendMenuTop.do call from an optional list of target user ids. Create keeps the
 * array and registers RequestFactory and ResponseFactory. RequestFactory fills in
 * NetworkContext.baseURL and delegates to RequestFactory_Common, which repeats the target_user_id
 * field once per id and builds the ServerWebRequest. The reply is read into a
 * GameFriendMenuTopResponse.
 */
namespace Telrorex.Network
{
	
		
	public class GameFriendMenuTopRequest: Framework.ServerWebRequestFunctions
	{
		public int[] target_user_id;

		private GameFriendMenuTopRequest(int[] target_user_id)
			{
				this.ReqFactoryDelegate = RequestFactory;
				this.RespFactoryDelegate = ResponseFactory;
				this.target_user_id=target_user_id;
				
			}

		public static GameFriendMenuTopRequest Create(int[] target_user_id)
			{
				
				return new GameFriendMenuTopRequest(target_user_id);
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
				string url = stBaseURL+"game/FriendMenuTop.do";
				UnityEngine.WWWForm postParams = new UnityEngine.WWWForm();
								// Null and empty are treated alike: nothing is posted under
								// target_user_id. {5} posts one field, and {5, 5} posts the same
								// value twice, since duplicates are not removed.
								if(target_user_id!=null && target_user_id.Length>0){
					foreach(var v in target_user_id)
					{
						postParams.AddField("target_user_id",v.ToString());
					}
				}
				
				var req = new Framework.ServerWebRequest(	url, 
															postParams, 
															rspDelegate,
															rspErrDelegate,
															errmsgHandler,
															errmsgHandlerFatal,
															"GameFriendMenuTop",
															funcs);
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
				// The base URL is read here, each time a request is built, not when Create runs.
				return RequestFactory_Common(
					rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal,
					funcs,Framework.NetworkContext.baseURL);
			}

		public static Framework.ServerWebResponse ResponseFactory()
			{
				return new GameFriendMenuTopResponse();
			}
	}

}
