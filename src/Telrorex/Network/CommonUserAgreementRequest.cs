/*
 * Fetches the terms-of-use text with a parameterless POST to common/UserAgreement.do and parses
 * the reply into a CommonUserAgreementResponse. Create returns a request whose private constructor
 * registers RequestFactory and ResponseFactory as the base class delegates. RequestFactory
 * supplies NetworkContext.baseURL to RequestFactory_Common, which builds the ServerWebRequest.
 * ResponseFactory supplies the empty response that ParseResponse later fills. The response can
 * carry the text in three shapes: a single string, a string array and an array of UserAgreement
 * entries.
 */
#define CODE_REBIRTH

using UnityEngine;
using System.Collections;
using Framework;

namespace Telrorex.Network
{
    /*
     　NW:利用規約を取得してください
     */
    public class CommonUserAgreementRequest : ServerWebRequestFunctions
    {

        /////////////////////入力ｉｆ//////////////////////////////
        /////////////////////////////////////////////////////////

        private CommonUserAgreementRequest ()
        {
            ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
            RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);

        }

        public static CommonUserAgreementRequest Create ()
        {
            return new CommonUserAgreementRequest();
        }

        public ServerWebRequest RequestFactory_Common ( ServerResponseDelegate rspDelegate
		                                                , ServerResponseDelegate rspErrDelegate
		                                                , ServerWebAccessManager.ErrorMessageHandler errmsgHandler
		                                                , ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal
		                                                , ServerWebRequestFunctions funcs, string stBaseURL)
        {
            string url = stBaseURL + @"common/UserAgreement.do";
            // No fields are added, so the POST carries an empty form.
            WWWForm cParams = new WWWForm();
            ServerWebRequest cRequest = new ServerWebRequest(url, cParams, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CommonUserAgreement", funcs);
			// Built with sessionExist false and the SIM server type, the same flags
			// CommonGetUrlRequest uses.
			cRequest.sessionExist = false;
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
            return new CommonUserAgreementResponse();
        }
    }

    /*
     　NW:利用規約を取得してください
     */
    public class CommonUserAgreementResponse : ServerWebResponse
    {
		
        //{"fail_code":0,"error_message":"","user_agreement":"規約本文１","user_agreements":["規約本文１","規約本文２"],"user_agreement_list":[{"new":1,"last_ymd":"2020/01/01","body":"利用規約１"},{"new":0,"last_ymd":"2020/01/01","body":"利用規約２"}]}
        ////////////////////////////////////////////////////////////
        public string user_agreement;
        public string[] user_agreements;
        public UserAgreement[] user_agreement_list;
        ////////////////////////////////////////////////////////////

        public CommonUserAgreementResponse ()
        {

            /////////////////////////////////////////////////////////
            user_agreement = string.Empty;
            // Both arrays start null, unlike user_agreement, which starts empty. Code that reads
            // them before or without a successful parse therefore sees null.
            user_agreements = null;
            user_agreement_list = null;
            /////////////////////////////////////////////////////////

            __type = "CommonUserAgreement";
        }

        override public IEnumerator ParseResponse (System.Collections.Generic.Dictionary<string, object> dictionary)
        {
			// ParseClass_CommonUserAgreementResponse fills this object step by step. Each
			// successful MoveNext produces one yield here, and the loop ends when the helper
			// finishes or throws.
			IEnumerator e =ServerResponseParseHelperExtension.ParseClass_CommonUserAgreementResponse(dictionary, this);
		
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
					// Storing the exception and breaking stops parsing at the failing step, and
					// fields set by earlier steps keep their values.
					SetException(ex);
					break;
				}
				
				yield return e;
			}
		
        }/*終端！！*/
    }
}
