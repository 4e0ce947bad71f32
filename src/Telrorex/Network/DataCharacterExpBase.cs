/*
 * Builds the request for the data/CharacterExpBase.do endpoint and pairs it with
 * DataCharacterExpBaseResponse for the reply. Create calls the private constructor, which
 * registers RequestFactory and ResponseFactory as the inherited delegates. RequestFactory hands
 * NetworkContext.baseURL to RequestFactory_Common, which is public and can also be called directly
 * with another base URL.
 */
namespace Telrorex.Network
{
	using UnityEngine;
    using Framework;

	public class DataCharacterExpBaseRequest : ServerWebRequestFunctions
	{
		private DataCharacterExpBaseRequest ()
		{
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
		}

		static public DataCharacterExpBaseRequest Create(
			)
		{
			return new DataCharacterExpBaseRequest( 
				);
		}

		public ServerWebRequest RequestFactory_Common(
			ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs, string stBaseURL)
		{
			string url = stBaseURL + "data/CharacterExpBase.do";
			WWWForm post = new WWWForm();
							ServerWebRequest req = new ServerWebRequest(url, post, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DataCharacterExpBase", funcs);
			// Both flags are set after the ServerWebRequest constructor runs, so they replace
			// whatever that constructor set.
			req.sessionExist = true;
			req.ServerType = SERVER_TYPE.SIM;				
			return req;
		}

		public ServerWebRequest RequestFactory(
			ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs)
		{
			return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
		}
		
		static public ServerWebResponse ResponseFactory()
		{
			return new DataCharacterExpBaseResponse();
		}
		
	}
}
