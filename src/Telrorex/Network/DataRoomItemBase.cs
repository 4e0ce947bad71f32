/*
 * Builds the request for data/RoomItemBase.do and pairs it with DataRoomItemBaseResponse. The
 * private constructor, used by Create, registers RequestFactory and ResponseFactory on the
 * inherited delegate fields. RequestFactory fills in NetworkContext.baseURL and defers to
 * RequestFactory_Common, which assembles the request with an empty form.
 */
namespace Telrorex.Network
{
	using UnityEngine;
    using Framework;

	public class DataRoomItemBaseRequest : ServerWebRequestFunctions
	{
		private DataRoomItemBaseRequest ()
		{
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
		}

		static public DataRoomItemBaseRequest Create(
			)
		{
			return new DataRoomItemBaseRequest( 
				);
		}

		public ServerWebRequest RequestFactory_Common(
			ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs, string stBaseURL)
		{
			// The base URL is used as given, so "/r/" yields "/r/data/RoomItemBase.do".
			string url = stBaseURL + "data/RoomItemBase.do";
			WWWForm post = new WWWForm();
							ServerWebRequest req = new ServerWebRequest(url, post, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DataRoomItemBase", funcs);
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
			return new DataRoomItemBaseResponse();
		}
		
	}
}
