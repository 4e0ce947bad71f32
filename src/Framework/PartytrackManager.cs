/*
 * Ad-measurement events and payments are only written to the Unity log, one line per call.
 */
using UnityEngine;

namespace Framework
{
	// 広告計測(Partytrack)への送信. SDK の無い環境では送信内容をログに残す.
	public static class PartytrackManager
	{
		public static void sendEvent(int in_eventId)
		{
			Debug.Log("Partytrack event: " + in_eventId);
		}

		public static void sendPayment(string in_itemName, int in_itemNum, string in_currency, double in_price)
		{
			// The price is printed before the currency, e.g. "gem x2 120 JPY".
			Debug.Log(string.Format("Partytrack payment: {0} x{1} {2} {3}", in_itemName, in_itemNum, in_price, in_currency));
		}
	}
}
