/*
 * Runs in-app purchases through the game server. StartPurchase sends a start request built from
 * the cached config and the product id. The reply either goes straight to the caller's success
 * callback or, when the server asks for parental confirmation, through ConfirmPurchaseDelegate and
 * a follow-up under-age request. CompletePurchase sends the receipt; success stores the response
 * in PorthosComm.networkData and reports the credited cp through PurchaseSuccessDelegate. Setup
 * failures, aborted starts and the connector error handlers funnel into OnPurchaseFailure, which
 * forwards to PurchaseErrorDelegate. Each call overwrites the stored callbacks, so a reply reaches
 * whichever callbacks were set last.
 */
using System;

using Framework;


namespace Telrorex.Network {
	public class InAppPurchaseControlPorthos : InAppPurchaseControlTrois
	{
		private ConnectBase m_connector = new ConnectBase();


		public InAppPurchaseControlPorthos()
		{
		}


		public class PurchaseConfig
		{
			public int language;
			public int platform_id;
			public int store_id;
			public string bundle_id;
		}
		protected PurchaseConfig m_purchaseConfig = null;
		/// <summary>
		/// Built by GetPurchaseConfig on first read and cached for the instance's lifetime.
		/// </summary>
		public PurchaseConfig PurchaseConfigInfo {
			get {
				if (m_purchaseConfig == null) {
					m_purchaseConfig = this.GetPurchaseConfig();
				}
				return m_purchaseConfig;
			}
		}


		public delegate void ConfirmAcceptDelegate(string uniq_id);
		public delegate void ConfirmDenyDelegate(string uniq_id);
		/// <summary>
		/// Calling acceptDlgt sends the under-age confirmation request. Calling denyDlgt reports
		/// REJECTED to the start failure callback.
		/// </summary>
		public delegate void ConfirmDelegate(
			InAppPurchase.ProductInfo pinfo, string uniq_id,
			ConfirmAcceptDelegate acceptDlgt, ConfirmDenyDelegate denyDlgt
		);

		protected ConfirmDelegate m_confirmDlgt = null;
		public ConfirmDelegate ConfirmPurchaseDelegate {
			get { return m_confirmDlgt; }
			set { m_confirmDlgt = value; }
		}

		public delegate void SuccessDelegate(InAppPurchase.TransactionInfo? tinfo, int cp, int destination);
		public SuccessDelegate PurchaseSuccessDelegate { get; set; }

		public delegate bool ErrorDelegate(InAppPurchase.TransactionInfo? tinfo, int error_code, Exception exception);
		public ErrorDelegate PurchaseErrorDelegate { get; set; }


		protected override void OnSingletonAwake() {
			base.OnSingletonAwake();

			// These are attached on awake and removed in OnSingletonDestroy, so they live exactly
			// as long as the singleton.
			this.SetupFailedCallback += this.OnSetupFailed;
			this.PurchaseAbortedCallback += this.OnPurchaseAborted;
		}

		protected override void OnSingletonDestroy() {
			base.OnSingletonDestroy();

			this.SetupFailedCallback -= this.OnSetupFailed;
			this.PurchaseAbortedCallback -= this.OnPurchaseAborted;
		}

		private void OnPurchaseSuccess(InAppPurchase.TransactionInfo? tinfo, int cp, int destination) {
			if (this.PurchaseSuccessDelegate != null) {
				this.PurchaseSuccessDelegate(tinfo, cp, destination);
			}
		}

		/// <summary>
		/// Returns false when no error delegate is set; otherwise it returns the delegate's answer,
		/// which startPurchase_ErrHandler hands back to the connector.
		/// </summary>
		private bool OnPurchaseFailure(InAppPurchase.TransactionInfo? tinfo, int error_code, Exception exception) {
			var ret = false;
			if (this.PurchaseErrorDelegate != null) {
				ret = this.PurchaseErrorDelegate(tinfo, error_code, exception);
			}
			return ret;
		}
		private void OnSetupFailed(string message) {
			// A setup failure has no transaction and error_code 0; the exception carries code 5
			// and the setup message.
			this.OnPurchaseFailure(null, 0, new InAppPurchaseException(5, message));
		}
		private void OnPurchaseAborted(InAppPurchase.TransactionInfo? tinfo, PURCHASE_START_RESULT result_status) {
			// ABORTED maps to exception code 3 and DEFERRED to 4; any other result keeps 0. The
			// error_code argument passed on is 0 in every case.
			var err_code = 0;
			switch (result_status) {
			case PURCHASE_START_RESULT.ABORTED:
				err_code = 3;
				break;
			case PURCHASE_START_RESULT.DEFERRED:
				err_code = 4;
				break;
			}
			OnPurchaseFailure(tinfo, 0, new InAppPurchaseException(err_code, string.Empty));
		}

