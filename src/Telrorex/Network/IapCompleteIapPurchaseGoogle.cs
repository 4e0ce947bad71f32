/*
 * Sends the details of a finished store purchase to the Google purchase-completion endpoint. It
 * uses the same seven fields, the same order and the same https-forced base URL as the Apple call.
 * The reply adds an error message and a status code to the four cp amounts. Create stores the
 * values and wires the factory delegates. RequestFactory_Common writes one form field per value.
 * The response is filled by the stepped parse helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;

using Framework;

namespace Telrorex.Network
{
	public class IapCompleteIapPurchaseGoogleRequest : ServerWebRequestFunctions
	{
		public int lang;
		public int platform;
		public int store;
		/// <summary>
		/// The strings are stored by reference and sent as given when the form is built. The three
		/// int fields and presentbox are sent as decimal strings.
		/// </summary>
		public string transaction_id;
		public string receipt_data;
		public int presentbox;
		public string bundle_id;

		private IapCompleteIapPurchaseGoogleRequest(int lang, int platform, int store, string transaction_id, string receipt_data, int presentbox, string bundle_id)
		{
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
			this.lang = lang;
			this.platform = platform;
			this.store = store;
			this.transaction_id = transaction_id;
			this.receipt_data = receipt_data;
			this.presentbox = presentbox;
			this.bundle_id = bundle_id;
		}
		public static IapCompleteIapPurchaseGoogleRequest Create(int lang, int platform, int store, string transaction_id, string receipt_data, int presentbox, string bundle_id)
		{
			return new IapCompleteIapPurchaseGoogleRequest(lang, platform, store, transaction_id, receipt_data, presentbox, bundle_id);
		}

		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs,
			string stBaseURL)
		{
			// Joined to the base with no separator, so the base must end with a slash.
			string url = stBaseURL + "iap/CompleteIapPurchaseGoogle.do";
			WWWForm sendForm = new WWWForm();
			sendForm.AddField("lang", lang.ToString());
			sendForm.AddField("platform", platform.ToString());
			sendForm.AddField("store", store.ToString());
			sendForm.AddField("transaction_id", transaction_id);
			sendForm.AddField("receipt_data", receipt_data);
			sendForm.AddField("presentbox", presentbox.ToString());
			sendForm.AddField("bundle_id", bundle_id);
			ServerWebRequest req = new ServerWebRequest(url, sendForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "IapCompleteIapPurchaseGoogle", funcs);
			req.sessionExist = true;
			req.ServerType = SERVER_TYPE.SIM;
			return req;

		}
		public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs)
		{
			// Every "http:" becomes "https:", so an http base is upgraded and an https base stays
			// the same. The other non-purchase calls here do not do this.
			return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL.Replace("http:", "https:"));
		}
		public static ServerWebResponse ResponseFactory()
		{
			return new IapCompleteIapPurchaseGoogleResponse();
		}
	}
	/// <summary>
	/// Unlike the Apple reply, this one also carries error_msg and stat.
	/// </summary>
	public class IapCompleteIapPurchaseGoogleResponse : ServerWebResponse
	{
		public string error_msg;
		public int stat;
		public int cp_destination;
		public int cp;
		public int cp_buy;
		public int cp_free;

		/// <summary>
		/// error_msg starts as an empty string, not null, so it can be read before parsing without
		/// a null check. The numeric fields all start at 0.
		/// </summary>
		public IapCompleteIapPurchaseGoogleResponse()
		{
			{
				error_msg = string.Empty;
				stat = 0;
				cp_destination = 0;
				cp = 0;
				cp_buy = 0;
				cp_free = 0;
				__type = "IapCompleteIapPurchaseGoogle";
			}
		}

		/// <summary>
		/// An exception from the helper goes to SetException and ends iteration, so the caller does
		/// not see a throw.
		/// </summary>
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_IapCompleteIapPurchaseGoogleResponse(dictionary, this);
			while (true) {
				try {
					if (!en.MoveNext()) {
						break;
					}
				} catch (Exception ex) {
					SetException(ex);
					break;
				}
				yield return en;
			}
		}
	}
}
