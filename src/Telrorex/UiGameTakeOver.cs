/*
 * On click, opens a two-input dialog from a prefab, fills its title, buttons and input captions
 * with localized text, and waits for it to close. The handle's instance is cast to
 * PartyMoveIDInputDialog, so the prefab must carry that component.
 */
using UnityEngine;
using System.Collections;

namespace Telrorex
{
	public class UiGameTakeOver : MonoBehaviour 
	{
		public GameObject m_moveInputDialogPrefab;

		public class BuildParam2Inputs
		{
			public string title = string.Empty;
			public string buttonNo = string.Empty;
			public string buttonYes = string.Empty;
			public string inputTitle1 = string.Empty;
			public string inputTitle2 = string.Empty;
		}

		public void OnClick()
		{
			StartCoroutine( RoutineTakeOver() );
		}

		Framework.UiDialogHandle Open2InputsDialog()
		{
			var handle = Framework.UiManager.CreateDialog( m_moveInputDialogPrefab, Framework.UiManager.ePanel.MiddleHigh );
			var dialog = handle.Instance as PartyMoveIDInputDialog;
			dialog.title = Framework.LocalizationManager.Get( "PARTY_TAKEOVER_DIALOG_TITLE" );
			dialog.buttonNo = Framework.LocalizationManager.Get( "DIALOG_RETURN" );
			dialog.buttonYes = Framework.LocalizationManager.Get( "PARTY_TAKEOVER" );
			dialog.inputTitle1 = Framework.LocalizationManager.Get( "PARTY_TAKEOVER_DIALOG_ID" );
			dialog.inputTitle2 = Framework.LocalizationManager.Get( "PARTY_TAKEOVER_DIALOG_PASSWORD" );
			return handle;
		}

		IEnumerator RoutineTakeOver()
		{
			var handle = Open2InputsDialog();
			// The routine ends when the dialog closes; nothing is read from it here.
			yield return StartCoroutine( handle.WaitForClose() );
		}
	}
}
