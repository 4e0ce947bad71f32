/*
 * Builds the session-bound POST request for atom/AtomInvite.do, which carries a campaign ID and a
 * platform number, and supplies an AtomAtomInviteResponse to hold the reply. Create stores both
 * values and registers RequestFactory and ResponseFactory as the delegates on the
 * ServerWebRequestFunctions base. RequestFactory takes the base URL from NetworkContext and hands
 * off to RequestFactory_Common, which assembles the form and the request.
 */
using Framework;
using UnityEngine;

namespace Telrorex.Network
{
	public class AtomAtomInviteRequest : ServerWebRequestFunctions
	{
		//--------------------------------

		private AtomAtomInviteRequest(string campaign_id, int platform)
		{
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;

			this.campaign_id = campaign_id;
			this.platform = platform;
		}

		public static AtomAtomInviteRequest Create(string campaign_id, int platform)
		{
			return new AtomAtomInviteRequest(campaign_id, platform);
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
			string strSysDo = stBaseURL + "atom/AtomInvite.do";

			WWWForm form = new WWWForm();
			form.AddField("campaign_id", this.campaign_id);
			// WWWForm fields are strings, so platform is sent as its decimal text; for example, 2
			// becomes "2".
			form.AddField("platform", this.platform.ToString());

			//リクエスト生成
			ServerWebRequest request = new ServerWebRequest(strSysDo, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "AtomAtomInvite", funcs);
			// Every request class in these files uses these two settings: a session is required
			// and the request goes to the SIM server type.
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
			return new AtomAtomInviteResponse();
		}

		//--------------------------------
		public string campaign_id;	//キャンペーンID
		public int platform;	//プラットフォーム種別
	}
}
