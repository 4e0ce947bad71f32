/*
 * Starts an in-app purchase through the iap/StartIapPurchaseApple.do endpoint. Create captures the
 * language, platform and store codes along with a bundle ID and product ID. When RequestFactory is
 * invoked, it upgrades the base URL to https and passes it to RequestFactory_Common, which posts
 * all five values as form fields. ResponseFactory provides the IapStartIapPurchaseAppleResponse
 * that the reply is parsed into.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System;
	using Framework;
	using Ionic.Zlib;

	//	StartIapPurchaseAppleRequest
	//	apple start transaction
	public class IapStartIapPurchaseAppleRequest : Framework.ServerWebRequestFunctions
	{
		public int lang;
		public int platform;
		public int store;
		public string bundle_id;
		public string product_id;
		/// <summary>
		/// The constructor is private, so Create is the only entry point. Its parameter order is
		/// bundle_id then product_id, the reverse of IapStartIapPurchaseGoogleRequest.Create, so
		/// callers switching between the two must reorder their arguments.
		/// </summary>
		IapStartIapPurchaseAppleRequest(int lang, int platform, int store, string bundle_id, string product_id)
		{
			this.ReqFactoryDelegate = this.RequestFactory;
			this.RespFactoryDelegate = ResponseFactory;

			this.lang = (int)lang;
			this.platform = (int)platform;
			this.store = (int)store;
			this.bundle_id = bundle_id;
			this.product_id = product_id;
		}

		public static IapStartIapPurchaseAppleRequest Create(int lang, int platform, int store, string bundle_id, string product_id)
		{
			return new IapStartIapPurchaseAppleRequest(lang, platform, store, bundle_id, product_id);
		}

		public ServerWebRequest RequestFactory_Common(
			ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs
			,string stBaseURL)
		{
			// The base must end in '/', since this path is joined with no separator.
			string url = stBaseURL + "iap/StartIapPurchaseApple.do";
			WWWForm form = new WWWForm();
			// The integer codes are posted as decimal strings; lang 1 goes out as "1".
			form.AddField("lang", this.lang.ToString());
			form.AddField("platform", this.platform.ToString());
			form.AddField("store", this.store.ToString());
			form.AddField("bundle_id", this.bundle_id);
			form.AddField("product_id", this.product_id);

			ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate,
				errmsgHandler, errmsgHandlerFatal,
				"IapStartIapPurchaseApple", funcs);
			// The flag is set to true here, as for every request except the two transfer calls.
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
			return new IapStartIapPurchaseAppleResponse();
		}
	}
}
