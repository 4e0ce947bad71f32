/*
 * Receives the purchase confirmation reply. The constructor empties item_id and uniq_id and tags
 * __type with the request name. ParseResponse lets the generated helper fill both strings.
 */
namespace Telrorex.Network
{
	using UnityEngine;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Framework;

	public class PaymentConfirmPurchaseUnderAgeResponse : ServerWebResponse
	{
		public string item_id;

		public string uniq_id;

		// Constructor
		public PaymentConfirmPurchaseUnderAgeResponse():base()
		{
			this.item_id = String.Empty;
			this.uniq_id = String.Empty;

			__type = "PaymentConfirmPurchaseUnderAge";
		}

		// API result parsing for DICTIONARY
		public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
		{
			// Any exception from the helper is caught around MoveNext, passed to SetException, and
			// ends the loop.
			IEnumerator e = ServerResponseParseHelperExtension.ParseClass_PaymentConfirmPurchaseUnderAgeResponse(dictionary, this);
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
