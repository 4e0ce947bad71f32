/*
 * Receives the reply to the age change. The constructor sets registered and limit to 0 and tags
 * __type with the request name. ParseResponse steps the generated helper and captures any
 * exception it throws.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Framework;

	public class IapUserAgeChangeExecResponse : ServerWebResponse
	{
		public int registered;

		public int limit;

		// Constructor
		public IapUserAgeChangeExecResponse():base()
		{
			this.registered = 0;
			this.limit = 0;

			__type = "IapUserAgeChangeExec";
		}

		// API result parsing for DICTIONARY
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			// A throw from the helper is caught around MoveNext and stored with SetException,
			// which ends the coroutine.
			IEnumerator e = ServerResponseParseHelperExtension.ParseClass_IapUserAgeChangeExecResponse(dictionary, this);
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
