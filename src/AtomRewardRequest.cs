/*
 * Builds the AtomReward server call. Create captures the URL scheme, the platform number and the
 * Noah ID. The constructor registers RequestFactory and ResponseFactory as the delegates that
 * produce the HTTP request and an empty AtomRewardResponse to parse into.
 */
using UnityEngine;
using Framework;

using Telrorex;

public class AtomRewardRequest : ServerWebRequestFunctions {

	public string url_scheme;
	public int platform;
	public string noah_id;

	/// <summary>
	/// The constructor is private, so instances come only from Create.
	/// </summary>
	private AtomRewardRequest(
		string url_scheme,
		int platform,
		string noah_id
	) {		
		ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.url_scheme = url_scheme;
		this.platform = platform;
		this.noah_id = noah_id;
	}

	public static AtomRewardRequest Create(
		string url_scheme,
		int platform,
		string noah_id){
		return new AtomRewardRequest(url_scheme,platform,noah_id);
	}

	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL
	){
		// The endpoint name is appended directly, so the base URL must already end with its
		// separator.
		string url = stBaseURL + "AtomReward.do";
		WWWForm wwwForm = new WWWForm();wwwForm.AddField("url_scheme",url_scheme);
		// The platform is sent as decimal text; for example, 8 becomes "8".
		wwwForm.AddField("platform",platform.ToString());
		wwwForm.AddField("noah_id",noah_id);
		ServerWebRequest ret = new ServerWebRequest(url,wwwForm,rspDelegate,rspErrDelegate,errmsgHandler,errmsgHandlerFatal,"AtomReward",funcs);
		ret.sessionExist = true;
		ret.ServerType = SERVER_TYPE.SIM;

		return ret;
	}

	public ServerWebRequest RequestFactory(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs
	){
		// Supplies the global NetworkContext.baseURL, which leaves the common builder usable with
		// another base URL.
		return RequestFactory_Common(
			rspDelegate,
			rspErrDelegate,
			errmsgHandler,
			errmsgHandlerFatal,
			funcs,
			NetworkContext.baseURL
		);
	}

	public static ServerWebResponse ResponseFactory() {
		return new AtomRewardResponse();
	}
}
