/*
 * Builds the second account-transfer call. Create captures a takeover ID, password, uuid, account
 * ID and platform, and the constructor registers RequestFactory and ResponseFactory as the
 * delegates held by the Framework base class. When RequestFactory is invoked, it upgrades the base
 * URL to https and hands it to RequestFactory_Common. That method posts all five values as form
 * fields to common/AccountTransfer2.do. ResponseFactory supplies an empty
 * CommonAccountTransfer2Response for the reply to be parsed into.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System;
	using Framework;
	using Ionic.Zlib;

	//	トランスファー申請(データインポート完了時リクエスト発行)
	//	account transfer request, request after data import completed
	public class CommonAccountTransfer2Request : Framework.ServerWebRequestFunctions
	{
		public long takeover_id;
		public string password;
		public string uuid;
		public string account_id;
		public int platform;
		/// <summary>
		/// The constructor is private, so Create is the only way to get an instance. Wiring both
		/// delegates here means each instance can produce its request and response object without
		/// further setup.
		/// </summary>
		CommonAccountTransfer2Request(long takeover_id, string password, string uuid, string account_id, int platform)
		{
			this.ReqFactoryDelegate = this.RequestFactory;
			this.RespFactoryDelegate = ResponseFactory;

			this.takeover_id = takeover_id;
			this.password = password;
			this.uuid = uuid;
			this.account_id = account_id;
			this.platform = platform;
		}

		public static CommonAccountTransfer2Request Create(long takeover_id, string password, string uuid, string account_id, int platform)
		{
			return new CommonAccountTransfer2Request(takeover_id, password, uuid, account_id, platform);
		}

		public ServerWebRequest RequestFactory_Common(
			ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs
			,string stBaseURL)
		{
			string url = stBaseURL + "common/AccountTransfer2.do";
			WWWForm form = new WWWForm();
			// Numbers are posted as plain decimal strings; takeover_id 1234 goes out as "1234".
			form.AddField("takeover_id", this.takeover_id.ToString());
			form.AddField("password", this.password);
			form.AddField("uuid", this.uuid);
			form.AddField("account_id", this.account_id);
			form.AddField("platform", this.platform.ToString());

			ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate,
				errmsgHandler, errmsgHandlerFatal,
				"CommonAccountTransfer2", funcs);
			// Both transfer calls set sessionExist to false, while every other request here sets
			// it to true.
			req.sessionExist = false;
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
			return new CommonAccountTransfer2Response();
		}
	}
}
