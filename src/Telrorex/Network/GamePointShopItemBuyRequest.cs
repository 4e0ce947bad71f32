/*
 * Posts one shop_item_id to game/PointShopItemBuy and defines a response carrying current_point,
 * present_num, banner data, the bought item's data and an item list. The constructor wires
 * RequestFactory and ResponseFactory into the base delegates. RequestFactory hands
 * NetworkContext.baseURL to RequestFactory_Common, which builds the form. ParseResponse runs the
 * generated helper to fill the response fields.
 */
namespace Telrorex.Network
{
using System;
using System.Collections;
using System.Collections.Generic;
using Framework;




public class GamePointShopItemBuyRequest : ServerWebRequestFunctions
{

	public int 	shop_item_id;

	
	private GamePointShopItemBuyRequest(int shop_item_id) : base()
	{ 
		ReqFactoryDelegate	= RequestFactory;
		RespFactoryDelegate	= ResponseFactory;
		// The id is stored at creation and is read only when RequestFactory_Common builds the
		// form.
		this.shop_item_id = shop_item_id;
	}

    public static GamePointShopItemBuyRequest Create(int shop_item_id)
	{
		return new GamePointShopItemBuyRequest(shop_item_id);
	}


	
	
	
	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler	errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler	errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL)
	{
		
		string	url	=	stBaseURL + "game/PointShopItemBuy.do";
		
		UnityEngine.WWWForm	form	=	new UnityEngine.WWWForm();
		// Sent as decimal text, so an id of 15 becomes the field shop_item_id=15.
		form.AddField("shop_item_id", shop_item_id.ToString());
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GamePointShopItemBuy", funcs);
		// Marked as needing a session, as are all the game and dbg endpoints here.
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
		return new GamePointShopItemBuyResponse();
	}
	

}


public class GamePointShopItemBuyResponse : ServerWebResponse
{
	public BannerData	banner_data;
	public int 	current_point;
	public int 	present_num;
	public PointShopItemData	buy_item_data;
	public PointShopItemData[]	shop_item_list;

	public GamePointShopItemBuyResponse() : base()
	{
		// banner_data and buy_item_data are allocated up front, but shop_item_list stays null
		// until parsed. Before parsing, callers must null-check the list but not the two objects.
		banner_data	= new BannerData();
		current_point 	= 0;
		present_num 	= 0;
		buy_item_data	= new PointShopItemData();
		shop_item_list 	= null;

		__type	=	"GamePointShopItemBuy";
	}
	
	public override IEnumerator ParseResponse(Dictionary<String, Object> dictionary)
	{
		IEnumerator	en	=	ServerResponseParseHelperExtension.ParseClass_GamePointShopItemBuyResponse(dictionary, this);

		// This is the same step-wise wrapper as the other responses. MoveNext runs inside the try
		// so that a parse exception goes to SetException and stops the loop. Each step yields the
		// helper's enumerator.
		for(;;) {
			try {
				if ( !en.MoveNext() ) {
					break;
				}

			}
			catch (Exception e) 
			{
				SetException(e);
				break;
			}
			yield return en;
		}

		yield break;

	}
	
};



}
