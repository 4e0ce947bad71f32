using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// The download list from the asset server, download into storage with md5 bookkeeping, load, and the cache.
	public class AssetBundleTests
	{
		[Fact]
		public void ListedBundleDownloadsIsStoredLoadsAndNextTimeComesFromStorage()
		{
			const string file = "assets/assetbundleres/test/probe.prefab";
			AtHomeWithBackgroundSuspended(() =>
			{
				Game.Serve(ServerPath(file), Bundle("Probe"));
				ReadList(Line("Probe", "md5a", "abtest"));
				var data = ABD.GetDataFullPath(file);
				Assert.Equal(DownloadData.STATE.NOT_EXISTS, data.state);

				LoadAll(file);
				Assert.Equal("Probe", ResourceLoader.Load<GameObject>(file).name);
				Assert.Equal(1, Downloads(file));
				Assert.True(File.Exists(data.storagePath));
				Assert.Contains(data.id + ":md5a:0", File.ReadAllLines(ABD.GetAssetDownloadPath() + ABD.VERSION_TEXT_FILE));

				AssetBundleManager.UnloadFile(file);
				AssetBundleManager.UnloadExec();
				Assert.Null(ResourceLoader.Load<GameObject>(file));
				LoadAll(file);
				Assert.Equal("Probe", ResourceLoader.Load<GameObject>(file).name);
				Assert.Equal(1, Downloads(file));
			});
		}

		// A new list (next start or a list update): a stored file whose recorded md5 still matches stays; a changed md5 downloads again.
		[Theory]
		[InlineData("md5a", 1)]
		[InlineData("md5b", 2)]
		public void NewListDownloadsAgainOnlyWhenTheMd5Changed(string md5, int downloads)
		{
			string name = "Cache" + md5, file = "assets/assetbundleres/test/" + name.ToLowerInvariant() + ".prefab";
			AtHomeWithBackgroundSuspended(() =>
			{
				Game.Serve(ServerPath(file), Bundle(name));
				ReadList(Line(name, "md5a", "abtest"));
				LoadAll(file);
				ReadList(Line(name, md5, "abtest"));
				Assert.Equal(md5 == "md5a" ? DownloadData.STATE.EXISTS : DownloadData.STATE.OBSOLETE, ABD.GetDataFullPath(file).state);
				LoadAll(file);
				Assert.Equal(name, ResourceLoader.Load<GameObject>(file).name);
				Assert.Equal(downloads, Downloads(file));
				Assert.Equal(md5, ABD.FileMD5[ABD.GetDataFullPath(file).id]);
			});
		}

		// A listed first-data file missing on the server: the download reaches the error dialog instead of hanging;
		// once the file is there, the dialog's button retries and the download finishes.
		[Fact]
		public void MissingFileOpensErrorDialogAndItsButtonRetries()
		{
			const string name = "Missing", file = "assets/assetbundleres/test/missing.prefab";
			AtHomeWithBackgroundSuspended(() =>
			{
				bool done = false;
				StartReadList(() => done = true, Line(name, "md5m", "first_data"));
				var button = HomeUi.ClickableButton<DialogButton>("center_btn");
				Assert.False(done);
				Assert.Equal(1, Downloads(file));
				Assert.True(ABD.GetDataFullPath(file).NeedDownload);

				Game.Serve(ServerPath(file), Bundle(name));
				button.SendMessage("OnClick");
				Assert.True(Game.RunUntil(() => done));
				Assert.Equal(2, Downloads(file));
				Assert.True(File.Exists(ABD.GetDataFullPath(file).storagePath));
			});
		}

		// An unreadable manifest on the asset server: the download asks for it once and reaches the error dialog instead of
		// asking again every frame; once the manifest is readable, the dialog's button retries and the download finishes.
		[Fact]
		public void UnreadableManifestOpensErrorDialogAndItsButtonRetries()
		{
			AtHomeWithBackgroundSuspended(() =>
			{
				bool done = false;
				int before = Downloads(ABD.DOWNLOAD_MANIFEST_FILE);
				Game.Serve(ServerPath(ABD.DOWNLOAD_MANIFEST_FILE), Encoding.UTF8.GetBytes("not a manifest"));
				StartReadList(() => done = true);
				var button = HomeUi.ClickableButton<DialogButton>("center_btn");
				Assert.False(done);
				Assert.Equal(before + 1, Downloads(ABD.DOWNLOAD_MANIFEST_FILE));

				Game.Serve(ServerPath(ABD.DOWNLOAD_MANIFEST_FILE), File.ReadAllBytes(Path.Combine(Engine.ProjectRoot, "stubs/GameServer/data/jp/WebPlayer/1", ABD.DOWNLOAD_MANIFEST_FILE)));
				button.SendMessage("OnClick");
				Assert.True(Game.RunUntil(() => done));
				Assert.Equal(before + 2, Downloads(ABD.DOWNLOAD_MANIFEST_FILE));
				Assert.NotNull(AssetBundleData.AssetBundleManifestObject);
			});
		}

		// A start's callbacks come back at once when nothing is queued, and once the files are done when every queued file
		// is already on its way.
		[Fact]
		public void StartCallbacksComeBackWhenNothingIsLeftToStart()
		{
			const string name = "Callback", file = "assets/assetbundleres/test/callback.prefab";
			AtHomeWithBackgroundSuspended(() =>
			{
				int downloaded = 0, loaded = 0;
				AssetBundleManager.LoadStorageOrDownloadStart(e => downloaded++, c => loaded++);
				Assert.Equal((1, 1), (downloaded, loaded));
				Game.Serve(ServerPath(file), Bundle(name));
				ReadList(Line(name, "md5c", "abtest"));
				AssetBundleManager.LoadStorageOrDownloadFile(file);
				var first = AssetBundleManager.LoadStorageOrDownloadStart();
				AssetBundleManager.LoadStorageOrDownloadStart(e => downloaded++, c => loaded++);
				Assert.Equal(1, downloaded);
				Assert.True(Game.RunUntil(() => first.isDone));
				Assert.Equal((2, 2), (downloaded, loaded));
				Assert.Equal(name, ResourceLoader.Load<GameObject>(file).name);
			});
		}

		// Idle at the home, the background download fetches a listed file nobody asked for yet.
		[Fact]
		public void BackgroundDownloadPrefetchesWhileIdle()
		{
			const string name = "Prefetch", file = "assets/assetbundleres/test/prefetch.prefab";
			AtHomeWithBackgroundSuspended(() =>
			{
				Game.Serve(ServerPath(file), Bundle(name));
				ReadList(Line(name, "md5p", "abtest"));
				Assert.True(ABD.GetDataFullPath(file).NeedDownload);
			});
			Assert.True(Game.RunUntil(() => ABD.GetDataFullPath(file).Exists));
			Assert.Equal(1, Downloads(file));
			Assert.True(File.Exists(ABD.GetDataFullPath(file).storagePath));
		}

		static void AtHomeWithBackgroundSuspended(System.Action test)
		{
			Game.Start();
			Assert.True(Game.RunUntil(Game.AtHome, 6000));
			AssetBundleBackgroundDL.Suspend(AssetBundleBackgroundDL.eCategory.Generic01);
			try { test(); }
			finally { AssetBundleBackgroundDL.Resume(AssetBundleBackgroundDL.eCategory.Generic01); }
		}

		// The download list as the asset server has it: the shipped list with these entries added; read as the title tap does.
		static void ReadList(params string[] lines)
		{
			bool done = false;
			StartReadList(() => done = true, lines);
			Assert.True(Game.RunUntil(() => done));
		}

		static void StartReadList(System.Action then, params string[] lines)
		{
			var shipped = File.ReadAllText(Path.Combine(Engine.ProjectRoot, "stubs/GameServer/data/jp/WebPlayer/1", ABD.DOWNLOAD_TEXT_FILE));
			Game.Serve(ServerPath(ABD.DOWNLOAD_TEXT_FILE), Encoding.UTF8.GetBytes(shipped.TrimEnd() + "\n" + string.Join("\n", lines) + "\n"));
			PorthosComm.Instance.StartCoroutine(Then(DownloadUtil.FirstDownload(AssetBundleData.eMODE.DOWNLOAD, false), then));
		}

		static void LoadAll(string file)
		{
			AssetBundleManager.LoadStorageOrDownloadFile(file);
			bool done = false;
			PorthosComm.Instance.StartCoroutine(Then(AssetBundleManager.LoadStorageOrDownloadExec(), () => done = true));
			Assert.True(Game.RunUntil(() => done));
		}

		static System.Collections.IEnumerator Then(System.Collections.IEnumerator routine, System.Action then)
		{
			yield return routine;
			then();
		}

		// type|file|ext|path|category|md5|loader|tags
		static string Line(string name, string md5, string tags) { return "asset|" + name + "|prefab|Assets/AssetBundleRes/Test/|test|" + md5 + "|0|" + tags; }

		static string ServerPath(string file) { return ABD.PATCH_SERVER_URL.Substring(Game.Server.BaseUrl.Length) + file; }

		static int Downloads(string file)
		{
			lock (Game.Server.Requests) return Game.Server.Requests.Count(c => c.Path.TrimStart('/') == ServerPath(file));
		}

		// A bundle as the engine stand-in reads it: a zip of prefab JSON files.
		static byte[] Bundle(string name)
		{
			var ms = new MemoryStream();
			using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
			using (var w = new StreamWriter(zip.CreateEntry(name.ToLowerInvariant() + ".prefab.json").Open()))
				w.Write("{ \"name\": \"" + name + "\" }");
			return ms.ToArray();
		}
	}
}
