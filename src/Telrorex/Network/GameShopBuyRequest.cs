/*
 * Builds a request that posts an integer product_id to game/ShopBuy with a session, and pairs it
 * with GameShopBuyResponse through ResponseFactory. Create is the only way to get an instance. Its
 * constructor wires both factories, and RequestFactory passes NetworkContext.baseURL to
 * RequestFactory_Common.
 */
namespace Telrorex.Network
{
using Framework;




public class GameShopBuyRequest : ServerWebRequestFunctions
{

	/// <summary>
	/// This is an int, whereas the dbg request sends product_id as a string.
	/// </summary>
	public int 	product_id;

	
	private GameShopBuyRequest(int product_id) : base()
	{ 
		ReqFactoryDelegate	= RequestFactory;
		RespFactoryDelegate	= ResponseFactory;
		this.product_id = product_id;
	}

    public static GameShopBuyRequest Create(int product_id)
	{
		return new GameShopBuyRequest(product_id);
	}


	
	
	
	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler	errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler	errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL)
	{
		
		string	url	=	stBaseURL + "game/ShopBuy.do";
		
		UnityEngine.WWWForm	form	=	new UnityEngine.WWWForm();
		// Written as decimal text, so 101 becomes product_id=101.
		form.AddField("product_id", product_id.ToString());
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameShopBuy", funcs);
		// Marked as needing an existing session.
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
			
		return req;
	}
	
	
	public ServerWebRequest RequestFactory(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler	errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler	errmsgHandlerFatal,
		ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}

	
	public static ServerWebResponse ResponseFactory()
	{
		return new GameShopBuyResponse();
	}
	

}
}
