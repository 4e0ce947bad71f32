/*
 * Window shown when every area of a travel event is cleared. It requests the all-clear cell file,
 * waits for the asset bundle loader, instantiates the cell under m_cellRoot and marks itself
 * prepared. Once prepared, it adds a cracker effect and plays the clear sound.
 */
using UnityEngine;
using Framework;

namespace Telrorex
{
	public class HomeTravelEventAllClear : UiWindow
	{
		[Header("- HomeTravelEventAllClear")]
		public Transform m_cellRoot;
		protected override void onStartPreparing()
		{
			StartCoroutine(routine_prepare());
		}

		protected override void onPrepared()
		{
			HomeContainer.CreateCracker(this.rootAnimatorController.transform, base.gameObject);
			CriSeManager<sound.eSE_ID>.Play(sound.eSE_ID.result_dailymission_clear);
		}

		System.Collections.IEnumerator routine_prepare()
		{
			string cell_file = CommonContainer.Event.Travel.AllClearCellFile;
			AssetBundleManager.LoadStorageOrDownloadFile(cell_file);
			// The file must finish loading or downloading before it can be instantiated.
			yield return StartCoroutine(AssetBundleManager.LoadStorageOrDownloadExec(null, null));
			UiManager.Instance.Instantiate(cell_file, UiManager.TAG_DEFAULT, m_cellRoot);
			selfPrepared = true;
		}
	}
}
