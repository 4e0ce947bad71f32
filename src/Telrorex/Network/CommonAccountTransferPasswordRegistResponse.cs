/*
 * Receives the reply to password registration. The constructor defaults password to empty and sets
 * __type to match the request name. ParseResponse lets the generated helper fill the field, and
 * records any exception the helper throws.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Framework;

	public class CommonAccountTransferPasswordRegistResponse : ServerWebResponse
	{
		/** 登録したパスワード */
		public string password;

		// Constructor
		public CommonAccountTransferPasswordRegistResponse():base()
		{
			this.password = String.Empty;

			__type = "CommonAccountTransferPasswordRegist";
		}

		// API result parsing for DICTIONARY
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			// Each step yields the helper enumerator itself rather than its Current value. A throw
			// from MoveNext is stored with SetException and stops parsing.
			IEnumerator e = ServerResponseParseHelperExtension.ParseClass_CommonAccountTransferPasswordRegistResponse(dictionary, this);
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
