/*
 * Submits a year and month to iap/UserAgeChangeExec.do. Create stores both integers, and when
 * RequestFactory is invoked it posts them using NetworkContext.baseURL without any https rewrite.
 * ResponseFactory creates the IapUserAgeChangeExecResponse that receives the registered and limit
 * values.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using Framework;
	using Ionic.Zlib;

	//	保護者からの引上申請
	//	execute limit up by other request
	public class IapUserAgeChangeExecRequest : Framework.ServerWebRequestFunctions
	{
		public int year;
		public int month;

		/// <summary>
		/// The constructor is private, so Create is the only entry point. The casts are to the type
		/// the values already have, so the values pass through unchanged.
		/// </summary>
		IapUserAgeChangeExecRequest(int year, int month)
		{
			this.ReqFactoryDelegate = this.RequestFactory;
			this.RespFactoryDelegate = ResponseFactory;

			this.year = (int)year;
			this.month = (int)month;
		}

		public static IapUserAgeChangeExecRequest Create(int year, int month)
		{
			return new IapUserAgeChangeExecRequest(year, month);
		}

		public ServerWebRequest RequestFactory_Common(
			ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs
			,string stBaseURL)
		{
			string url = stBaseURL + "iap/UserAgeChangeExec.do";
			WWWForm form = new WWWForm();
			// Values are sent as plain decimal text with no zero padding; year 2010 and month 4
			// become "2010" and "4".
			form.AddField("year", this.year.ToString());
			form.AddField("month", this.month.ToString());

			ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate,
				errmsgHandler, errmsgHandlerFatal,
				"IapUserAgeChangeExec", funcs);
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
			// The configured base is used as is, so an "http:" base stays http for this call.
			return RequestFactory_Common(rspDelegate, rspErrDelegate,
				errmsgHandler, errmsgHandlerFatal, funcs
				,NetworkContext.baseURL);
		}

		public static ServerWebResponse ResponseFactory()
		{
			return new IapUserAgeChangeExecResponse();
		}
	}
}
