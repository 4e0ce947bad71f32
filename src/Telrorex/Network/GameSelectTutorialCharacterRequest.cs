/*
 * Builds a session-bound POST to game/SelectTutorialCharacter.do with a single character_id form
 * field. Create wraps the private constructor, which stores the id and registers RequestFactory
 * and the static ResponseFactory as the delegates the framework calls to get the request and an
 * empty GameSelectTutorialCharacterResponse. RequestFactory passes NetworkContext.baseURL as read
 * at call time, and RequestFactory_Common assembles the URL, form and request.
 */
using UnityEngine;
using Framework;

namespace Telrorex.Network
{
	public class GameSelectTutorialCharacterRequest : ServerWebRequestFunctions
	{
		public int	character_id;
		
		
		private GameSelectTutorialCharacterRequest (int character_id) : base()
		{
			this.ReqFactoryDelegate = new ServerWebRequestFactoryDelegate (this.RequestFactory);
			this.RespFactoryDelegate = new ServerResponseFactoryDelegate (ResponseFactory);
			this.character_id		= character_id;
		}
		
		public static GameSelectTutorialCharacterRequest Create(int character_id)
		{
			return new GameSelectTutorialCharacterRequest(character_id);
		}
		
		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate		rspDelegate,
											ServerResponseDelegate		rspErrDelegate,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
											ServerWebRequestFunctions	funcs,
											string stBaseURL)
		{
			// The base URL needs a trailing slash, because the path is appended with no separator.
			string url = stBaseURL + "game/SelectTutorialCharacter.do";
			
			WWWForm www	= new WWWForm ();
			// The id is sent as text, e.g. character_id 12 is posted as "12".
			www.AddField("character_id", this.character_id.ToString () );
			
			ServerWebRequest req = new ServerWebRequest (	url, 
															www, 
															rspDelegate, 
															rspErrDelegate, 
															errmsgHandler,
															errmsgHandlerFatal, 
															"GameSelectTutorialCharacter",
		                                                	funcs);
			
			req.sessionExist = true; 
			req.ServerType = SERVER_TYPE.SIM;
			return ( req );
		}
		
		public ServerWebRequest RequestFactory(	ServerResponseDelegate		rspDelegate,
												ServerResponseDelegate		rspErrDelegate,
												ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
												ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
												ServerWebRequestFunctions	funcs) { 
			return this.RequestFactory_Common(rspDelegate, 
											  rspErrDelegate, 
				                              errmsgHandler, 
				                              errmsgHandlerFatal, 
				                              funcs, 
											  NetworkContext.baseURL);
		}
		
		public static ServerWebResponse ResponseFactory()
		{
			return new GameSelectTutorialCharacterResponse();
		}
	}
}
