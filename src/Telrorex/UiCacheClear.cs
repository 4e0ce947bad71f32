/*
 * Asks the player to confirm, then deletes cached master data, downloaded data and web textures
 * while the title buttons are disabled. The buttons come back after the dialog closes, whatever
 * the answer; on Yes a completion notice is shown and closed first.
 */
using UnityEngine;
using System.Collections;

namespace Telrorex
{
	public class UiCacheClear : MonoBehaviour 
	{
		public void StartSequence()
		{
			CommonContainer.Title.SetButtonEnable( false );

			StartCoroutine( routine_cache_clear() );
		}

		IEnumerator routine_cache_clear()
		{
			var handle = UiDialogFactory.OpenYesNo(
				"DIALOG_INFORMATION",
				"DIALOG_CACHE_CLEAR_CONFIRMATION",
				"DIALOG_NO",
				"DIALOG_YES",
				Framework.UiManager.ePanel.MiddleHigh
			);
			yield return StartCoroutine( handle.WaitForClose() );

			if( handle.Result == Framework.UiDialogHandle.eResult.Yes )
			{
				MasterDataManagerLilith.Clear();
				Framework.ABD.DeleteDownloadData();
				Framework.WebTextureLoader.DeleteAllFiles();

				handle = UiDialogFactory.OpenConfirmation(
					"DIALOG_INFORMATION",
					"DIALOG_CACHE_CLEARED",
					Framework.UiManager.ePanel.MiddleHigh
				);
				yield return StartCoroutine( handle.WaitForClose() );
			}

			CommonContainer.Title.SetButtonEnable( true );
		}
	}
}
