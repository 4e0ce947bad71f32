/*
 * Builds the session-bound POST request for game/CastRankingInfo.do, sending a character ID and a
 * my_ranking count, and supplies a GameCastRankingInfoResponse for the reply. Create stores the
 * two ints and registers the factory delegates on the base. RequestFactory adds
 * NetworkContext.baseURL and calls RequestFactory_Common, which puts both values into the form.
 */
using Framework;
using UnityEngine;

namespace Telrorex.Network
{
	public class GameCastRankingInfoRequest : ServerWebRequestFunctions
	{
		//--------------------------------

		private GameCastRankingInfoRequest(int character_id, int my_ranking)
		{
			ReqFactoryDelegate = RequestFactory;
			RespFactoryDelegate = ResponseFactory;

			this.character_id = character_id;
			this.my_ranking = my_ranking;
		}

		public static GameCastRankingInfoRequest Create(int character_id, int my_ranking)
		{
			return new GameCastRankingInfoRequest(character_id, my_ranking);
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
			string strSysDo = stBaseURL + "game/CastRankingInfo.do";

			WWWForm form = new WWWForm();
			// Both values are ints sent as decimal text, so character_id 12 and my_ranking 3
			// become "12" and "3".
			form.AddField("character_id", this.character_id.ToString());
			form.AddField("my_ranking", this.my_ranking.ToString());

			//リクエスト生成
			ServerWebRequest request = new ServerWebRequest(strSysDo, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameCastRankingInfo", funcs);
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
			return new GameCastRankingInfoResponse();
		}

		//--------------------------------
		public int character_id;	//ランキングを取得したいキャストのID
		public int my_ranking;	//自ユーザーの順位取得人数
	}
}
