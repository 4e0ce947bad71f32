/*
 * Builds the session-bound POST request for atom/AtomReward.do, sending a URL scheme, a platform
 * number and noah_id, and supplies an AtomAtomRewardResponse to receive the reply. Create stores
 * the three values and registers this instance's RequestFactory and ResponseFactory as the base
 * delegates. RequestFactory resolves NetworkContext.baseURL and forwards to RequestFactory_Common,
 * which builds the form.
 */
using Framework;
using UnityEngine;

namespace Telrorex.Network
{
	public class AtomAtomRewardRequest : ServerWebRequestFunctions
	{
		//--------------------------------

		private AtomAtomRewardRequest(string url_scheme, int platform, string noah_id)
		{
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;

			this.url_scheme = url_scheme;
			this.platform = platform;
			this.noah_id = noah_id;
		}

		public static AtomAtomRewardRequest Create(string url_scheme, int platform, string noah_id)
		{
			return new AtomAtomRewardRequest(url_scheme, platform, noah_id);
		}

		//--------------------------------

		public ServerWebRequest RequestFactory_Common(
			ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs,
			string stBaseURL)
		{
			//リクエスト先URLの生成
			string strSysDo = stBaseURL + "atom/AtomReward.do";

			WWWForm form = new WWWForm();
			form.AddField("url_scheme", this.url_scheme);
			// Of the three fields, only platform needs conversion: an int such as 1 is sent as
			// "1", while the two strings are added exactly as stored.
			form.AddField("platform", this.platform.ToString());
			form.AddField("noah_id", this.noah_id);

			//リクエスト生成
			ServerWebRequest request = new ServerWebRequest(strSysDo, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "AtomAtomReward", funcs);
			request.sessionExist = true;
			request.ServerType = SERVER_TYPE.SIM;
			return request;
		}

		public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
		{
			return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
		}

		public static ServerWebResponse ResponseFactory()
		{
			return new AtomAtomRewardResponse();
		}

		//--------------------------------
		public string url_scheme;	//URLスキーム
		public int platform;	//プラットフォーム種別
		public string noah_id;	//NoahのページID
	}
}
