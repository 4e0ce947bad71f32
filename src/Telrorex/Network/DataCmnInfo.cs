/*
 * Builds the request for data/CmnInfo.do and links it to DataCmnInfoResponse for parsing. The
 * private constructor, reached through Create, assigns RequestFactory and ResponseFactory to the
 * inherited delegate fields. RequestFactory supplies NetworkContext.baseURL to
 * RequestFactory_Common, which sends an empty form and marks the request with sessionExist and the
 * SIM server type.
 */
namespace Telrorex.Network
{
	using UnityEngine;
    using Framework;

	public class DataCmnInfoRequest : ServerWebRequestFunctions
	{
		private DataCmnInfoRequest ()
		{
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
		}

		static public DataCmnInfoRequest Create(
			)
		{
			return new DataCmnInfoRequest( 
				);
		}

		public ServerWebRequest RequestFactory_Common(
			ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs, string stBaseURL)
		{
			// Plain concatenation: base "/x/" yields "/x/data/CmnInfo.do", so the base must end
			// with a slash.
			string url = stBaseURL + "data/CmnInfo.do";
			WWWForm post = new WWWForm();
							ServerWebRequest req = new ServerWebRequest(url, post, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DataCmnInfo", funcs);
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
			return new DataCmnInfoResponse();
		}
		
	}
}
