/*
 * Requests the closing data for one account: a POST to common/UserCloseData.do carrying the
 * account string, answered with identifiers, a display name and two purchase totals. Create stores
 * the account, and the private constructor hooks RequestFactory and ResponseFactory into the base
 * class delegates. The form is assembled only when RequestFactory is invoked, so changing the
 * public account field before then changes what is sent. ParseResponse copies the reply dictionary
 * into a CommonUserCloseDataResponse through its helper.
 */
#define CODE_REBIRTH

using UnityEngine;
using System.Collections;
using Framework;

namespace Telrorex.Network
{
    /*
     　NW:クローズデータを取得してください
     */
    public class CommonUserCloseDataRequest : ServerWebRequestFunctions
    {

        /////////////////////入力ｉｆ//////////////////////////////
        public string account;
        /////////////////////////////////////////////////////////

        private CommonUserCloseDataRequest ( string account)
        {
            ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
            RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);

            this.account = account;

        }

        public static CommonUserCloseDataRequest Create (string account)
        {
            return new CommonUserCloseDataRequest(account);
        }

        public ServerWebRequest RequestFactory_Common ( ServerResponseDelegate rspDelegate
		                                                , ServerResponseDelegate rspErrDelegate
		                                                , ServerWebAccessManager.ErrorMessageHandler errmsgHandler
		                                                , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal
		                                                , ServerWebRequestFunctions funcs, string stBaseURL)
        {
            string url = stBaseURL + @"common/UserCloseData.do";
            WWWForm cParams = new WWWForm();
            // The account goes out under the form key "account", with whatever string Create
            // received.
            cParams.AddField("account", this.account);
            ServerWebRequest cRequest = new ServerWebRequest(url, cParams, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CommonUserCloseData", funcs);
			// Unlike the two common requests before it, this one sets sessionExist true.
			cRequest.sessionExist = true;
			cRequest.ServerType = SERVER_TYPE.SIM;
            return cRequest;
        }

        public ServerWebRequest RequestFactory ( ServerResponseDelegate rspDelegate
		                                         , ServerResponseDelegate rspErrDelegate
		                                         , ServerWebAccessManager.ErrorMessageHandler errmsgHandler
		                                         , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal
		                                         , ServerWebRequestFunctions funcs)
        {
            return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
        }

        public static ServerWebResponse ResponseFactory ()
        {
            return new CommonUserCloseDataResponse();
        }
    }

    /*
     　NW:クローズデータを取得してください
     */
    public class CommonUserCloseDataResponse : ServerWebResponse
    {
		
        //{"fail_code":0,"error_message":"","account_id":"0123456789abcdef0123456789abcdef","inquiry_id":"sample_user","name":"サンプルユーザー","cp_buy":19900,"coin_buy":9900}
        ////////////////////////////////////////////////////////////
        public string account_id;
        public string inquiry_id;
        public string name;
        public int cp_buy;
        public int coin_buy;
        ////////////////////////////////////////////////////////////

        public CommonUserCloseDataResponse ()
        {

            /////////////////////////////////////////////////////////
            account_id = string.Empty;
            inquiry_id = string.Empty;
            name = string.Empty;
            // The counts start at 0 and the strings start empty rather than null. Reading them
            // before parsing therefore gives 0 and "" instead of failing.
            cp_buy = 0;
            coin_buy = 0;
            /////////////////////////////////////////////////////////

            __type = "CommonUserCloseData";
        }

        override public IEnumerator ParseResponse (System.Collections.Generic.Dictionary<string, object> dictionary)
        {
			// Each response class pairs with its own ParseClass_ helper, and this one must stay
			// matched to CommonUserCloseDataResponse.
			IEnumerator e =ServerResponseParseHelperExtension.ParseClass_CommonUserCloseDataResponse(dictionary, this);
		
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
					// The error is kept on the response through SetException instead of escaping,
					// so whoever drives this coroutine sees it end without an exception.
					SetException(ex);
					break;
				}
				
				yield return e;
			}
		
        }/*終端！！*/
    }
}
