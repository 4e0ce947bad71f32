/*
 * Builds the request for the common/ActOnSpecifiedCommercialTransactions endpoint and pairs it
 * with a response that receives a single string field. Create makes an instance, and its
 * constructor registers RequestFactory and ResponseFactory as the base delegates. RequestFactory
 * supplies NetworkContext.baseURL to RequestFactory_Common, which builds the URL and an empty form
 * and wraps them in a ServerWebRequest. ParseResponse drives a generated parse helper step by step
 * to fill the response.
 */
namespace Telrorex.Network
{
using System;
using System.Collections;
using System.Collections.Generic;
using Framework;




public class CommonActOnSpecifiedCommercialTransactionsRequest : ServerWebRequestFunctions
{

	


	/// <summary>
	/// Private, so Create is the only way to get an instance; setting both delegates here means
	/// each instance can build its request and its response with no further setup.
	/// </summary>
	private CommonActOnSpecifiedCommercialTransactionsRequest() : base()
	{ 
		ReqFactoryDelegate	= RequestFactory;
		RespFactoryDelegate	= ResponseFactory;
	}

    public static CommonActOnSpecifiedCommercialTransactionsRequest Create()
	{
		return new CommonActOnSpecifiedCommercialTransactionsRequest();
	}


	
	
	
	
	
	
	
	
	
	
	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler	errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler	errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL)
	{
		
		// The path is appended with no separator, so the base URL must already end with one.
		string	url	=	stBaseURL + "common/ActOnSpecifiedCommercialTransactions.do";
		
		UnityEngine.WWWForm	form	=	new UnityEngine.WWWForm();
		
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CommonActOnSpecifiedCommercialTransactions", funcs);
		// This is the only request among these with sessionExist false; every other one sets it to
		// true.
		req.sessionExist = false;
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
		return new CommonActOnSpecifiedCommercialTransactionsResponse();
	}
	

}


public class CommonActOnSpecifiedCommercialTransactionsResponse : ServerWebResponse
{
	public String	act_on_specified_commercial_transactions;

	public CommonActOnSpecifiedCommercialTransactionsResponse() : base()
	{
		// Starts as an empty string rather than null, so reading it before parsing gives ""
		// instead of null.
		act_on_specified_commercial_transactions 	= string.Empty;

		// The type tag matches the name passed to ServerWebRequest in RequestFactory_Common.
		__type	=	"CommonActOnSpecifiedCommercialTransactions";
	}
	
	public override IEnumerator ParseResponse(Dictionary<String, Object> dictionary)
	{
		IEnumerator	en	=	ServerResponseParseHelperExtension.ParseClass_CommonActOnSpecifiedCommercialTransactionsResponse(dictionary, this);

		// Each pass calls MoveNext once on the helper's enumerator. Only MoveNext sits inside the
		// try, because C# does not allow yield return in a try block that has a catch clause. An
		// exception from the helper is stored through SetException and ends the parse instead of
		// reaching the caller. Each step yields the inner enumerator object itself, not its
		// Current value.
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
