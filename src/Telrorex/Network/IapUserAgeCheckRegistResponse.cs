/*
 * Receives the registration check reply. The constructor defaults registered to 0 and message to
 * empty, and sets __type to the request name. ParseResponse runs the generated helper for this
 * class and records any exception.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Framework;

	public class IapUserAgeCheckRegistResponse : ServerWebResponse
	{
		/** 登録状態(0：未登録、1：登録済) */
		public int registered;

		/** エラーメッセージ */
		public string message;

		// Constructor
		public IapUserAgeCheckRegistResponse():base()
		{
			this.registered = 0;
			this.message = String.Empty;

			__type = "IapUserAgeCheckRegist";
		}

		// API result parsing for DICTIONARY
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			// Because yield return cannot sit in a try with a catch, only MoveNext is guarded. An
			// error ends parsing through SetException.
			IEnumerator e = ServerResponseParseHelperExtension.ParseClass_IapUserAgeCheckRegistResponse(dictionary, this);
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
