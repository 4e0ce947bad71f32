/*
 * Builds a request to the dbg/DbgCpShopExec endpoint that carries a product id, a platform and a
 * store, and pairs it with a response holding three integer counters. Create captures the three
 * values, and the constructor registers the factories as delegates. Later, RequestFactory passes
 * NetworkContext.baseURL to RequestFactory_Common, which writes the captured values into form
 * fields. ParseResponse then drives the generated parse helper to fill the response.
 */
namespace Telrorex.Network
{
using System;
using System.Collections;
using System.Collections.Generic;
using Framework;




public class DbgDbgCpShopExecRequest : ServerWebRequestFunctions
{

	/// <summary>
	/// These are public fields read only when the form is built, so changing them after Create but
	/// before the request is built changes what is sent.
	/// </summary>
	public String	product_id;
	public int 	platform;
	public int 	store;

	
	private DbgDbgCpShopExecRequest(String product_id, int platform, int store) : base()
	{ 
		ReqFactoryDelegate	= RequestFactory;
		RespFactoryDelegate	= ResponseFactory;
		this.product_id = product_id;
		this.platform = platform;
		this.store = store;
	}

    public static DbgDbgCpShopExecRequest Create(String product_id, int platform, int store)
	{
		return new DbgDbgCpShopExecRequest(product_id, platform, store);
	}


	
	
	
	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler	errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler	errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL)
	{
		
		string	url	=	stBaseURL + "dbg/DbgCpShopExec.do";
		
		UnityEngine.WWWForm	form	=	new UnityEngine.WWWForm();
		// product_id is sent as given. The two integers are sent as decimal text, so a platform of
		// 2 becomes "2".
		form.AddField("product_id", product_id);
		form.AddField("platform", platform.ToString());
		form.AddField("store", store.ToString());
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgCpShopExec", funcs);
		// Unlike the common request, this call is marked as needing an existing session.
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
		return new DbgDbgCpShopExecResponse();
	}
	

}


public class DbgDbgCpShopExecResponse : ServerWebResponse
{
	public int 	cp;
	public int 	cp_buy;
	public int 	cp_free;

	public DbgDbgCpShopExecResponse() : base()
	{
		// All three counters start at zero, so any counter the parse does not set reads as 0.
		cp 	= 0;
		cp_buy 	= 0;
		cp_free 	= 0;

		__type	=	"DbgDbgCpShopExec";
	}
	
	public override IEnumerator ParseResponse(Dictionary<String, Object> dictionary)
	{
		IEnumerator	en	=	ServerResponseParseHelperExtension.ParseClass_DbgDbgCpShopExecResponse(dictionary, this);

		// Exceptions from the helper's MoveNext are caught and passed to SetException, which ends
		// the loop. The yield sits outside the try because C# forbids yield return inside a try
		// that has a catch.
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
