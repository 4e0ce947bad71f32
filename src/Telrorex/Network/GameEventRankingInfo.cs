/*
 * Builds the request for game/EventRankingInfo.do from an event id and a my_ranking value, and
 * pairs it with GameEventRankingInfoResponse. Create forwards both ints to the private
 * constructor, which stores them and registers RequestFactory and ResponseFactory. RequestFactory
 * adds NetworkContext.baseURL and calls RequestFactory_Common, which posts both values as form
 * fields.
 */
namespace Telrorex.Network
{
	using UnityEngine;
    using Framework;

	public class GameEventRankingInfoRequest : ServerWebRequestFunctions
	{
		public int event_id;
		/// <summary>
		/// Both fields are public and are read only when the request is built, so changes made
		/// after Create are still sent.
		/// </summary>
		public int my_ranking;
		private GameEventRankingInfoRequest (int event_id,int my_ranking)
		{
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;
			this.event_id = event_id;
			this.my_ranking = my_ranking;
		}

		static public GameEventRankingInfoRequest Create(
			int event_id,int my_ranking)
		{
			return new GameEventRankingInfoRequest( 
				event_id,my_ranking
				);
		}

		public ServerWebRequest RequestFactory_Common(
			ServerResponseDelegate rspDelegate,
			ServerResponseDelegate rspErrDelegate,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			ServerWebRequestFunctions funcs, string stBaseURL)
		{
			string url = stBaseURL + "game/EventRankingInfo.do";
			WWWForm post = new WWWForm();
			// Each int is sent as its decimal string; for example event_id 7 and my_ranking 1
			// produce the fields "7" and "1".
			post.AddField("event_id", event_id.ToString());
			post.AddField("my_ranking", my_ranking.ToString());
							ServerWebRequest req = new ServerWebRequest(url, post, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameEventRankingInfo", funcs);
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
			return new GameEventRankingInfoResponse();
		}
		
	}
}
