/*
 * Receives the transfer profile reply. The constructor defaults takeover_id to 0 and password to
 * empty, and tags __type with the request name. ParseResponse runs the generated helper and
 * converts any exception it throws into SetException.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Framework;

	public class CommonAccountTransferProfileResponse : ServerWebResponse
	{
		/** トランスファー引継ぎID */
		public long takeover_id;

		/** トランスファーパスワード(未登録の場合は空文字) */
		public string password;

		// Constructor
		public CommonAccountTransferProfileResponse():base()
		{
			// If the helper leaves a field unset, these defaults remain, so a takeover_id of 0 may
			// mean it was never filled.
			this.takeover_id = 0L;
			this.password = String.Empty;

			__type = "CommonAccountTransferProfile";
		}

		// API result parsing for DICTIONARY
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			IEnumerator e = ServerResponseParseHelperExtension.ParseClass_CommonAccountTransferProfileResponse(dictionary, this);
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
