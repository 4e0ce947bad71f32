// Stand-in for the store side of the "Trois" in-app purchase library (InAppPurchase, ProductInfoBase, results, exception):
// there is no store account, so every purchase is refused (unpaid). Only a test may set TestNextPurchaseSucceeds.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum PURCHASE_START_RESULT { REJECTED, ABORTED, DEFERRED, FAILURE }
public enum PURCHASE_COMPLETE_RESULT { FAILURE, INVALID_RECEIPT, RECEIPT_FOR_OTHER_ACCOUNT }

public class ProductInfoBase
{
	public string productID;
	public int addCp;
}

public class InAppPurchaseException : Exception
{
	public InAppPurchaseException(int code, string message) : base("[" + code + "] " + message) { }
}

public class InAppPurchase
{
	public struct ProductInfo
	{
		public string productID;
	}

	public struct TransactionInfo
	{
		public string productID;
		public string transactionID;
		public string receipt;
	}

	// Set only by a test: the next purchase is paid and yields a transaction; it resets itself after one use.
	public static bool TestNextPurchaseSucceeds;

	static readonly List<TransactionInfo> s_unfinished = new List<TransactionInfo>();
	static int s_serial;

	public static void Purchase(string productID, string payload, Action<TransactionInfo> onPurchased, Action<PURCHASE_START_RESULT> onFailed)
	{
		if (!TestNextPurchaseSucceeds)
		{
			Debug.Log("InAppPurchase: purchase of " + productID + " refused (no store account)");
			onFailed(PURCHASE_START_RESULT.REJECTED);
			return;
		}
		TestNextPurchaseSucceeds = false;
		var id = "TEST." + (++s_serial);
		var json = "{\"orderId\":\"" + id + "\",\"productId\":\"" + productID + "\",\"developerPayload\":\"" + payload + "\"}";
		var t = new TransactionInfo { productID = productID, transactionID = id, receipt = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(json)) };
		s_unfinished.Add(t);
		onPurchased(t);
	}

	public static TransactionInfo[] GetUnfinishedTransactions() { return s_unfinished.ToArray(); }

	public static void FinishTransaction(string transactionID)
	{
		s_unfinished.RemoveAll(t => t.transactionID == transactionID);
	}
}
