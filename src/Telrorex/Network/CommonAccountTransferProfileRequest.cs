/*
 * Fetches the stored transfer information. Create takes no arguments, and when RequestFactory is
 * invoked it builds an empty-form post to common/AccountTransferProfile.do over an https base URL.
 * ResponseFactory produces the CommonAccountTransferProfileResponse that the reply is parsed into.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System;
	using Framework;
	using Ionic.Zlib;

	//	トランスファー引継ぎ情報取得
	//	account transfer profile getting
	public class CommonAccountTransferProfileRequest : Framework.ServerWebRequestFunctions
	{
		/// <summary>
		/// The constructor is private and only wires the two factory delegates, because the call
		/// carries no parameters.
		/// </summary>
		CommonAccountTransferProfileRequest()
		{
			this.ReqFactoryDelegate = this.RequestFactory;
			this.RespFactoryDelegate = ResponseFactory;

		}

		public static CommonAccountTransferProfileRequest Create()
		{
			return new CommonAccountTransferProfileRequest();
		}

		public ServerWebRequest RequestFactory_Common(
			ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs
			,string stBaseURL)
		{
			string url = stBaseURL + "common/AccountTransferProfile.do";
			// The form stays empty; the request depends only on the URL and the sessionExist flag.
			WWWForm form = new WWWForm();

			ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate,
				errmsgHandler, errmsgHandlerFatal,
				"CommonAccountTransferProfile", funcs);
			// The flag is set to true here; only the two transfer calls set it to false.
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
			// The base URL has "http:" rewritten to "https:" before the path is joined.
			return RequestFactory_Common(rspDelegate, rspErrDelegate,
				errmsgHandler, errmsgHandlerFatal, funcs
				,NetworkContext.baseURL.Replace("http:","https:"));
		}

		public static ServerWebResponse ResponseFactory()
		{
			return new CommonAccountTransferProfileResponse();
		}
	}
}
