/*
 * Builds the form POST that asks the server for a list of URLs and turns the reply into a
 * CommonGetUrlResponse. Create makes the request object, and its private constructor registers
 * RequestFactory and ResponseFactory as delegates on the base class. Whatever invokes those
 * delegates first gets a ServerWebRequest aimed at NetworkContext.baseURL plus common/GetUrl.do.
 * It then gets an empty response, whose ParseResponse fills url_list from the decoded reply
 * dictionary. The platform and check_code given at creation are read only when the request is
 * built.
 */
#define CODE_REBIRTH

using UnityEngine;
using System.Collections;
using Framework;

namespace Telrorex.Network
{
    /*
     　NW:常用URLを取得してください
     */
    public class CommonGetUrlRequest : ServerWebRequestFunctions
    {
	
        /////////////////////入力ｉｆ//////////////////////////////
        public int platform;
        public string check_code;
        /////////////////////////////////////////////////////////
        // プラットフォーム(1:iOS, 2:Android)
        public enum ePlatform { IOS = 1, ANDROID = 2 }

        private CommonGetUrlRequest(int platform, string check_code)
        {
            // The delegates are wired before the fields are set. This is harmless because they
            // read the fields only when invoked later.
            ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
            RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);

            this.platform = platform;
            this.check_code = check_code;
        }

        public static CommonGetUrlRequest Create(int platform, string check_code)
        {
            return new CommonGetUrlRequest(platform, check_code);
        }

        public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
        {
            string url = stBaseURL + @"common/GetUrl.do";
            WWWForm cParams = new WWWForm();
            cParams.AddField("platform", this.platform.ToString());
            cParams.AddField("check_code", this.check_code);
            ServerWebRequest cRequest = new ServerWebRequest(url, cParams, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CommonGetUrl", funcs);
			// This request is built with sessionExist false, as are the login and terms requests,
			// while the mission, poster and registration requests set it true.
			cRequest.sessionExist = false;
			cRequest.ServerType = SERVER_TYPE.SIM;
            return cRequest;
        }

        public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
        {
            // Unlike GameLoginRequest, the base URL is used as is, with no switch from http to
            // https.
            return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
        }

        public static ServerWebResponse ResponseFactory()
        {
            return new CommonGetUrlResponse();
        }
    }

    /*
     　NW:常用URLを取得してください
     */
    public class CommonGetUrlResponse : ServerWebResponse
    {
	
        //{"fail_code":0,"error_message":"","url_list":["url":"http://203.0.113.10:18080","url_name":"cordova"]}
        ////////////////////////////////////////////////////////////
        public URLs url_list;
        ////////////////////////////////////////////////////////////

        public CommonGetUrlResponse ()
        {
		
            /////////////////////////////////////////////////////////
            url_list = new URLs();
            /////////////////////////////////////////////////////////

            __type = "CommonGetUrl";
        }

        override public IEnumerator ParseResponse (System.Collections.Generic.Dictionary<string, object> dictionary)
        {
			IEnumerator e =ServerResponseParseHelperExtension.ParseClass_CommonGetUrlResponse(dictionary, this);
		
			// The step is taken inside try and the yield sits outside it, because C# does not
			// allow yield return in a try block that has a catch clause.
			while(true)
			{
				// If there's an exception, abort and go no further
			    try
				{
					if (!e.MoveNext())
					{
						break;
					}
				}
				catch( System.Exception ex)
				{
					// On an exception, the error is stored through SetException and parsing ends,
					// so the exception never propagates out of this enumerator.
					SetException(ex);
					break;
				}
				
				yield return e;
			}
		
        }/*終端！！*/
    }
}
