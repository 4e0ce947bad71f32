/*
 * Registers the account-transfer password. Create stores the password, and when RequestFactory is
 * invoked it builds an https form post to common/AccountTransferPasswordRegist.do carrying only
 * that field. ResponseFactory creates the CommonAccountTransferPasswordRegistResponse that
 * receives the parsed reply.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System;
	using Framework;
	using Ionic.Zlib;

	//	トランスファーパスワード登録
	//	account transfer password registration
	public class CommonAccountTransferPasswordRegistRequest : Framework.ServerWebRequestFunctions
	{
		public string password;
		/// <summary>
		/// The constructor is private, so Create is the only entry point. The password stays in a
		/// public field and is read only when RequestFactory_Common builds the form, so assigning
		/// it after Create changes what is sent.
		/// </summary>
		CommonAccountTransferPasswordRegistRequest(string password)
		{
			this.ReqFactoryDelegate = this.RequestFactory;
			this.RespFactoryDelegate = ResponseFactory;

			this.password = password;
		}

		public static CommonAccountTransferPasswordRegistRequest Create(string password)
		{
			return new CommonAccountTransferPasswordRegistRequest(password);
		}

		public ServerWebRequest RequestFactory_Common(
			ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs
			,string stBaseURL)
		{
			// stBaseURL must end in '/', since the path is concatenated directly onto it.
			string url = stBaseURL + "common/AccountTransferPasswordRegist.do";
			WWWForm form = new WWWForm();
			form.AddField("password", this.password);

			ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate,
				errmsgHandler, errmsgHandlerFatal,
				"CommonAccountTransferPasswordRegist", funcs);
			// Unlike the two transfer calls, this request sets sessionExist to true.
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
			return RequestFactory_Common(rspDelegate, rspErrDelegate,
				errmsgHandler, errmsgHandlerFatal, funcs
				,NetworkContext.baseURL.Replace("http:","https:"));
		}

		public static ServerWebResponse ResponseFactory()
		{
			return new CommonAccountTransferPasswordRegistResponse();
		}
	}
}