		private Action<ProductInfoBase[]> FetchProductListSuccessCallback;
		private Action FetchProductListFailureCallback;
		/// <summary>
		/// Sends no request. It only stores the callbacks and reports true; the list arrives when a
		/// server response is passed to SetProductList.
		/// </summary>
		public override bool FetchProductList(Action<ProductInfoBase[]> successCallback, Action failureCallback) {
			this.FetchProductListSuccessCallback = successCallback;
			this.FetchProductListFailureCallback = failureCallback;

			return true;
		}


		/// <summary>
		/// Each server entry becomes a ProductInfoBase carrying product_id and add_cp_total. A
		/// failed response calls nothing here; the failure callback runs only through
		/// productList_ErrHandler.
		/// </summary>
		public void SetProductList(bool success, ServerWebResponse res) {
			if (success && res.IsSuccess()) {
				var r = res as IapCpProductListResponse;
				var pList = Array.ConvertAll(
					r.product_list,
					(id) => { return new ProductInfoBase(){ productID=id.product_id, addCp=id.add_cp_total }; }
				);
				if (this.FetchProductListSuccessCallback != null) {
					this.FetchProductListSuccessCallback(pList);
				}
			}
		}

		public bool productList_ErrHandler(ServerWebResponse res) {
			this.FetchProductListFailureCallback();
			return true;
		}

		public override bool StartPurchase(string productID,
			Func<string, string, bool> successCallback, Action<PURCHASE_START_RESULT> failureCallback) {
			// These overwrite callbacks from any earlier call. A second StartPurchase before the
			// first reply sends that reply's outcome to the new callbacks.
			this.StartPurchaseSuccessCallback = successCallback;
			this.StartPurchaseFailureCallback = failureCallback;

			var ret = false;
			var config = this.PurchaseConfigInfo;
			ret = this.m_connector.Request(
				IapStartIapPurchaseGoogleRequest.Create(
					config.language, config.platform_id, config.store_id,
					productID, config.bundle_id
				),
				this.startPurchaseGoogle_dlgt, false, false, this.startPurchase_ErrHandler, null
			);
			// This is whatever Request returned. The purchase outcome comes later, in
			// startPurchaseGoogle_dlgt or startPurchase_ErrHandler.
			return ret;
		}


		private Func<string, string, bool> StartPurchaseSuccessCallback;
		private Action<PURCHASE_START_RESULT> StartPurchaseFailureCallback;

		private Action CompletePurchaseSuccessCallback;
		private Action<PURCHASE_COMPLETE_RESULT> CompletePurchaseFailureCallback;

		public override bool CompletePurchase(string transactionID,
			string receiptEncoded, bool isLeftoverTransaction,
			Action successCallback, Action<PURCHASE_COMPLETE_RESULT> failureCallback) {
			this.CompletePurchaseSuccessCallback = successCallback;
			this.CompletePurchaseFailureCallback = failureCallback;

			var ret = false;
			var config = this.PurchaseConfigInfo;
			// The leftover flag travels as 1 or 0 alongside the transaction id and encoded
			// receipt.
			ret = this.m_connector.Request(
				IapCompleteIapPurchaseGoogleRequest.Create(
					config.language, config.platform_id, config.store_id,
					transactionID, receiptEncoded, (isLeftoverTransaction ? 1 : 0),
					config.bundle_id
				),
				this.completePurchaseGoogle_dlgt, false, false,
				this.completePurchase_ErrHandler, this.completePurchase_FatalErrHandler
			);
			return ret;
		}

		/// <summary>
		/// Only bundle_id comes from the running app; the other fields are fixed values.
		/// </summary>
		private PurchaseConfig GetPurchaseConfig() {
			var config = new PurchaseConfig();
			config.language = 0;
			config.platform_id = 2;
			config.store_id = 2;
			config.bundle_id = BundleVersion.GetBundleIdentifier();

			return config;
		}

		// startPurchase

		private void startPurchaseGoogle_dlgt(bool success, ServerWebResponse res) {
			if (success && res.IsSuccess()) {
				var r = res as IapStartIapPurchaseGoogleResponse;
				this.startPurchaseCommon((r.need_parental_confirm != 0), r.item_id, r.uniq_id);
			} else {
			}
		}

