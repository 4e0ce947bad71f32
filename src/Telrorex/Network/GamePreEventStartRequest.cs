/*
 * Builds the game/PreEventStart.do call for one event_id. Create stores the id and registers both
 * factories. RequestFactory passes NetworkContext.baseURL to RequestFactory_Common, which posts
 * event_id and builds the ServerWebRequest flagged with sessionExist and the SIM server type.
 * Replies are parsed into GamePreEventStartResponse.
 */
namespace Telrorex.Network
{
	
		
	public class GamePreEventStartRequest: Framework.ServerWebRequestFunctions
	{
		public int event_id;

		private GamePreEventStartRequest(int event_id)
			{
				this.ReqFactoryDelegate = RequestFactory;
				this.RespFactoryDelegate = ResponseFactory;
				this.event_id=event_id;
				
			}

		public static GamePreEventStartRequest Create(int event_id)
			{
				
				return new GamePreEventStartRequest(event_id);
			}
			
		/// <summary>
		/// Takes the base URL as an argument, so a request with this same form can be pointed at a
		/// base other than NetworkContext.baseURL.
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
				string url = stBaseURL+"game/PreEventStart.do";
				UnityEngine.WWWForm postParams = new UnityEngine.WWWForm();
								// event_id is posted as its decimal text, so 40 becomes "40".
								postParams.AddField("event_id",event_id.ToString());
				
				var req = new Framework.ServerWebRequest(	url, 
															postParams, 
															rspDelegate,
															rspErrDelegate,
															errmsgHandler,
															errmsgHandlerFatal,
															"GamePreEventStart",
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
				return new GamePreEventStartResponse();
			}
	}

}
