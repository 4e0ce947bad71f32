/*
 * Builds the game/OpenMedalBox.do call from a play_id and an open_box_id. Create stores both ints
 * and registers RequestFactory and ResponseFactory. RequestFactory fills in NetworkContext.baseURL
 * and hands off to RequestFactory_Common, which posts the two values as decimal text and returns
 * the ServerWebRequest. The reply is parsed into GameOpenMedalBoxResponse.
 */
namespace Telrorex.Network
{
	
		
	public class GameOpenMedalBoxRequest: Framework.ServerWebRequestFunctions
	{
		public int play_id;
		public int open_box_id;

		private GameOpenMedalBoxRequest(int play_id, int open_box_id)
			{
				this.ReqFactoryDelegate = RequestFactory;
				this.RespFactoryDelegate = ResponseFactory;
				this.play_id=play_id;
				this.open_box_id=open_box_id;
				
			}

		/// <summary>
		/// The parameter order is play_id then open_box_id; both are ints, so swapping them still
		/// compiles.
		/// </summary>
		public static GameOpenMedalBoxRequest Create(int play_id, int open_box_id)
			{
				
				return new GameOpenMedalBoxRequest(play_id, open_box_id);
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
				string url = stBaseURL+"game/OpenMedalBox.do";
				UnityEngine.WWWForm postParams = new UnityEngine.WWWForm();
								// Both ints are always sent, play_id first; for example,
								// Create(12, 3) posts play_id=12 and open_box_id=3.
								postParams.AddField("play_id",play_id.ToString());
								postParams.AddField("open_box_id",open_box_id.ToString());
				
				var req = new Framework.ServerWebRequest(	url, 
															postParams, 
															rspDelegate,
															rspErrDelegate,
															errmsgHandler,
															errmsgHandlerFatal,
															"GameOpenMedalBox",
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
				return new GameOpenMedalBoxResponse();
			}
	}

}
