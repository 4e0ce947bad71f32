/*
 * Builds the request for game/CollectionEventInfo.do, carrying one event id, and pairs it with
 * GameCollectionEventInfoResponse. Create passes event_id to the private constructor, which stores
 * it and registers the two factory delegates. When RequestFactory runs, it supplies
 * NetworkContext.baseURL to RequestFactory_Common, which writes event_id into the posted form.
 */
namespace Telrorex.Network
{
	using UnityEngine;
    using Framework;

	public class GameCollectionEventInfoRequest : ServerWebRequestFunctions
	{
		/// <summary>
		/// The field is public, so it can change between Create and the factory call; the value
		/// read at build time is the one that is sent.
		/// </summary>
		public int event_id;
		private GameCollectionEventInfoRequest (int event_id)
		{
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
			this.event_id = event_id;
		}

		static public GameCollectionEventInfoRequest Create(
			int event_id)
		{
			return new GameCollectionEventInfoRequest( 
				event_id
				);
		}

		public ServerWebRequest RequestFactory_Common(
			ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs, string stBaseURL)
		{
			string url = stBaseURL + "game/CollectionEventInfo.do";
			WWWForm post = new WWWForm();
			// The id is sent as decimal text, so 1024 becomes "1024".
			post.AddField("event_id", event_id.ToString());
							ServerWebRequest req = new ServerWebRequest(url, post, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameCollectionEventInfo", funcs);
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
			return new GameCollectionEventInfoResponse();
		}
		
	}
}
