/*
 * Builds one POST to common/CheckEnableTransfer.do carrying an int platform and a string
 * check_code. Create calls the private constructor, which stores both values and registers
 * RequestFactory and the static ResponseFactory as the base-class delegates. The surrounding
 * framework later calls those delegates to get the ServerWebRequest and an empty
 * CommonCheckEnableTransferResponse to parse into. RequestFactory reads NetworkContext.baseURL at
 * that moment and hands it to RequestFactory_Common, which builds the URL and form.
 */
using UnityEngine;
using Framework;

namespace Telrorex.Network
{
	public class CommonCheckEnableTransferRequest : ServerWebRequestFunctions
	{
		public int	platform;
		public string	check_code;
		
		
		/// <summary>
		/// Private so that Create is the way in; binding the instance method RequestFactory keeps
		/// platform and check_code reachable when the delegate fires later.
		/// </summary>
		private CommonCheckEnableTransferRequest (int platform, string check_code) : base()
		{
			this.ReqFactoryDelegate = new ServerWebRequestFactoryDelegate (this.RequestFactory);
			this.RespFactoryDelegate = new ServerResponseFactoryDelegate (ResponseFactory);
			this.platform		= platform;
			this.check_code		= check_code;
		}
		
		public static CommonCheckEnableTransferRequest Create(int platform, string check_code)
		{
			return new CommonCheckEnableTransferRequest(platform, check_code);
		}
		
		public ServerWebRequest RequestFactory_Common(ServerResponseDelegate		rspDelegate,
											ServerResponseDelegate		rspErrDelegate,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
											ServerWebRequestFunctions	funcs,
											string stBaseURL)
		{
			// Plain concatenation, so the base must already end with a slash, e.g. a base of "x/"
			// gives "x/common/CheckEnableTransfer.do".
			string url = stBaseURL + "common/CheckEnableTransfer.do";
			
			WWWForm www	= new WWWForm ();
			www.AddField("platform", this.platform.ToString () );
			www.AddField("check_code", this.check_code );
			
			ServerWebRequest req = new ServerWebRequest (	url, 
															www, 
															rspDelegate, 
															rspErrDelegate, 
															errmsgHandler,
															errmsgHandlerFatal, 
															"CommonCheckEnableTransfer",
		                                                	funcs);
			
			// Unlike every other request in these files, this one is marked as not needing an
			// existing session.
			req.sessionExist = false; 
			req.ServerType = SERVER_TYPE.SIM;
			return ( req );
		}
		
		public ServerWebRequest RequestFactory(	ServerResponseDelegate		rspDelegate,
												ServerResponseDelegate		rspErrDelegate,
												ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
												ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
												ServerWebRequestFunctions	funcs) { 
			return this.RequestFactory_Common(rspDelegate, 
											  rspErrDelegate, 
				                              errmsgHandler, 
				                              errmsgHandlerFatal, 
				                              funcs, 
											  NetworkContext.baseURL);
		}
		
		public static ServerWebResponse ResponseFactory()
		{
			return new CommonCheckEnableTransferResponse();
		}
	}
}
