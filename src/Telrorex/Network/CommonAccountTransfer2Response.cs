/*
 * Holds the reply to the second transfer call. The constructor gives each field an empty or zero
 * default and sets __type to the same name the request passes to ServerWebRequest. ParseResponse
 * steps a generated helper that copies values from the decoded dictionary.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Framework;

	public class CommonAccountTransfer2Response : ServerWebResponse
	{
		public string account_id;

		public string inquiry_id;

		/** トランスファーステータス(0:OK、1:合致しない) */
		public int status;

		public long party_id;

		// Constructor
		public CommonAccountTransfer2Response():base()
		{
			this.account_id = String.Empty;
			this.inquiry_id = String.Empty;
			this.status = 0;
			this.party_id = 0L;

			__type = "CommonAccountTransfer2";
		}

		// API result parsing for DICTIONARY
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator e = ServerResponseParseHelperExtension.ParseClass_CommonAccountTransfer2Response(dictionary, this);
			while(true)
			{
				// MoveNext gets its own try because C# forbids yield return inside a try that has
				// a catch. A thrown exception goes to SetException and ends the loop.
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
