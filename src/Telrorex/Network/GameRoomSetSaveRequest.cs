/*
 * Sends a full room arrangement to game/RoomSetSave: a slot number, a name, five integer lists,
 * and wallpaper and carpet ids. Create passes all nine values to the private constructor, which
 * keeps them in public fields and wires RequestFactory and ResponseFactory into the base
 * delegates. When RequestFactory runs, it gives NetworkContext.baseURL to RequestFactory_Common.
 * That method writes each scalar as a single field and each list as repeated fields. The response
 * mirrors GameRoomSetLoadResponse field for field and is filled by its generated parse helper.
 */
namespace Telrorex.Network
{
using System;
using System.Collections;
using System.Collections.Generic;
using Framework;




public class GameRoomSetSaveRequest : ServerWebRequestFunctions
{

	public int 	save_slot;
	public String	room_name;
	/// <summary>
	/// The arrays are stored by reference, so changes a caller makes to them after Create but
	/// before the form is built are what gets sent.
	/// </summary>
	public int[] 	item_id_list;
	public int[] 	loc_x_list;
	public int[] 	loc_y_list;
	public int[] 	award_id_list;
	public int[] 	award_loc_x_list;
	public int 	wallpaper_id;
	public int 	carpet_id;

	
	private GameRoomSetSaveRequest(int save_slot, String room_name, int[] item_id_list, int[] loc_x_list, int[] loc_y_list, int[] award_id_list, int[] award_loc_x_list, int wallpaper_id, int carpet_id) : base()
	{ 
		ReqFactoryDelegate	= RequestFactory;
		RespFactoryDelegate	= ResponseFactory;
		this.save_slot = save_slot;
		this.room_name = room_name;
		this.item_id_list = item_id_list;
		this.loc_x_list = loc_x_list;
		this.loc_y_list = loc_y_list;
		this.award_id_list = award_id_list;
		this.award_loc_x_list = award_loc_x_list;
		this.wallpaper_id = wallpaper_id;
		this.carpet_id = carpet_id;
	}

    public static GameRoomSetSaveRequest Create(int save_slot, String room_name, int[] item_id_list, int[] loc_x_list, int[] loc_y_list, int[] award_id_list, int[] award_loc_x_list, int wallpaper_id, int carpet_id)
	{
		return new GameRoomSetSaveRequest(save_slot, room_name, item_id_list, loc_x_list, loc_y_list, award_id_list, award_loc_x_list, wallpaper_id, carpet_id);
	}


	
	
	
	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler	errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler	errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL)
	{
		
		string	url	=	stBaseURL + "game/RoomSetSave.do";
		
		UnityEngine.WWWForm	form	=	new UnityEngine.WWWForm();
		form.AddField("save_slot", save_slot.ToString());
		form.AddField("room_name", room_name);
		// Each list becomes one field per element, all under the same name, in array order. For
		// example, item_id_list {3, 7} adds item_id_list=3 and then item_id_list=7. A null or
		// empty list adds nothing, so the field is absent from the form rather than empty.
		if ( item_id_list != null && item_id_list.Length > 0 ) {
			foreach(var data in item_id_list) {
				form.AddField("item_id_list", data.ToString());

			}

		}
		// Each list is written on its own and the lengths are never compared, so loc_x_list and
		// loc_y_list go out with whatever counts they hold.
		if ( loc_x_list != null && loc_x_list.Length > 0 ) {
			foreach(var data in loc_x_list) {
				form.AddField("loc_x_list", data.ToString());

			}

		}
		if ( loc_y_list != null && loc_y_list.Length > 0 ) {
			foreach(var data in loc_y_list) {
				form.AddField("loc_y_list", data.ToString());

			}

		}
		// The award lists follow the same one-field-per-element rule. There is an award_loc_x_list
		// but no matching y list in this request.
		if ( award_id_list != null && award_id_list.Length > 0 ) {
			foreach(var data in award_id_list) {
				form.AddField("award_id_list", data.ToString());

			}

		}
		if ( award_loc_x_list != null && award_loc_x_list.Length > 0 ) {
			foreach(var data in award_loc_x_list) {
				form.AddField("award_loc_x_list", data.ToString());

			}

		}
		// The wallpaper and carpet ids are always added, even when they are zero.
		form.AddField("wallpaper_id", wallpaper_id.ToString());
		form.AddField("carpet_id", carpet_id.ToString());
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameRoomSetSave", funcs);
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
		return new GameRoomSetSaveResponse();
	}
	

}


public class GameRoomSetSaveResponse : ServerWebResponse
{
	public int 	active_save_slot;
	public RoomItemSetData[]	room_set_list;
	public RoomItemSetData[]	award_set_list;
	public RoomItemSetData	wallpaper_data;
	public RoomItemSetData	carpet_data;
	public RoomItemData[]	room_item_list;

	public GameRoomSetSaveResponse() : base()
	{
		// These are the same defaults as the load response: the single objects are allocated and
		// the arrays are null until parsed.
		active_save_slot 	= 0;
		room_set_list 	= null;
		award_set_list 	= null;
		wallpaper_data	= new RoomItemSetData();
		carpet_data	= new RoomItemSetData();
		room_item_list 	= null;

		__type	=	"GameRoomSetSave";
	}
	
	public override IEnumerator ParseResponse(Dictionary<String, Object> dictionary)
	{
		IEnumerator	en	=	ServerResponseParseHelperExtension.ParseClass_GameRoomSetSaveResponse(dictionary, this);

		// Only MoveNext is inside the try, which keeps the yield legal. A thrown exception is
		// recorded with SetException and stops the loop.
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
