/*
 * Describes one call to the game/ExitMedalBox.do endpoint, carrying a single play_id. Create
 * stores the value and registers RequestFactory and ResponseFactory as the base class's delegates.
 * When RequestFactory runs, it reads the current NetworkContext.baseURL and hands off to
 * RequestFactory_Common, which builds the POST form and the ServerWebRequest. The reply is parsed
 * into a GameExitMedalBoxResponse.
 */
namespace Telrorex.Network
{
	
		
	public class GameExitMedalBoxRequest: Framework.ServerWebRequestFunctions
	{
		public int play_id;

		/// <summary>
		/// Private, so Create is the only way in; both delegates are set here so that every
		/// instance can produce both its request and its response object.
		/// </summary>
		private GameExitMedalBoxRequest(int play_id)
			{
				this.ReqFactoryDelegate = RequestFactory;
				this.RespFactoryDelegate = ResponseFactory;
				this.play_id=play_id;
				
			}

		public static GameExitMedalBoxRequest Create(int play_id)
			{
				
				return new GameExitMedalBoxRequest(play_id);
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
				// Plain concatenation inserts no slash, so stBaseURL must end with one: a base
				// ending in "/api/" gives "/api/game/ExitMedalBox.do".
				string url = stBaseURL+"game/ExitMedalBox.do";
				UnityEngine.WWWForm postParams = new UnityEngine.WWWForm();
								postParams.AddField("play_id",play_id.ToString());
				
				var req = new Framework.ServerWebRequest(	url, 
															postParams, 
															rspDelegate,
															rspErrDelegate,
															errmsgHandler,
															errmsgHandlerFatal,
															"GameExitMedalBox",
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
				return new GameExitMedalBoxResponse();
			}
	}

}
