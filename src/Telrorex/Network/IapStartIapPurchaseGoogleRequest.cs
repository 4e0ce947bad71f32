/*
 * Starts an in-app purchase through the iap/StartIapPurchaseGoogle.do endpoint. Create stores the
 * lang, platform and store codes with a product ID and bundle ID. When RequestFactory is invoked,
 * it upgrades the base URL to https and hands it to RequestFactory_Common, which posts the five
 * fields. ResponseFactory returns the IapStartIapPurchaseGoogleResponse that the reply fills.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System;
	using Framework;
	using Ionic.Zlib;

	//	加盟店IAPリクエスト(Google)
	//	google pay transaction
	public class IapStartIapPurchaseGoogleRequest : Framework.ServerWebRequestFunctions
	{
		public int lang;
		public int platform;
		public int store;
		public string product_id;
		public string bundle_id;
		/// <summary>
		/// The constructor is private, so Create is the only way in. Values stay in public fields
		/// until the form is built.
		/// </summary>
		IapStartIapPurchaseGoogleRequest(int lang, int platform, int store, string product_id, string bundle_id)
		{
			this.ReqFactoryDelegate = this.RequestFactory;
			this.RespFactoryDelegate = ResponseFactory;

			this.lang = (int)lang;
			this.platform = (int)platform;
			this.store = (int)store;
			this.product_id = product_id;
			this.bundle_id = bundle_id;
		}

		/// <summary>
		/// Parameters come in the order product_id then bundle_id, the reverse of
		/// IapStartIapPurchaseAppleRequest.Create. Swapped strings would still compile and be sent.
		/// </summary>
		public static IapStartIapPurchaseGoogleRequest Create(int lang, int platform, int store, string product_id, string bundle_id)
		{
			return new IapStartIapPurchaseGoogleRequest(lang, platform, store, product_id, bundle_id);
		}

		public ServerWebRequest RequestFactory_Common(
			ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs
			,string stBaseURL)
		{
			// stBaseURL needs a trailing '/', since the path is concatenated directly.
			string url = stBaseURL + "iap/StartIapPurchaseGoogle.do";
			WWWForm form = new WWWForm();
			// Integer codes are posted in decimal; store 2 goes out as "2".
			form.AddField("lang", this.lang.ToString());
			form.AddField("platform", this.platform.ToString());
			form.AddField("store", this.store.ToString());
			form.AddField("product_id", this.product_id);
			form.AddField("bundle_id", this.bundle_id);

			ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate,
				errmsgHandler, errmsgHandlerFatal,
				"IapStartIapPurchaseGoogle", funcs);
			// Like the other purchase call, this request sets sessionExist to true.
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
			return new IapStartIapPurchaseGoogleResponse();
		}
	}
}
