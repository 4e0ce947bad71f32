// The tests' host: one game world for the whole run (the game keeps its singletons in statics, as in Unity),
// the game server stand-in on a free loopback port, serving a copy of its data that each test may add answers to.
using System;
using System.IO;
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
			var temp = Path.Combine(Path.GetTempPath(), "telrorex-tests-" + Guid.NewGuid().ToString("N"));
			Application.persistentDataPath = Path.Combine(temp, "persistent");
			s_data = Path.Combine(temp, "server");
			Copy(Path.Combine(Engine.ProjectRoot, "stubs/GameServer/data"), s_data);
			s_server = new GameServerStandIn(s_data, 0);
			s_server.Start();
			var root = new GameObject("Root");
			root.AddComponent<NetworkContext>();
			root.AddComponent<AssetBundleData>();
			NetworkContext.baseURL = s_server.BaseUrl;
			new GameObject("webaccess_initializer").AddComponent<ServerWebAccessInitializer>();
			Engine.Step();
		}

		// What the server answers to <group>/<name>.do from now on.
		public static void Answer(string call, string json)
		{
			Start();
			File.WriteAllText(Path.Combine(s_data, call + ".json"), json);
		}

		public static bool RunUntil(Func<bool> done, int frames = 1200) { return Engine.Run(done, frames); }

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
