// Stand-in for the "Trois" purchase library's game-side part (InAppPurchaseControl(+Trois), InAppPurchaseInitSequence(+Trois),
// ConnectBase): it derives from TALVORA.Common.Singleton and calls the game's server stack, so it must be built with src/.
// The store itself is the stand-in InAppPurchase in stubs/Purchase (answers unpaid).
using System;
using Framework;
using UnityEngine;

public abstract class InAppPurchaseControl : TALVORA.Common.Singleton<InAppPurchaseControl>
{
	/// <summary>
	/// The declared order matters: IsWaitingForPurchase compares numerically and is true only for
	/// PURCHASING and COMPLETING.
	/// </summary>
	public enum STATE { NONE, INITIALIZING, START_PROCESS_END, PURCHASING, COMPLETING }

	public STATE state { get; protected set; }

	public abstract void StartInitialize();
	public abstract bool SelectProduct(string productID);
	public bool IsWaitingForPurchase() { return state >= STATE.PURCHASING; }
}

/// <summary>
/// Runs a purchase in three steps: the server starts it, the store takes payment, and the server
/// completes it. A subclass supplies the three abstract server calls, and each shown failure or
/// completion path puts state back to START_PROCESS_END.
/// </summary>
public abstract class InAppPurchaseControlTrois : InAppPurchaseControl
{
	public event Action<string> SetupFailedCallback;
	public event Action<InAppPurchase.TransactionInfo?, PURCHASE_START_RESULT> PurchaseAbortedCallback;
	public InAppPurchase.TransactionInfo? CurrentTransactionInfo { get; private set; }

	/// <summary>
	/// Starts empty, so GetProductInfo matches nothing until the product list callback replaces the
	/// array.
	/// </summary>
	ProductInfoBase[] m_products = new ProductInfoBase[0];

	public abstract bool FetchProductList(Action<ProductInfoBase[]> successCallback, Action failureCallback);
	public abstract bool StartPurchase(string productID, Func<string, string, bool> successCallback, Action<PURCHASE_START_RESULT> failureCallback);
	public abstract bool CompletePurchase(string transactionID, string receiptEncoded, bool isLeftoverTransaction, Action successCallback, Action<PURCHASE_COMPLETE_RESULT> failureCallback);

	// 商品一覧の受付を始め、前回終わらなかった購入があればサーバへ送り直す
	public override void StartInitialize()
	{
		state = STATE.INITIALIZING;
		// SetupFailed runs either from the failure callback or here, when FetchProductList returns
		// false because the request was not sent.
		if (!FetchProductList(list => m_products = list, () => SetupFailed("product list")))
		{
			SetupFailed("product list");
		}
		// State becomes START_PROCESS_END without waiting for the product list, so SelectProduct
		// is accepted even if the list has not arrived yet or has failed.
		state = STATE.START_PROCESS_END;
		var leftovers = InAppPurchase.GetUnfinishedTransactions();
		if (leftovers.Length > 0)
		{
			// Only the first unfinished transaction is resubmitted, with the leftover flag set to
			// true.
			Complete(leftovers[0], true);
		}
	}

	public override bool SelectProduct(string productID)
	{
		// Refuses any call unless idle after initialization, e.g. while state is NONE, PURCHASING
		// or COMPLETING.
		if (state != STATE.START_PROCESS_END) return false;
		state = STATE.PURCHASING;
		// Cleared so that an abort reported during the start step carries null transaction info.
		CurrentTransactionInfo = null;
		if (!StartPurchase(productID, OnPurchaseStarted, OnPurchaseStartFailed))
		{
			// The request was refused at once, so state goes back to idle and a later
			// SelectProduct can try again.
			state = STATE.START_PROCESS_END;
			return false;
		}
		return true;
	}

	/// <summary>
	/// Copies only productID from a matching entry. When nothing matches, pinfo is left unchanged.
	/// </summary>
	public void GetProductInfo(ref InAppPurchase.ProductInfo pinfo, string productID)
	{
		foreach (var p in m_products)
		{
			if (p.productID == productID) pinfo.productID = p.productID;
		}
	}

