/*
 * Requests game/PointShopItemList with an empty form and defines a response holding current_point,
 * a help URL string, banner data and an item array. Create builds an instance whose constructor
 * registers both factories. RequestFactory supplies the shared base URL to RequestFactory_Common.
 * ParseResponse advances the generated parse helper and records any exception it throws.
 */
namespace Telrorex.Network
{
using System;
using System.Collections;
using System.Collections.Generic;
using Framework;




public class GamePointShopItemListRequest : ServerWebRequestFunctions
{

	


	private GamePointShopItemListRequest() : base()
	{ 
		ReqFactoryDelegate	= RequestFactory;
		RespFactoryDelegate	= ResponseFactory;
	}

    public static GamePointShopItemListRequest Create()
	{
		return new GamePointShopItemListRequest();
	}


	
	
	
	
	
	
	
	
	
	
	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler	errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler	errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL)
	{
		
		string	url	=	stBaseURL + "game/PointShopItemList.do";
		
		// The call takes no parameters, so the form is sent with no fields.
		UnityEngine.WWWForm	form	=	new UnityEngine.WWWForm();
		
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GamePointShopItemList", funcs);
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
		return new GamePointShopItemListResponse();
	}
	

}


public class GamePointShopItemListResponse : ServerWebResponse
{
	public int 	current_point;
	public String	point_shop_help_url;
	public BannerData	banner_data;
	public PointShopItemData[]	shop_item_list;

	public GamePointShopItemListResponse() : base()
	{
		// The string starts empty and banner_data is allocated, but shop_item_list starts null, so
		// any code that reads the list before parsing must handle null.
		current_point 	= 0;
		point_shop_help_url 	= string.Empty;
		banner_data	= new BannerData();
		shop_item_list 	= null;

		__type	=	"GamePointShopItemList";
	}
	
	public override IEnumerator ParseResponse(Dictionary<String, Object> dictionary)
	{
		IEnumerator	en	=	ServerResponseParseHelperExtension.ParseClass_GamePointShopItemListResponse(dictionary, this);

		// yield return cannot sit in a try that has a catch, so only MoveNext is guarded. A thrown
		// exception reaches SetException, and the enumeration ends without rethrowing.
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
