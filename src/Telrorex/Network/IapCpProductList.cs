/*
 * Requests the cp product list for a given platform and store, and receives a purchase-disable
 * flag, the products and banners. Create stores the two ints and wires the factory delegates.
 * RequestFactory_Common sends both as form fields to the plain base URL, which is not switched to
 * https. The response fills itself through the stepped parse helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;

using Framework;

namespace Telrorex.Network
{
	public class IapCpProductListRequest : ServerWebRequestFunctions
	{
		/// <summary>
		/// Both values are sent as decimal strings with no range check.
		/// </summary>
		public int platform;
		public int store;

		private IapCpProductListRequest(int platform, int store)
		{
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
			this.platform = platform;
			this.store = store;
		}
		public static IapCpProductListRequest Create(int platform, int store)
		{
			return new IapCpProductListRequest(platform, store);
		}

		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs,
			string stBaseURL)
		{
			// The relative path needs a base that ends with a slash.
			string url = stBaseURL + "iap/CpProductList.do";
			WWWForm sendForm = new WWWForm();
			sendForm.AddField("platform", platform.ToString());
			sendForm.AddField("store", store.ToString());
			ServerWebRequest req = new ServerWebRequest(url, sendForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "IapCpProductList", funcs);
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
			return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
		}
		public static ServerWebResponse ResponseFactory()
		{
			return new IapCpProductListResponse();
		}
	}
	/// <summary>
	/// disable_cp_buy is an int flag starting at 0. Both arrays start null, so readers must
	/// null-check them if parsing leaves them unset.
	/// </summary>
	public class IapCpProductListResponse : ServerWebResponse
	{
		public int disable_cp_buy;
		public CpShopProductData[] product_list;
		public BannerData[] banner_list;

		public IapCpProductListResponse()
		{
			{
				disable_cp_buy = 0;
				product_list = null;
				banner_list = null;
				__type = "IapCpProductList";
			}
		}

		/// <summary>
		/// A parse exception is recorded with SetException and ends the loop without rethrowing.
		/// </summary>
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator en = ServerResponseParseHelperExtension.ParseClass_IapCpProductListResponse(dictionary, this);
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
