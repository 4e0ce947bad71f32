/*
 * Sends the game/FriendList.do call with one integer, need_score, and ties it to a
 * GameFriendListResponse. Create stores the value and sets both factory delegates. RequestFactory
 * supplies NetworkContext.baseURL to RequestFactory_Common, which posts need_score as its decimal
 * text and marks the request with sessionExist and the SIM server type.
 */
namespace Telrorex.Network
{
	
		
	public class GameFriendListRequest: Framework.ServerWebRequestFunctions
	{
		public int need_score;

		private GameFriendListRequest(int need_score)
			{
				this.ReqFactoryDelegate = RequestFactory;
				this.RespFactoryDelegate = ResponseFactory;
				this.need_score=need_score;
				
			}

		public static GameFriendListRequest Create(int need_score)
			{
				
				return new GameFriendListRequest(need_score);
			}
			
		/// <summary>
		/// Takes the base URL as a parameter, unlike RequestFactory, so the same request can be
		/// built against a base URL other than NetworkContext.baseURL.
		/// </summary>
		public Framework.ServerWebRequest RequestFactory_Common(
			Framework.ServerResponseDelegate rspDelegate,
			Framework.ServerResponseDelegate rspErrDelegate,
			Framework.ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			Framework.ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			Framework.ServerWebRequestFunctions funcs,
			string stBaseURL
		)
			{
				string url = stBaseURL+"game/FriendList.do";
				UnityEngine.WWWForm postParams = new UnityEngine.WWWForm();
								// The int is always sent, even when it is 0, so need_score can
								// never be left out of the form.
								postParams.AddField("need_score",need_score.ToString());
				
				var req = new Framework.ServerWebRequest(	url, 
															postParams, 
															rspDelegate,
															rspErrDelegate,
															errmsgHandler,
															errmsgHandlerFatal,
															"GameFriendList",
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
				return RequestFactory_Common(
					rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal,
					funcs,Framework.NetworkContext.baseURL);
			}

		public static Framework.ServerWebResponse ResponseFactory()
			{
				return new GameFriendListResponse();
			}
	}

}
