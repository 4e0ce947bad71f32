/*
 * Brings the game to a settled home, then registers every BGM and SE cue sheet as downloaded, so a
 * SoundLoader made by a test can find its sheet. The tests then drive sound through several entry
 * points: the options' BGM slider, BGM components with priorities, SE played by name and by id,
 * and loaders that share one sheet. Each test stops, closes or destroys what it made, leaving the
 * home's own sound for the next test.
 */
using System;
using System.IO;
using System.Linq;
using Framework;
using Framework.sound;
using Telrorex.sound;
using UnityEngine;
using Xunit;
using BGM = Telrorex.sound.BGM;
using SE = Telrorex.sound.SE;
using Object = UnityEngine.Object;

namespace Telrorex.Tests
{
	// BGM and SE by id and name through the cue-sheet tables, the BGM priority stack, the SE pool, cue-sheet
	// reference counts and the volumes per kind kept in PlayerPrefs.
	public class SoundTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so this setup runs again before every test.
		/// </summary>
		public SoundTests()
		{
			Game.Start();
			// Waits until the home is reached or the title has taken its tap. The next wait then
			// lets the login finish, with no scene load and no UI command still pending.
			Game.RunUntil(() => Program.ReachedHome() || Program.TapTitle(), 6000);
			Game.RunUntil(() => Program.ReachedHome() && SceneManager.IsDone && !Framework.UiManager.IsExecutingCommand, 3600);
			// Every sheet name in both enums is registered, so any sheet a test picks has an entry
			// and a file.
			foreach (var sheet in Enum.GetNames(typeof(BGM.eSheetID))) Downloaded("bgm", sheet);
			foreach (var sheet in Enum.GetNames(typeof(SE.eSheetID))) Downloaded("se", sheet);
		}

		// A cue sheet as the download leaves it: in the asset list, its file in storage with its md5 recorded.
		static void Downloaded(string kind, string sheet)
		{
			var d = new DownloadData { type = "rawdata", file = sheet, ext = "acb", path = "assets/application/sounds/android/" + kind + "/", category = "sound", md5 = "0", tags = new string[0] };
			d.abname = d.path.Replace("/", "_");
			// The id is the md5 of the asset path, so the FileMD5 entry keyed by id pairs with the
			// DataDictionary entry keyed by that same path.
			d.id = Utility.GetMD5String(d.AssetPath);
			ABD.DataDictionary[d.AssetPath] = d;
			ABD.FileMD5[d.id] = d.md5;
			Directory.CreateDirectory(Path.GetDirectoryName(d.storagePath));
			// A one-byte file is enough for a file to exist at the storage path.
			File.WriteAllBytes(d.storagePath, new byte[1]);
		}

		// A scene's sound loader: loads its cue sheets on Start, unloads them when destroyed.
		static SoundLoader Loader(string sheet)
		{
			// SoundLoader loads on its Start, which runs on the next frame, so callers step the
			// engine once before they expect the sheet.
			var loader = new GameObject("loader_" + sheet).AddComponent<SoundLoader>();
			loader.resources = new[] { new SoundLoader.Resource { kind = eKind.SE, name = sheet } };
			return loader;
		}

		/// <summary>
		/// Returns null when no PlayerOfBGM with that cue is in any state but Stop.
		/// </summary>
		static CriAtomSource Player(string cueName) { return Object.FindObjectsOfType<PlayerOfBGM>().FirstOrDefault(p => p.cueName == cueName && p.status != ePlayerStatus.Stop); }

		[Fact]
		public void TheOptionsBgmSliderPlaysItsTableCueAtTheKeptKindVolume()
		{
			// The configs already in the scene are kept so the newly opened one can be told apart
			// from them.
			var old = Object.FindObjectsOfType<HomeConfig>();
			Framework.UiManager.CommandReq(Framework.UiManager.eCommand.Open, Resources.Load<GameObject>("Prefabs/Home/Config"));
			HomeConfig config = null;
			Assert.True(Game.RunUntil(() => (config = Object.FindObjectsOfType<HomeConfig>().FirstOrDefault(c => !old.Contains(c))) != null && config.Opened));
			var cue = BGM.Cues.GetParam(eBGM_ID.volume_slider).Name;

			// Picks a value that differs from the kept one, so the change is seen: a kept 0.3
			// gives 0.6, anything else gives 0.3.
			float v = SoundManagerBase.GetKindVolume(eKind.BGM) == 0.3f ? 0.6f : 0.3f;
			config.transform.Find("BGM").GetComponent<UISlider>().value = v;
			// The slider writes the kind volume to PlayerPrefs in the same call, with no frame
			// stepped.
			Assert.Equal(v, PlayerPrefs.GetFloat(SoundManagerBase.KEY_VOLUME_BGM));
			Assert.True(Game.RunUntil(() => BgmManagerBase.GetStatus((int)eBGM_ID.volume_slider) == ePlayerStatus.Playing));
			var player = Player(cue);
			Assert.Equal("bgm_volume_slider", player.cueSheet);
			Assert.Equal(v, player.volume, 3);

			config.transform.Find("BGM").GetComponent<UISlider>().value = 1f;
			Assert.True(Game.RunUntil(() => player.volume == 1f));
			BgmManager.Stop(eBGM_ID.volume_slider);
			Framework.UiManager.CommandReq(Framework.UiManager.eCommand.Close, config.gameObject);
			// Closing destroys the config, so Unity's null check on it turns true.
			Assert.True(Game.RunUntil(() => config == null && !BgmManagerBase.IsPlayerExisting((int)eBGM_ID.volume_slider)));
		}

