/*
 * Sends a save_slot number to game/RoomSetLoad and defines a response with the active slot, two
 * item-set arrays, wallpaper and carpet data, and a room item array. Create passes the slot to the
 * private constructor, which stores it and wires both factories. RequestFactory gives
 * NetworkContext.baseURL to RequestFactory_Common, which writes the slot into the form. The
 * response has the same fields as GameRoomSetSaveResponse and is filled by its own generated parse
 * helper.
 */
namespace Telrorex.Network
{
using System;
using System.Collections;
using System.Collections.Generic;
using Framework;




public class GameRoomSetLoadRequest : ServerWebRequestFunctions
{

	public int 	save_slot;

	
	private GameRoomSetLoadRequest(int save_slot) : base()
	{ 
		ReqFactoryDelegate	= RequestFactory;
		RespFactoryDelegate	= ResponseFactory;
		// Stored at creation and read later by RequestFactory_Common, so the value sent is the
		// field's value when the request is built.
		this.save_slot = save_slot;
	}

    public static GameRoomSetLoadRequest Create(int save_slot)
	{
		return new GameRoomSetLoadRequest(save_slot);
	}


	
	
	
	
	
	
	
	
	
	
	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler	errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler	errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL)
	{
		
		string	url	=	stBaseURL + "game/RoomSetLoad.do";
		
		UnityEngine.WWWForm	form	=	new UnityEngine.WWWForm();
		// Sent as decimal text, so slot 2 becomes save_slot=2. No range check is made here.
		form.AddField("save_slot", save_slot.ToString());
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameRoomSetLoad", funcs);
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
		return new GameRoomSetLoadResponse();
	}
	

}


public class GameRoomSetLoadResponse : ServerWebResponse
{
	public int 	active_save_slot;
	public RoomItemSetData[]	room_set_list;
	public RoomItemSetData[]	award_set_list;
	public RoomItemSetData	wallpaper_data;
	public RoomItemSetData	carpet_data;
	public RoomItemData[]	room_item_list;

	public GameRoomSetLoadResponse() : base()
	{
		// The two single objects are allocated, while the three arrays start null and stay null
		// unless the parse sets them.
		active_save_slot 	= 0;
		room_set_list 	= null;
		award_set_list 	= null;
		wallpaper_data	= new RoomItemSetData();
		carpet_data	= new RoomItemSetData();
		room_item_list 	= null;

		__type	=	"GameRoomSetLoad";
	}
	
	public override IEnumerator ParseResponse(Dictionary<String, Object> dictionary)
	{
		IEnumerator	en	=	ServerResponseParseHelperExtension.ParseClass_GameRoomSetLoadResponse(dictionary, this);

		// Guarding only MoveNext keeps the yield outside the try, as C# requires. An exception is
		// handed to SetException and ends the parse.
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
