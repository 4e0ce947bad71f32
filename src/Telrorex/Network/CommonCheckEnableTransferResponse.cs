/*
 * Holds the is_enable flag, which stays 0 until the parse helper that ParseResponse drives assigns
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Framework;

namespace Telrorex.Network
{
	public class CommonCheckEnableTransferResponse : ServerWebResponse
	{
		public int	is_enable;
		
		public CommonCheckEnableTransferResponse() : base()
		{
			this.is_enable = 0;
			this.__type = "CommonCheckEnableTransfer";
		} 
		
		public override IEnumerator ParseResponse (Dictionary<string, object> dictionary) 
		{
			IEnumerator IE = ServerResponseParseHelperExtension.ParseClass_CommonCheckEnableTransferResponse (dictionary, this);
			// MoveNext sits inside the try and the yield outside it, because C# forbids yield
			// return inside a try that has a catch. A thrown exception goes to SetException and
			// ends the loop.
			while (true) {
				try {
					if (!IE.MoveNext ())
						break;
				} catch (Exception e) {
					SetException (e);
					break;
				}
				yield return IE;
			}
		}
	}	
}
