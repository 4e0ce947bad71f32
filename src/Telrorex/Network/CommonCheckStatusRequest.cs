/*
 * Queries the account status. Create takes no input, and when RequestFactory is invoked it posts
 * an empty form to common/CheckStatus.do using NetworkContext.baseURL exactly as configured.
 * ResponseFactory creates the CommonCheckStatusResponse that receives the reply.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using Framework;
	using Ionic.Zlib;

	//	ステータスチェック
	//	check status
	public class CommonCheckStatusRequest : Framework.ServerWebRequestFunctions
	{
		CommonCheckStatusRequest()
		{
			this.ReqFactoryDelegate = this.RequestFactory;
			this.RespFactoryDelegate = ResponseFactory;

		}

		public static CommonCheckStatusRequest Create()
		{
			return new CommonCheckStatusRequest();
		}

		public ServerWebRequest RequestFactory_Common(
			ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs
			,string stBaseURL)
		{
			// The path is appended directly, so the base must end in '/'.
			string url = stBaseURL + "common/CheckStatus.do";
			WWWForm form = new WWWForm();

			ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate,
				errmsgHandler, errmsgHandlerFatal,
				"CommonCheckStatus", funcs);
			req.sessionExist = true;
			req.ServerType = SERVER_TYPE.SIM;

			return req;
		}

		public ServerWebRequest RequestFactory(
			ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
		{
			// This factory does not rewrite the URL; an "http:" base stays http. The same holds
			// for the age and under-age purchase calls.
			return RequestFactory_Common(rspDelegate, rspErrDelegate,
				errmsgHandler, errmsgHandlerFatal, funcs
				,NetworkContext.baseURL);
		}

		public static ServerWebResponse ResponseFactory()
		{
			return new CommonCheckStatusResponse();
		}
	}
}