		private void startPurchaseCommon(bool need_parental_confirm, string item_id, string uniq_id)
		{
			// If confirmation is required but no ConfirmPurchaseDelegate is set, the start is
			// rejected outright. Otherwise GetProductInfo fills pinfo for item_id before asking
			// the delegate.
			if (need_parental_confirm) {
				if (this.ConfirmPurchaseDelegate != null) {
					var pinfo = new InAppPurchase.ProductInfo();
					this.GetProductInfo(ref pinfo, item_id);
					this.ConfirmPurchaseDelegate(
						pinfo, uniq_id,
						this.ConfirmUnderAgeAccepted, this.ConfirmUnderAgeDenied
					);
				} else {
					this.StartPurchaseFailureCallback(PURCHASE_START_RESULT.REJECTED);
				}
			} else {
				// A false answer from the caller becomes exception code 1 with no transaction.
				var ret = this.StartPurchaseSuccessCallback(item_id, uniq_id);
				if (ret == false) {
					this.OnPurchaseFailure(null, 0, new InAppPurchaseException(1, string.Empty));
				}
			}
		}

		private bool startPurchase_ErrHandler(ServerWebResponse res) {
			// FAILURE reaches the start caller first. Then exception code 2 is reported, with the
			// response's exception message, or an empty string when res or its exception is null.
			this.StartPurchaseFailureCallback(PURCHASE_START_RESULT.FAILURE);
			return this.OnPurchaseFailure(null, 0,
				new InAppPurchaseException(
					2,
					(res != null && res.exception != null ? res.exception.Message : string.Empty)
				)
			);
		}

		// confirmUnderAge

		// fired when accepted a '18 over' confirmation
		private void ConfirmUnderAgeAccepted(string uniq_id) {
			// The server reply continues in confirmPurchase_dlgt. That handler then follows the
			// same path as the no-confirmation branch of startPurchaseCommon, using the item and
			// uniq id the server returns.
			this.m_connector.Request(
				PaymentConfirmPurchaseUnderAgeRequest.Create(uniq_id),
				this.confirmPurchase_dlgt, true, false, null, null
			);
		}

		// fired when refused a '18 over' confirmation
		private void ConfirmUnderAgeDenied(string uniq_id) {
			this.StartPurchaseFailureCallback(PURCHASE_START_RESULT.REJECTED);
		}

		private void confirmPurchase_dlgt(bool success, ServerWebResponse res) {
			if (success && res.IsSuccess()) {
				var r = res as PaymentConfirmPurchaseUnderAgeResponse;
				var ret = this.StartPurchaseSuccessCallback(r.item_id, r.uniq_id);
				if (ret == false) {
					this.OnPurchaseFailure(null, 0,
						new InAppPurchaseException(1, string.Empty)
					);
				}
			}
		}

		// completePurchase

		private void completePurchaseGoogle_dlgt(bool success, ServerWebResponse res) {
			if (success && res.IsSuccess()) {
				var r = res as IapCompleteIapPurchaseGoogleResponse;
				// On success the completion callback runs first, then the response is stored, then
				// PurchaseSuccessDelegate receives cp and cp_destination.
				var tinfo = this.CurrentTransactionInfo;
				this.CompletePurchaseSuccessCallback();
				PorthosComm.networkData.Set(r);
				this.OnPurchaseSuccess(tinfo, r.cp, r.cp_destination);
			} else {
				// Codes other than the two below stay FAILURE. For example, res_code 50201 yields
				// RECEIPT_FOR_OTHER_ACCOUNT.
				var ret_code = PURCHASE_COMPLETE_RESULT.FAILURE;
				if (res.res_code == 301) { // Server 側の validation に失敗
					ret_code = PURCHASE_COMPLETE_RESULT.INVALID_RECEIPT;
				} else if (res.res_code == 50201) { // レシートが他人のもの
					ret_code = PURCHASE_COMPLETE_RESULT.RECEIPT_FOR_OTHER_ACCOUNT;
				}
				// 購入中断処理
				this.CompletePurchaseFailureCallback(ret_code);
			}
		}

		/// <summary>
		/// Both this and the fatal handler report the current transaction, the response code and
		/// the exception, using 0 and null when res is null. Both return false whatever the error
		/// delegate answers.
		/// </summary>
		private bool completePurchase_ErrHandler(ServerWebResponse res) {
			var tinfo = this.CurrentTransactionInfo;
			this.OnPurchaseFailure(tinfo, (res != null ? res.res_code : 0), (res != null ? res.exception : null));

			return false;
		}
		private bool completePurchase_FatalErrHandler(ServerWebResponse res) {
			var tinfo = this.CurrentTransactionInfo;
			this.OnPurchaseFailure(tinfo, (res != null ? res.res_code : 0), (res != null ? res.exception : null));

			return false;
		}
	}
}
