/*
 * Receives the reply to the first transfer call. Its fields match CommonAccountTransfer2Response
 * except that there is no party_id. The constructor sets empty or zero defaults and a __type that
 * matches the request name. ParseResponse steps the generated helper and records failures.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Framework;

	public class CommonAccountTransferResponse : ServerWebResponse
	{
		public string account_id;

		public string inquiry_id;

		/** トランスファーステータス(0:OK、1:合致しない) */
		public int status;

		// Constructor
		public CommonAccountTransferResponse():base()
		{
			this.account_id = String.Empty;
			this.inquiry_id = String.Empty;
			this.status = 0;

			__type = "CommonAccountTransfer";
		}

		// API result parsing for DICTIONARY
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			// A throw inside the helper is caught around MoveNext, passed to SetException, and
			// ends the coroutine early.
			IEnumerator e = ServerResponseParseHelperExtension.ParseClass_CommonAccountTransferResponse(dictionary, this);
			while(true)
			{
				try
				{
					if(!e.MoveNext())
					{
						break;
					}
				}
				catch(Exception ex)
				{
					SetException(ex);
					break;
				}
				yield return e;
			}
		}
	}
}
