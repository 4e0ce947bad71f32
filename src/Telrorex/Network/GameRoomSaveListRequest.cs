/*
 * Requests game/RoomSaveList with no form fields and defines a response holding max_slot_num and
 * an array of slot data. The private constructor, reached only through Create, registers the
 * request and response factories. RequestFactory passes NetworkContext.baseURL to
 * RequestFactory_Common. ParseResponse drives the generated helper step by step.
 */
namespace Telrorex.Network
{
using System;
using System.Collections;
using System.Collections.Generic;
using Framework;




public class GameRoomSaveListRequest : ServerWebRequestFunctions
{

	private GameRoomSaveListRequest() : base()
	{ 
		ReqFactoryDelegate	= RequestFactory;
		RespFactoryDelegate	= ResponseFactory;
	}

    public static GameRoomSaveListRequest Create()
	{
		return new GameRoomSaveListRequest();
	}


	
	
	
	
	
	
	
	
	
	
	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler	errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler	errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL)
	{
		
		// This is plain concatenation, so a base URL without a trailing separator would run
		// straight into "game".
		string	url	=	stBaseURL + "game/RoomSaveList.do";
		
		UnityEngine.WWWForm	form	=	new UnityEngine.WWWForm();
		
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameRoomSaveList", funcs);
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
		return new GameRoomSaveListResponse();
	}
	

}


public class GameRoomSaveListResponse : ServerWebResponse
{
	public int 	max_slot_num;
	public RoomSaveSlotData[]	save_slot_list;

	public GameRoomSaveListResponse() : base()
	{
		// max_slot_num is 0 and save_slot_list is null until the helper fills them, so a caller
		// reading before parsing sees no slots.
		max_slot_num 	= 0;
		save_slot_list 	= null;

		__type	=	"GameRoomSaveList";
	}
	
	public override IEnumerator ParseResponse(Dictionary<String, Object> dictionary)
	{
		IEnumerator	en	=	ServerResponseParseHelperExtension.ParseClass_GameRoomSaveListResponse(dictionary, this);

		// Exceptions from the helper surface only through SetException. The loop breaks on the
		// first one, and any fields already set stay in place.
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
