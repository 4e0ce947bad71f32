/*
 * A window for picking a first character after the tutorial. During preparation, each slot
 * receives the character id at its index from the tutorial's selectable list. Clicking a slot
 * opens a yes/no confirmation. On yes, a server request stores the response, then either pops the
 * home UI and starts HomeGacha, or closes this window when there is no HomeManager. Destroying the
 * window clears HomeManager's child-busy state when one exists.
 */
using System.Collections;
using UnityEngine;
using Framework;

namespace Telrorex
{
	/// <summary>
	/// チュートリアル終了後の１キャラ抽選ダイアログ
	/// </summary>
	public class UiSelectFirstCast : UiWindow
	{
		public UiFirstCastData[] m_uiFirstCastDataArray = null;

		protected override void onStartPreparing()
		{
			var selectable = PorthosComm.networkData.tutorialData.m_selectableCharaArray;
			for( int i=0; i<m_uiFirstCastDataArray.Length; ++i )
			{ 
				// Slots are filled by index, so the selectable array needs at least as many
				// entries as there are slots. A shorter array throws, and any extra entries are
				// ignored.
				m_uiFirstCastDataArray[i].charaId = selectable[i];
			}
			selfPrepared = true;
		}

		protected override void UiOnDestroy()
		{
			if (SingletonBase<HomeManager>.Exists)
			{
				HomeManager.Instance.ClearChildBusy();
			}
		}

		/// <summary>
		/// クリックされたキャラを選択したかどうかの確認ダイアログを開く
		/// startボタンに登録されるので戻り値はvoid型である必要があります
		/// </summary>
		public void OnClick()
		{
			UiFirstCastData uiFirstCastData = UIButton.current.GetComponent<UiFirstCastData>();
			if (uiFirstCastData != null)
			{
				StartCoroutine(routine_open_dialog(uiFirstCastData));
			}
		}

		/// <summary>
		/// 確認ダイアログ
		/// </summary>
		/// <param name="in_uiFirstCastData"></param>
		/// <returns></returns>
		private IEnumerator routine_open_dialog(UiFirstCastData in_uiFirstCastData)
		{
			string msg_format = LocalizationManager.Get("SELECT_1ST_CAST_DIALOG_MSG_CONFIRMATION_FORMAT");
			string msg = string.Format(msg_format, PorthosComm.GetCharacterName(in_uiFirstCastData.charaId), PorthosComm.GetFairytaleNameByCharaID(in_uiFirstCastData.charaId));
			// Objects on layer 11 open the dialog on the MiddleHigh panel; all others use Middle.
			UiManager.ePanel panel = (gameObject.layer == 11) ? UiManager.ePanel.MiddleHigh : UiManager.ePanel.Middle;
			UiDialogHandle handle = UiDialogFactory.OpenYesNo("SELECT_1ST_CAST_DIALOG_TITLE", msg, "DIALOG_NO", "DIALOG_YES", panel, false);
			// The coroutine is suspended until the dialog closes, so handle.Result holds the final
			// choice.
			yield return StartCoroutine(handle.WaitForClose());
			if (handle.Result == UiDialogHandle.eResult.Yes)
			{
				// はいボタン
				// サーバーへ問い合わせ
				SimServerComm comm = GetComponent<SimServerComm>();
				comm.RequestComm(Network.GameSelectTutorialCharacterRequest.Create(in_uiFirstCastData.charaId),
					(bool success, ServerWebResponse response) => {
						// A failed request does nothing here: the window stays open, and another
						// slot can be picked.
						if (success)
						{
							Network.GameSelectTutorialCharacterResponse r = response as Network.GameSelectTutorialCharacterResponse;
							PorthosComm.networkData.Set(r);
							if (SingletonBase<HomeManager>.Exists)
							{
								HomeManager.PopUiReq();
								HomeGacha.Start(HomeGacha.eSequence.GetFirstCharacterAtHome);
							}
							else
							{
								this.Close();
							}
						}
					}
				);
			}
		}
	}
}