		[Fact]
		public void TheHighestPriorityBgmPlaysAndAmongEqualsTheLatestRequest()
		{
			// Steps one frame after adding the component so its request reaches the BGM manager
			// before the next check.
			Framework.BGM Request(string id, int priority)
			{
				var bgm = new GameObject("bgm_" + id).AddComponent<Framework.BGM>();
				bgm.BGM_ID = id;
				bgm.Priority = priority;
				Engine.Step();
				return bgm;
			}
			// Waits until exactly these ids are playing. None is skipped.
			bool Only(params eBGM_ID[] ids)
			{
				return Game.RunUntil(() => Enum.GetValues(typeof(eBGM_ID)).Cast<eBGM_ID>().All(b => b == eBGM_ID.None ||
					ids.Contains(b) == (BgmManagerBase.GetStatus((int)b) == ePlayerStatus.Playing)));
			}

			// Above whatever the screen plays now, which comes back at the end.
			var before = Enum.GetValues(typeof(eBGM_ID)).Cast<eBGM_ID>().Where(b => BgmManagerBase.GetStatus((int)b) == ePlayerStatus.Playing).ToArray();
			var first = Request("audition", 10);
			Assert.True(Only(eBGM_ID.audition));
			var high = Request("curtain_call", 11);
			Assert.True(Only(eBGM_ID.curtain_call));
			// Both of these tie the first request at priority 10. Neither outranks curtain_call at
			// 11.
			var later = Request("tutorial", 10);
			var latest = Request("award_p1", 10);
			Assert.True(Only(eBGM_ID.curtain_call));
			Object.Destroy(high);
			// With 11 gone, award_p1 plays because it is the latest of the three requests at 10.
			// Then tutorial plays, then audition, and finally whatever played before.
			Assert.True(Only(eBGM_ID.award_p1));
			Object.Destroy(latest);
			Assert.True(Only(eBGM_ID.tutorial));
			Object.Destroy(later);
			Assert.True(Only(eBGM_ID.audition));
			Object.Destroy(first);
			Assert.True(Only(before));
		}

		[Fact]
		public void SeByNamePlaysItsTableCueOnOneOfEightPlayers()
		{
			// Stopping every SE first makes the pool start with no player in use.
			SeManagerBase.Stop();
			var loader = Loader("se_puzzle");
			Engine.Step();
			// Nine ids from one sheet: eight fill the pool and the ninth is refused.
			var ids = Enum.GetValues(typeof(eSE_ID)).Cast<eSE_ID>().Where(id => SE.SheetNames.Query(id) == "se_puzzle").Take(9).ToArray();
			var first = SeManagerBase.Play(ids[0].ToString());
			Assert.True(first.IsPlaying());
			var source = Object.FindObjectsOfType<PlayerOfSE>().Single(p => p.IsUsing());
			Assert.Equal("se_puzzle", source.cueSheet);
			Assert.Equal(SE.Cues.GetParam(ids[0]).Name, source.cueName);
			Assert.Null(SeManagerBase.Play("no_such_se"));

			// A second play of the same cue still leaves just one player in use.
			Assert.NotNull(SeManager.Play(ids[0]));
			Assert.Single(Object.FindObjectsOfType<PlayerOfSE>(), p => p.IsUsing());
			for (int i = 1; i < 8; i++) Assert.NotNull(SeManager.Play(ids[i]));
			Assert.Null(SeManager.Play(ids[8]));
			SeManagerBase.Stop();
			// Once every player is stopped, the refused cue gets a player.
			Assert.NotNull(SeManager.Play(ids[8]));
			SeManagerBase.Stop();
			Object.Destroy(loader.gameObject);
		}

		[Fact]
		public void ACueSheetStaysLoadedUntilItsLastLoaderGoes()
		{
			// A sheet that is not yet loaded, so both loaders start its count from nothing.
			var sheet = Enum.GetNames(typeof(SE.eSheetID)).First(n => !SoundManagerBase.IsLoaded(n));
			var a = Loader(sheet);
			var b = Loader(sheet);
			Engine.Step();
			Assert.True(SoundManagerBase.IsLoaded(sheet));
			Assert.NotNull(CriAtom.GetCueSheet(sheet));
			Object.Destroy(a.gameObject);
			Engine.Step();
			// One loader is still alive, so the sheet stays loaded.
			Assert.NotNull(CriAtom.GetCueSheet(sheet));
			Object.Destroy(b.gameObject);
			Engine.Step();
			Assert.False(SoundManagerBase.IsLoaded(sheet));
			Assert.Null(CriAtom.GetCueSheet(sheet));
		}
	}
}
