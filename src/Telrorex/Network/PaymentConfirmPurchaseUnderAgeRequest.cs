/*
 * Confirms a purchase on payment/ConfirmPurchaseUnderAge.do. Create stores a uuid, and when
 * RequestFactory is invoked it posts that single field using NetworkContext.baseURL exactly as
 * configured. ResponseFactory gives the PaymentConfirmPurchaseUnderAgeResponse that receives
 * item_id and uniq_id.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using Framework;
	using Ionic.Zlib;

	//	購入確定(保護者登録者向け)
	//	purchase confirm (underage registered user only)
	public class PaymentConfirmPurchaseUnderAgeRequest : Framework.ServerWebRequestFunctions
	{
		public string uuid;

		/// <summary>
		/// The constructor is private, so Create is the only way in. The uuid is read only when
		/// RequestFactory_Common builds the form.
		/// </summary>
		PaymentConfirmPurchaseUnderAgeRequest(string uuid)
		{
			this.ReqFactoryDelegate = this.RequestFactory;
			this.RespFactoryDelegate = ResponseFactory;

			this.uuid = uuid;
		}

		public static PaymentConfirmPurchaseUnderAgeRequest Create(string uuid)
		{
			return new PaymentConfirmPurchaseUnderAgeRequest(uuid);
		}

		public ServerWebRequest RequestFactory_Common(
			ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs
			,string stBaseURL)
		{
			string url = stBaseURL + "payment/ConfirmPurchaseUnderAge.do";
			WWWForm form = new WWWForm();
			// The uuid is the only form field; nothing else distinguishes the purchase in the
			// body.
			form.AddField("uuid", this.uuid);

			ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate,
				errmsgHandler, errmsgHandlerFatal,
				"PaymentConfirmPurchaseUnderAge", funcs);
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
			// The base URL is not rewritten to https, matching the status and age calls.
			return RequestFactory_Common(rspDelegate, rspErrDelegate,
				errmsgHandler, errmsgHandlerFatal, funcs
				,NetworkContext.baseURL);
		}

		public static ServerWebResponse ResponseFactory()
		{
			return new PaymentConfirmPurchaseUnderAgeResponse();
		}
	}
}
