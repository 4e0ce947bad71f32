/*
 * Builds a session-bound POST to game/ShopList.do with one category field. The private
 * constructor, reached only through Create, stores the category and registers RequestFactory and
 * the static ResponseFactory as the delegates the framework invokes to get the request and an
 * empty GameShopListResponse. RequestFactory supplies NetworkContext.baseURL as read when the
 * delegate runs, and RequestFactory_Common lets a caller pass another base.
 */
using UnityEngine;
using Framework;

namespace Telrorex.Network
{
	public class GameShopListRequest : ServerWebRequestFunctions
	{
		public int	category;
		
		
		private GameShopListRequest (int category) : base()
		{
			this.ReqFactoryDelegate = new ServerWebRequestFactoryDelegate (this.RequestFactory);
			this.RespFactoryDelegate = new ServerResponseFactoryDelegate (ResponseFactory);
			this.category		= category;
		}
		
		public static GameShopListRequest Create(int category)
		{
			return new GameShopListRequest(category);
		}
		
		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate		rspDelegate,
											ServerResponseDelegate		rspErrDelegate,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
											ServerWebRequestFunctions	funcs,
											string stBaseURL)
		{
			// Appended with no separator, so a base of "x/" yields "x/game/ShopList.do".
			string url = stBaseURL + "game/ShopList.do";
			
			WWWForm www	= new WWWForm ();
			// e.g. category 3 is posted as the text "3".
			www.AddField("category", this.category.ToString () );
			
			ServerWebRequest req = new ServerWebRequest (	url, 
															www, 
															rspDelegate, 
															rspErrDelegate, 
															errmsgHandler,
															errmsgHandlerFatal, 
															"GameShopList",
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
			return new GameShopListResponse();
		}
	}
}
