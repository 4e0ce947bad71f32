/*
 * Posts to game/UserRoomPostSNS with an empty form and defines a response with two integers,
 * is_reword_get and present_num. The constructor registers both factories, RequestFactory passes
 * NetworkContext.baseURL to RequestFactory_Common, and ParseResponse runs the generated helper. No
 * per-call data is held, so every instance builds the same request.
 */
namespace Telrorex.Network
{
using System;
using System.Collections;
using System.Collections.Generic;
using Framework;




public class GameUserRoomPostSNSRequest : ServerWebRequestFunctions
{

	


	private GameUserRoomPostSNSRequest() : base()
	{ 
		ReqFactoryDelegate	= RequestFactory;
		RespFactoryDelegate	= ResponseFactory;
	}

    public static GameUserRoomPostSNSRequest Create()
	{
		return new GameUserRoomPostSNSRequest();
	}


	
	
	
	
	
	
	
	
	
	
	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler	errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler	errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL)
	{
		
		string	url	=	stBaseURL + "game/UserRoomPostSNS.do";
		
		UnityEngine.WWWForm	form	=	new UnityEngine.WWWForm();
		
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameUserRoomPostSNS", funcs);
		// Marked as needing a session, unlike the common endpoint.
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
		return new GameUserRoomPostSNSResponse();
	}
	

}


public class GameUserRoomPostSNSResponse : ServerWebResponse
{
	public int 	is_reword_get;
	public int 	present_num;

	public GameUserRoomPostSNSResponse() : base()
	{
		// Both integers start at 0, which is what a caller sees if parsing stops before setting
		// them.
		is_reword_get 	= 0;
		present_num 	= 0;

		__type	=	"GameUserRoomPostSNS";
	}
	
	public override IEnumerator ParseResponse(Dictionary<String, Object> dictionary)
	{
		IEnumerator	en	=	ServerResponseParseHelperExtension.ParseClass_GameUserRoomPostSNSResponse(dictionary, this);

		// Only MoveNext sits in the try. Exceptions go to SetException and end the enumeration,
		// while each successful step yields the helper's enumerator to the caller.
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
