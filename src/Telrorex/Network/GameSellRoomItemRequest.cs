/*
 * Posts an item_id and a sell_num to game/SellRoomItem and defines a response that declares no
 * data fields of its own, so only what the base ServerWebResponse holds comes back. Create passes
 * both integers to the private constructor, which stores them and wires both factories.
 * RequestFactory gives NetworkContext.baseURL to RequestFactory_Common to build the form.
 * ParseResponse runs the generated helper.
 */
namespace Telrorex.Network
{
using System;
using System.Collections;
using System.Collections.Generic;
using Framework;




public class GameSellRoomItemRequest : ServerWebRequestFunctions
{

	public int 	item_id;
	public int 	sell_num;

	
	private GameSellRoomItemRequest(int item_id, int sell_num) : base()
	{ 
		ReqFactoryDelegate	= RequestFactory;
		RespFactoryDelegate	= ResponseFactory;
		// Both values are kept until RequestFactory_Common writes them into the form.
		this.item_id = item_id;
		this.sell_num = sell_num;
	}

    public static GameSellRoomItemRequest Create(int item_id, int sell_num)
	{
		return new GameSellRoomItemRequest(item_id, sell_num);
	}


	
	
	
	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler	errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler	errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL)
	{
		
		string	url	=	stBaseURL + "game/SellRoomItem.do";
		
		UnityEngine.WWWForm	form	=	new UnityEngine.WWWForm();
		form.AddField("item_id", item_id.ToString());
		// Sent as decimal text, so a sell_num of 3 becomes sell_num=3. Zero or negative counts are
		// not rejected here.
		form.AddField("sell_num", sell_num.ToString());
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameSellRoomItem", funcs);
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
		return new GameSellRoomItemResponse();
	}
	

}


public class GameSellRoomItemResponse : ServerWebResponse
{

	/// <summary>
	/// Only the type tag is set, since the response declares no data fields.
	/// </summary>
	public GameSellRoomItemResponse() : base()
	{

		__type	=	"GameSellRoomItem";
	}
	
	public override IEnumerator ParseResponse(Dictionary<String, Object> dictionary)
	{
		IEnumerator	en	=	ServerResponseParseHelperExtension.ParseClass_GameSellRoomItemResponse(dictionary, this);

		// The wrapper catches failures from the helper's MoveNext, stores them through
		// SetException and stops. The yield is outside the try because C# does not allow yield
		// inside a try that has a catch.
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
