/*
 * Builds the session-bound POST request for data/AwardBase.do, which takes no parameters, and
 * supplies a DataAwardBaseResponse to receive the reply. Create only registers the two factory
 * delegates. RequestFactory forwards NetworkContext.baseURL to RequestFactory_Common, which builds
 * the request.
 */
using Framework;
using UnityEngine;

namespace Telrorex.Network
{
	public class DataAwardBaseRequest : ServerWebRequestFunctions
	{
		//--------------------------------

		private DataAwardBaseRequest()
		{
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
		}

		public static DataAwardBaseRequest Create()
		{
			return new DataAwardBaseRequest();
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
			string strSysDo = stBaseURL + "data/AwardBase.do";

			// The form is left empty because this call has no parameters, but it is still passed
			// to ServerWebRequest in the same way as for the other requests.
			WWWForm form = new WWWForm();

			//リクエスト生成
			ServerWebRequest request = new ServerWebRequest(strSysDo, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DataAwardBase", funcs);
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
			return new DataAwardBaseResponse();
		}

		//--------------------------------
	}
}