	// サーバが購入を受け付けた: ストアで決済する
	bool OnPurchaseStarted(string productID, string payload)
	{
		// A store success goes to Complete as a new purchase, not a leftover. A store failure
		// reuses the server start failure path.
		InAppPurchase.Purchase(productID, payload, t => Complete(t, false), OnPurchaseStartFailed);
		return true;
	}

	// FAILURE はサーバのエラー処理が通知済み
	void OnPurchaseStartFailed(PURCHASE_START_RESULT result)
	{
		state = STATE.START_PROCESS_END;
		// Every result except FAILURE is passed to PurchaseAbortedCallback together with the
		// current transaction info.
		if (result != PURCHASE_START_RESULT.FAILURE && PurchaseAbortedCallback != null)
		{
			PurchaseAbortedCallback(CurrentTransactionInfo, result);
		}
	}

	// 決済済みのレシートをサーバで検証し、付与されたらストアの取引を閉じる
	void Complete(InAppPurchase.TransactionInfo t, bool leftover)
	{
		// Exposed through CurrentTransactionInfo while completion is pending.
		CurrentTransactionInfo = t;
		state = STATE.COMPLETING;
		// The store transaction is finished only in the success callback. On failure
		// FinishTransaction is not called and only a warning is logged.
		bool sent = CompletePurchase(t.transactionID, t.receipt, leftover,
			() => { InAppPurchase.FinishTransaction(t.transactionID); state = STATE.START_PROCESS_END; },
			result => { UnityEngine.Debug.LogWarning("InAppPurchase: completion failed: " + result); state = STATE.START_PROCESS_END; });
		// A false return means the request was not sent, so state is reset here without waiting
		// for either callback.
		if (!sent) state = STATE.START_PROCESS_END;
	}

	void SetupFailed(string message)
	{
		if (SetupFailedCallback != null) SetupFailedCallback(message);
	}
}

public class InAppPurchaseInitSequence
{
	static InAppPurchaseInitSequence s_instance;
	/// <summary>
	/// Creates an InAppPurchaseInitSequenceTrois on first access and returns that same object
	/// afterwards.
	/// </summary>
	public static InAppPurchaseInitSequence Instance { get { return s_instance ?? (s_instance = new InAppPurchaseInitSequenceTrois()); } }
}

public class InAppPurchaseInitSequenceTrois : InAppPurchaseInitSequence
{
	// 課金の初期化がまだなら始める
	public void RequestInitialize()
	{
		var control = TALVORA.Common.Singleton<InAppPurchaseControl>.Instance;
		// Initialization starts only from NONE, so repeated calls after the first do nothing. A
		// missing control is ignored.
		if (control != null && control.state == InAppPurchaseControl.STATE.NONE)
		{
			control.StartInitialize();
		}
	}
}

// 課金・アトム用のサーバ通信 (SimServerComm と同じ経路、MonoBehaviour なし)
public class ConnectBase
{
	/// <summary>
	/// Shared by every request on this object. Exclusive requests are refused while it is true.
	/// </summary>
	bool m_busy;

	public bool Request(ServerWebRequestFunctions request, SimServerComm.CommProcessDelegate callback, bool showIndicator, bool exclusive,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler = null, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal = null)
	{
		// Non-exclusive requests are sent even while busy, and they also set the flag.
		if (exclusive && m_busy) return false;
		m_busy = true;
		if (showIndicator) SystemFunction.ShowIndicator(true);
		// Success requires response data that reports IsSuccess. Both handlers clear busy and hide
		// the indicator before the callback runs.
		ServerResponseDelegate done = (SERVER_TYPE serverType) =>
		{
			var res = ServerWebAccessManager.Instance(serverType).GetResponseData();
			m_busy = false;
			if (showIndicator) SystemFunction.ShowIndicator(false);
			if (callback != null) callback(res != null && res.IsSuccess(), res);
		};
		ServerResponseDelegate failed = (SERVER_TYPE serverType) =>
		{
			var res = ServerWebAccessManager.Instance(serverType).GetResponseData();
			m_busy = false;
			if (showIndicator) SystemFunction.ShowIndicator(false);
			if (callback != null) callback(false, res);
		};
		ServerWebRequestFacade.Request(done, failed, request, errmsgHandler, errmsgHandlerFatal);
		// True only means the request was handed to ServerWebRequestFacade, not that it succeeded.
		return true;
	}
}
