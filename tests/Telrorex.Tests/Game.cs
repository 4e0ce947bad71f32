// The tests' host: one game world for the whole run, started as host/ starts it (scene 0's root object) and booted to
// the home, with the game server stand-in on a free loopback port serving a copy of its data that tests may add answers to.
using System;
using System.IO;
using System.Linq;
using Framework;
using GameServer;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Telrorex.Tests
{
	static class Game
	{
		static GameServerStandIn s_server;
		static string s_data;

		public static GameServerStandIn Server { get { Start(); return s_server; } }

		public static void Start()
		{
			if (s_server != null) return;
			Engine.ProjectRoot = Root();
			var temp = Path.Combine(Path.GetTempPath(), "telrorex-tests-" + Guid.NewGuid().ToString("N"));
			Application.persistentDataPath = Path.Combine(temp, "persistent");
			s_data = Path.Combine(temp, "server");
			Copy(Path.Combine(Engine.ProjectRoot, "stubs/GameServer/data"), s_data);
			s_server = Program.StartServer(s_data, 0);
			Program.Boot();
			NetworkContext.baseURL = s_server.BaseUrl;
			Engine.Step();
			// The boot as the player sees it, once: logo and first download up to the title, then the title tap's first
			// communication up to the home (what each reached is kept for the boot's tests).
			TitleReached = RunUntilInRealTime(() => UnityEngine.Object.FindObjectOfType<Telrorex.UiHomeStartButton>()?.GetComponent<UIButton>()?.isEnabled == true, 3000);
			LogoShown = SceneManager.IsPrevScene("logo") && SceneManager.IsCurrentScene("home");
			FixedDownloaded = AssetBundleData.Instance.IsComplete;
			int from = s_server.Requests.Count;
			HomeReached = TitleReached && Program.TapTitle() && RunUntilInRealTime(AtHome, 3000);
			lock (s_server.Requests) TitleTapCalls = s_server.Requests.Skip(from).Select(c => c.Path).Where(p => p.EndsWith(".do")).ToArray();
			if (HomeReached) HomeLabels = new[] { Telrorex.HomeStatus.Instance.m_player.m_nameLabel.text, Telrorex.HomeStatus.Instance.m_money.m_coinLabel.text };
		}

		// The home open with its start-up over: no command running and its buttons enabled again.
		public static bool AtHome()
		{
			return Program.ReachedHome() && Telrorex.HomeManager.isInitialized && !Telrorex.HomeManager.Instance.isCommandExecuting
				&& Telrorex.PorthosHome.Instance.GetComponentInChildren<UIButton>().isEnabled;
		}

		public static bool TitleReached, LogoShown, FixedDownloaded, HomeReached;
		public static string[] TitleTapCalls = new string[0], HomeLabels = new string[0];

		// What the server answers to <group>/<name>.do from now on.
		public static void Answer(string call, string json)
		{
			Start();
			Serve(call + ".json", System.Text.Encoding.UTF8.GetBytes(json));
		}

		// A file the server serves (asset server) at <path> from now on.
		public static void Serve(string path, byte[] bytes)
		{
			Start();
			var file = Path.Combine(s_data, path);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllBytes(file, bytes);
		}

		public static bool RunUntil(Func<bool> done, int frames = 1200) { return Engine.Run(done, frames); }

		// The game reads and writes its master data on threads of its own (at the boot and at each load): frames here run far
		// faster than a device's, so a wait on them is bounded by the real time that its frames take on a device (60 a second).
		public static bool RunUntilInRealTime(Func<bool> done, int frames = 1200)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (!done()) { if (clock.Elapsed.TotalSeconds > frames / 60.0) return false; Engine.Step(); }
			return true;
		}

		// The project folder (holding Assets/), from this file's place in the source tree: the build output may be anywhere.
		static string Root([System.Runtime.CompilerServices.CallerFilePath] string file = "") { return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", "..")); }

		static void Copy(string from, string to)
		{
			foreach (var f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
			{
				var dest = Path.Combine(to, Path.GetRelativePath(from, f));
				Directory.CreateDirectory(Path.GetDirectoryName(dest));
				File.Copy(f, dest);
			}
		}
	}
}
