/*
 * A coroutine for startup downloads. When ResourceLoader.NeedDownloadData is set, it can push a
 * DownloadProgress UI, attaches a DownloadMain to the AssetBundleManager's GameObject, and waits
 * first for the download to begin and then for isDone. It then removes the component, holds 100%
 * for half a second, and pops the UI. Otherwise it only runs the additional request and waits
 * until LoadStorageOrDownloadStart reports done.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Framework.Extension;

namespace Framework
{
	/// <summary>
	/// 初回ダウンロードの処理
	/// </summary>
	public static class DownloadUtil
	{
		/// <summary>
		/// 初回ダウンロード
		/// <remarks>必要なら進捗UIも出現</remarks>
		/// </summary>
		/// <param name="mode">ダウンロードモード</param>
		/// <param name="first">初回かどうか</param>
		/// <param name="progressPrefab">進捗UIプレハブ</param>
		/// <param name="additionalDownloadRequest">追加のダウンロード要求</param>
		public static IEnumerator FirstDownload(AssetBundleData.eMODE mode, bool first=true, GameObject progressPrefab = null, System.Action additionalDownloadRequest = null)
		{
			if (ResourceLoader.NeedDownloadData)
			{
				/// 進捗UI
				DownloadProgress assetBundleWait = null;
				UiHandle progressUiHandle = null;
				if (progressPrefab)
				{
					var cmdOption = new UiManager.CommandOption()
					{
						panel = UiManager.ePanel.Front,
					};
					progressUiHandle = UiManager.CommandReq(UiManager.eCommand.Push, progressPrefab, cmdOption);
					// progressPrefab must carry a DownloadProgress; FirstLoad is set only when
					// first is true.
					assetBundleWait = progressUiHandle.InstanceAs<DownloadProgress>();

					if (first)
					{
						assetBundleWait.FirstLoad = true;
					}
				}

				AssetBundleManager abm = SingletonBase<AssetBundleManager>.Instance;
				// mode and additionalDownloadRequest are assigned in the same frame as
				// AddComponent, before the new component's first Update runs its chain.
				DownloadMain downloader = abm.gameObject.AddComponent<DownloadMain>();
				downloader.mode = mode;

				if (null != additionalDownloadRequest)
				{
					downloader.additionalDownloadRequest = additionalDownloadRequest;
				}

				// ダウンロード開始するまで待機
				while(downloader)
				{
					if (downloader.isBegunFirstLoad)
					{
						// 進捗UIの初期化
						if (assetBundleWait)
						{
							// The counts are set up only after the tag and the extra requests have
							// been queued, so the totals include them. Both loops also exit if the
							// downloader object is destroyed.
							assetBundleWait.SetupDataCount();
						}
						break;
					}

					yield return 0;
				}

				// ダウンロードが終わるまで待機
				while(downloader)
				{
					if (downloader.isDone)
					{
						break;
					}

					yield return 0;
				}

				downloader.CallDestroyComponent();

				// １００％表示を少しだけ表示しておく
				if (assetBundleWait)
				{
					assetBundleWait.sliderValue = 1f;
				}

				// Keeps the full bar visible for 0.5 real seconds before the UI is popped.
				WaitForRealSecondsTimer timer = new WaitForRealSecondsTimer(0.5f);
				while (timer)
				{
					yield return 0;
				}

				// 進捗UIを消す
				if (progressUiHandle != null)
				{
					UiManager.CommandReq(UiManager.eCommand.Pop, progressUiHandle.Instance.gameObject);
				}

			}
			else if(null != additionalDownloadRequest)
			{
				// This branch creates no progress UI and no DownloadMain. With no additional
				// request and no download needed, the coroutine finishes at once.
				additionalDownloadRequest();

				// 追加したバンドルをストレージに保存とダウンロード
				var loading = AssetBundleManager.LoadStorageOrDownloadStart();
				while(!loading.isDone)
				{
					yield return 0;
				}
			}
		}
	}
}
