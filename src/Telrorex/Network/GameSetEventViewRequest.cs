/*
 * Describes the game/SetEventView.do call, which carries one event_id like PreEventStart but goes
 * to its own endpoint and expects a GameSetEventViewResponse. Create stores the id and sets both
 * factory delegates. RequestFactory reads NetworkContext.baseURL and forwards to
 * RequestFactory_Common, which builds the form and the ServerWebRequest.
 */
namespace Telrorex.Network
{
	
		
	public class GameSetEventViewRequest: Framework.ServerWebRequestFunctions
	{
		public int event_id;

		private GameSetEventViewRequest(int event_id)
			{
				this.ReqFactoryDelegate = RequestFactory;
				this.RespFactoryDelegate = ResponseFactory;
				this.event_id=event_id;
				
			}

		public static GameSetEventViewRequest Create(int event_id)
			{
				
				return new GameSetEventViewRequest(event_id);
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
				// stBaseURL must end in a slash, since none is inserted: a base ending in "/api/"
				// gives "/api/game/SetEventView.do".
				string url = stBaseURL+"game/SetEventView.do";
				UnityEngine.WWWForm postParams = new UnityEngine.WWWForm();
								postParams.AddField("event_id",event_id.ToString());
				
				var req = new Framework.ServerWebRequest(	url, 
															postParams, 
															rspDelegate,
															rspErrDelegate,
															errmsgHandler,
															errmsgHandlerFatal,
															"GameSetEventView",
															funcs);
				// These are set after construction, so they override whatever the ServerWebRequest
				// constructor assigned.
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
				return new GameSetEventViewResponse();
			}
	}

}
