/*
 * Builds the request for game/GetMasterData.do, carrying a version string mVer, and pairs it with
 * GameGetMasterDataResponse. Create passes mVer to the private constructor, which stores it and
 * registers the two factory delegates. RequestFactory supplies NetworkContext.baseURL to
 * RequestFactory_Common, which places mVer in the form and sets sessionExist and the SIM server
 * type.
 */
namespace Telrorex.Network
{
	using UnityEngine;
    using Framework;

	public class GameGetMasterDataRequest : ServerWebRequestFunctions
	{
		/// <summary>
		/// Public and read at build time, so the value present when RequestFactory runs is the one
		/// sent.
		/// </summary>
		public string mVer;
		private GameGetMasterDataRequest (string mVer)
		{
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
			this.mVer = mVer;
		}

		static public GameGetMasterDataRequest Create(
			string mVer)
		{
			return new GameGetMasterDataRequest( 
				mVer
				);
		}

		public ServerWebRequest RequestFactory_Common(
			ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs, string stBaseURL)
		{
			string url = stBaseURL + "game/GetMasterData.do";
			WWWForm post = new WWWForm();
			// The string goes into the form exactly as stored, with no conversion.
			post.AddField("mVer", mVer);
							ServerWebRequest req = new ServerWebRequest(url, post, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameGetMasterData", funcs);
			req.sessionExist = true;
			req.ServerType = SERVER_TYPE.SIM;				
			return req;
		}

		public ServerWebRequest RequestFactory(
			ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs)
		{
			return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
		}
		
		static public ServerWebResponse ResponseFactory()
		{
			return new GameGetMasterDataResponse();
		}
		
	}
}
