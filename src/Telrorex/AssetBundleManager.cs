/*
 * Extends the framework asset-bundle manager: Load passes straight through to the base class, and
 * a startup coroutine runs a first download, waits for the bundle-data sequence to end, then
 * queues a pack file and a category and waits for the combined load to finish.
 */
using Framework;
using System.Collections;
using System.Collections.Generic;
using Ionic.Zlib;
using UnityEngine;

namespace Telrorex
{
	public class AssetBundleManagerPorthos : AssetBundleManager
	{
		public override WaitForLoadingCombined Load(string scene, Dictionary<string, object> args)
		{
			var result = base.Load(scene, args);
			return result;
		}

		public override void OnPlayFromScene()
		{
		}

		private IEnumerator onPlayFromScene()
		{

			//一括取得を行う(すでにDLしているものはスルー)

			yield return DownloadUtil.FirstDownload(AssetBundleData.eMODE.FIXED, true);

			// Both callbacks set this flag, so the wait loop below ends whether the sequence
			// succeeds or fails; on failure the message is only logged and startup carries on.
			bool assetBundleReady = false;
			AssetBundleData.Instance.StartSequence(
				() =>
				{
					assetBundleReady = true;
				},
				(ex) =>
				{
					UnityEngine.Debug.LogError(ex.Message);
					assetBundleReady = true;
				}, AssetBundleData.eMODE.DOWNLOAD);

			while (!assetBundleReady)
			{
				yield return null;
			}

			//画面系ロード. これがないとSideMenuが工事中なるので!
			LoadStorageOrDownloadFile("Packs/chara_common.pack");

            //DL 一括処理
            //ここから

			//マップボタンのリソースを読み込んでおく.
			//- ここで指定した要素はゲーム起動している間は保持される.

			LoadStorageOrDownloadCategory( "chara_def" ) ;

			WaitForLoadingCombined loading = LoadStorageOrDownloadStart();
			while (loading)
			{
				yield return null;
			}

			//ここまで
            //DL 一括処理終了

			//============================================================
			// ↑ここ以外にパック情報のロードは書かないでください.
			// パックをどのタイミングで取ってくるのか, マニュアルを注意深く読んでください.
			//============================================================
		}
	}
}
