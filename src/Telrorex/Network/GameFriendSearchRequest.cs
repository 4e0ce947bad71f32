/*
 * Builds the game/FriendSearch.do call from a search string and links it to a
 * GameFriendSearchResponse. Create stores the string and sets both factory delegates.
 * RequestFactory fetches NetworkContext.baseURL and calls RequestFactory_Common, which posts
 * search_val and returns the ServerWebRequest with sessionExist and the SIM server type.
 */
namespace Telrorex.Network
{
	
		
	public class GameFriendSearchRequest: Framework.ServerWebRequestFunctions
	{
		public string search_val;

		private GameFriendSearchRequest(string search_val)
			{
				this.ReqFactoryDelegate = RequestFactory;
				this.RespFactoryDelegate = ResponseFactory;
				this.search_val=search_val;
				
			}

		public static GameFriendSearchRequest Create(string search_val)
			{
				
				return new GameFriendSearchRequest(search_val);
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
				string url = stBaseURL+"game/FriendSearch.do";
				UnityEngine.WWWForm postParams = new UnityEngine.WWWForm();
								// Unlike the integer fields elsewhere, the string is passed as is,
								// with no trimming or length check here.
								postParams.AddField("search_val",search_val);
				
				var req = new Framework.ServerWebRequest(	url, 
															postParams, 
															rspDelegate,
															rspErrDelegate,
															errmsgHandler,
															errmsgHandlerFatal,
															"GameFriendSearch",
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
				// Because NetworkContext.baseURL is read here, a change to it between Create and
				// this call takes effect.
				return RequestFactory_Common(
					rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal,
					funcs,Framework.NetworkContext.baseURL);
			}

		public static Framework.ServerWebResponse ResponseFactory()
			{
				return new GameFriendSearchResponse();
			}
	}

}
