/*
 * Asks whether the user's age registration exists. Create takes nothing, and when RequestFactory
 * is invoked it posts an empty form to iap/UserAgeCheckRegist.do on the unmodified base URL.
 * ResponseFactory yields the IapUserAgeCheckRegistResponse that holds the registration state and
 * message.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using Framework;
	using Ionic.Zlib;

	//	登録確認
	//	user age registration check
	public class IapUserAgeCheckRegistRequest : Framework.ServerWebRequestFunctions
	{
		IapUserAgeCheckRegistRequest()
		{
			this.ReqFactoryDelegate = this.RequestFactory;
			this.RespFactoryDelegate = ResponseFactory;

		}

		public static IapUserAgeCheckRegistRequest Create()
		{
			return new IapUserAgeCheckRegistRequest();
		}

		public ServerWebRequest RequestFactory_Common(
			ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs
			,string stBaseURL)
		{
			string url = stBaseURL + "iap/UserAgeCheckRegist.do";
			// No fields are added, so the server is given only the URL and the request settings.
			WWWForm form = new WWWForm();

			ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate,
				errmsgHandler, errmsgHandlerFatal,
				"IapUserAgeCheckRegist", funcs);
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
			// NetworkContext.baseURL is passed without swapping "http:" for "https:".
			return RequestFactory_Common(rspDelegate, rspErrDelegate,
				errmsgHandler, errmsgHandlerFatal, funcs
				,NetworkContext.baseURL);
		}

		public static ServerWebResponse ResponseFactory()
		{
			return new IapUserAgeCheckRegistResponse();
		}
	}
}
