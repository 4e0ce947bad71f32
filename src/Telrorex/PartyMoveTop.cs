/*
 * Shows the account transfer ID and password and lets the player reissue or change the password.
 * Preparation fetches both values from the server and marks the window ready even if that call
 * fails, leaving the labels unchanged. Reissue and change both go through requestNewPassword,
 * which resets and sets the shared m_requestPasswordFailed flag and stores the password the server
 * returns in m_password. Callers wait for the comm to finish and destroy it, and only then read
 * the flag and update the password label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Framework;
using Telrorex.Network;

namespace Telrorex
{
	public class PartyMoveTop : UiWindow
	{
		/* MEMBER FIELDS
		---------------------------------------------------------------------*/
		public UIButton			m_ReissueButton;
		public UIButton			m_ChangeButton;
		public UILabel			m_idLabel;
		public UILabel			m_passwordLabel;

		public GameObject		m_changePasswordPrefab;
		public GameObject		m_changePasswordFinishedPrefab;

		// ID
		long m_takeoverId;

		// パスワード
		string m_password;

		#region [リクエスト関連]
		// リクエストに失敗したか
		bool m_requestPasswordFailed;
		#endregion

		/* OVERRIDE FUNCTIONS
		---------------------------------------------------------------------*/
		protected override void	onStartPreparing()
		{
			StartCoroutine(requestTakeOverIdPass());
		}

		/* MEMBER FUNCTIONS 
		---------------------------------------------------------------------*/
		public void OnReissueButtonClicked()
		{
			StartCoroutine(requestReissue());
		}

		public void OnChangePasswordButtonClicked()
		{
			StartCoroutine(openPasswordDialog());
		}

		#region [プライベートメソッド]
		// パスワード入力ダイアログ
		IEnumerator openPasswordDialog()
		{
			HomeManager.PushUiReq(m_changePasswordPrefab, Home.ePushUiAction.Overlay);

			// "Clone"のゲームオブジェクトが生成されるのを待つ
			GameObject dialogObject = null;
			while (dialogObject == null) {
				// Like the other overlays, the dialog is located by its clone name, polled once
				// per frame.
				dialogObject = GameObject.Find("PartyMovePWInputDialog(Clone)");
				yield return null;
			}

			PartyMovePWInputDialog dialog = dialogObject.GetComponent<PartyMovePWInputDialog>();
			while (!dialog.Prepared) {
				yield return null;
			}

			// 入力完了のフラグが立つまで待つ
			while (!dialog.IsConfirmed) {
				yield return null;
			}

			// The input is read before the pop because the dialog object is destroyed afterwards.
			string password = dialog.m_passwordInput.value;

			HomeManager.PopUiReq();

			while (dialogObject != null) {
				yield return null;
			}

			// The typed value is sent, but the label later shows the password the server returns.
			yield return StartCoroutine(requestChangePassword(password));
		}

		// パスワード変更リクエスト ＆ 変更完了ダイアログ
		IEnumerator requestChangePassword(string password)
		{
			SimServerComm comm = requestNewPassword(password);
			while (comm.isCommunicating) {
				yield return null;
			}
			Destroy(comm);

			// On failure there is no completion dialog and the label keeps the old password.
			if (m_requestPasswordFailed) {
				yield break;
			}

			m_passwordLabel.text = m_password;

			// パスワード変更完了ダイアログ
			GameObject dialogObject = null;
			HomeManager.PushUiReq(m_changePasswordFinishedPrefab, Home.ePushUiAction.Overlay);

			while (dialogObject == null) {
				dialogObject = GameObject.Find("PartyMovePWChangeDialog(Clone)");
				yield return null;
			}

			PartyMovePWChangeDialog dialog = dialogObject.GetComponent<PartyMovePWChangeDialog>();
			while (!dialog.Prepared) {
				yield return null;
			}

			// OKがクリックされるまで待つ
			while (!dialog.IsOkButtonClicked) {
				yield return null;
			}

			HomeManager.PopUiReq();
		}

		// エントリー情報を取得するリクエスト
		IEnumerator requestTakeOverIdPass()
		{
			bool ok = false;
			SimServerComm comm = this.gameObject.AddComponent<SimServerComm>();
			comm.RequestComm(
				CommonAccountTransferProfileRequest.Create(),
				(bool success, ServerWebResponse response) =>
				{
					if (!success) {
						return;
					}

					var res = response as CommonAccountTransferProfileResponse;
					if (res == null) {
						return;
					}

					ok = true;
					m_takeoverId = res.takeover_id;
					m_password = res.password;
				});
			while (comm.isCommunicating) {
				yield return null;
			}
			Destroy(comm);

			if (ok) {
				m_idLabel.text = m_takeoverId.ToString();
				m_passwordLabel.text = m_password;
			}

			// Ready is set whether or not the fetch succeeded.
			selfPrepared = true;
		}

		// 再発行リクエスト
		IEnumerator requestReissue()
		{
			UiDialogHandle _dialogHandle = UiDialogFactory.OpenYesNo(
				"PARTY_REISSUE_PASSWORD_TITLE",
				"PARTY_REISSUE_PASSWORD_MESSAGE",
				"DIALOG_NO",
				"DIALOG_YES");
			
			yield return StartCoroutine(_dialogHandle.WaitForResponse());
			
			// Any answer other than Yes cancels the reissue.
			if (_dialogHandle.Result != UiDialogHandle.eResult.Yes) {
				yield break;
			}

			// 発行リクエスト
			var comm = requestNewPassword();
			while (comm.isCommunicating)
				yield return null;
			Destroy(comm);

			if (this.m_requestPasswordFailed)
				yield break;

			m_passwordLabel.text = m_password;

			_dialogHandle = UiDialogFactory.OpenConfirmation("PARTY_REISSUE_PASSWORD_TITLE", "PARTY_REISSUE_PASSWORD_FINISHED", UiManager.ePanel.Middle, false, false);
			yield return StartCoroutine(_dialogHandle.WaitForResponse());
		}

		/// <summary>
		/// The default empty string is the reissue case. The flag is reset first so an earlier
		/// failure does not block this request. A failed call and an unexpected response type both
		/// set it.
		/// </summary>
		SimServerComm requestNewPassword(string newPassword = "") {
			m_requestPasswordFailed = false;

			var comm = gameObject.AddComponent<SimServerComm>();
			comm.RequestComm(
				CommonAccountTransferPasswordRegistRequest.Create(newPassword),
				(result, res) =>
				{
					if (!result)
					{
						this.m_requestPasswordFailed = true;
						return;
					}

					var response = res as CommonAccountTransferPasswordRegistResponse;

					if (response == null)
					{
						this.m_requestPasswordFailed = true;
						return;
					}

					m_password = response.password;
				});
			return comm;
		}
		#endregion
	}
}
