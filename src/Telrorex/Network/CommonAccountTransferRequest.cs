/*
 * Sends the first account-transfer call, carrying a transfer ID, uuid, account ID, v_code and
 * platform. Create stores the values, and when RequestFactory is invoked it upgrades the base URL
 * to https and calls RequestFactory_Common. That method posts all five fields to
 * common/AccountTransfer.do and marks the request with sessionExist set to false. ResponseFactory
 * returns a fresh CommonAccountTransferResponse for the reply.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System;
	using Framework;
	using Ionic.Zlib;

	//	トランスファー申請(引き継ぐトランスファーID決定)
	//	account transfer request, to decide transfer ID to transfer
	public class CommonAccountTransferRequest : Framework.ServerWebRequestFunctions
	{
		public long transfer_id;
		public string uuid;
		public string account_id;
		public string v_code;
		public int platform;
		/// <summary>
		/// The constructor is private, so Create is the only way in. The values are kept in public
		/// fields and read only when the form is built.
		/// </summary>
		CommonAccountTransferRequest(long transfer_id, string uuid, string account_id, string v_code, int platform)
		{
			this.ReqFactoryDelegate = this.RequestFactory;
			this.RespFactoryDelegate = ResponseFactory;

			this.transfer_id = transfer_id;
			this.uuid = uuid;
			this.account_id = account_id;
			this.v_code = v_code;
			this.platform = platform;
		}

		public static CommonAccountTransferRequest Create(long transfer_id, string uuid, string account_id, string v_code, int platform)
		{
			return new CommonAccountTransferRequest(transfer_id, uuid, account_id, v_code, platform);
		}

		public ServerWebRequest RequestFactory_Common(
			ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs
			,string stBaseURL)
		{
			string url = stBaseURL + "common/AccountTransfer.do";
			WWWForm form = new WWWForm();
			// The long ID is posted in decimal; transfer_id 5678 goes out as "5678".
			form.AddField("transfer_id", this.transfer_id.ToString());
			form.AddField("uuid", this.uuid);
			form.AddField("account_id", this.account_id);
			form.AddField("v_code", this.v_code);
			form.AddField("platform", this.platform.ToString());

			ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate,
				errmsgHandler, errmsgHandlerFatal,
				"CommonAccountTransfer", funcs);
			// This request matches CommonAccountTransfer2Request in setting sessionExist to false.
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
			return new CommonAccountTransferResponse();
		}
	}
}
