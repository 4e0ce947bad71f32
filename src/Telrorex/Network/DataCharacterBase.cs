/*
 * Builds the request for the data/CharacterBase.do endpoint and pairs it with
 * DataCharacterBaseResponse, which parses the reply. Create is the only way in, because the
 * constructor is private. The constructor registers RequestFactory and ResponseFactory as the
 * inherited factory delegates. RequestFactory passes NetworkContext.baseURL on to
 * RequestFactory_Common, which builds the request with an empty form.
 */
namespace Telrorex.Network
{
	using UnityEngine;
    using Framework;

	public class DataCharacterBaseRequest : ServerWebRequestFunctions
	{
		private DataCharacterBaseRequest ()
		{
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
		}

		static public DataCharacterBaseRequest Create(
			)
		{
			return new DataCharacterBaseRequest( 
				);
		}

		public ServerWebRequest RequestFactory_Common(
			ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs, string stBaseURL)
		{
			// The path is appended with no separator, so a base of "/api/" gives
			// "/api/data/CharacterBase.do"; a base without a trailing slash runs into its last
			// path segment.
			string url = stBaseURL + "data/CharacterBase.do";
			WWWForm post = new WWWForm();
							ServerWebRequest req = new ServerWebRequest(url, post, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DataCharacterBase", funcs);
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
			return new DataCharacterBaseResponse();
		}
		
	}
}
