// The start of the game outside Unity: does what Unity's scene 0 and its player loop do, and no more.
// It starts the game server stand-in on loopback, builds the root object that scene 0 holds, with the persistent
// managers, and runs frames until the boot reaches the home (or a frame limit).
using System;
using System.IO;
using UnityEngine;

static class Program
{
	// The components that scene 0's root object carries, in the order Unity would wake them.
	public static readonly string[] RootComponents = {
		"Framework.SceneManager", "Framework.StaticManager", "Telrorex.UiManager", "Framework.NetworkContext",
		"Telrorex.SoundManager", "Telrorex.BgmManager", "Telrorex.SeManager",
		"Framework.PoolManager", "Framework.LocalizationManager", "Telrorex.PorthosComm", "Telrorex.LoginManager",
		"Telrorex.AssetBundleManagerPorthos", "Framework.AssetBundleData", "Framework.AssetBundleDownload", "Framework.AssetBundleLoad",
		"Framework.AssetBundleBackgroundDL", "Telrorex.CommonContainer", "Telrorex.LoadingIndicatorLilith",
		"Framework.PauseManager", "NoahInitializer",
	};

	static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 3600;
		string root = Engine.ProjectRoot;
		var settings = File.ReadAllText(Path.Combine(root, "Assets/Resources/ScriptableObjects/NetworkContextObject.json"));
		var baseUrl = new Uri(System.Text.RegularExpressions.Regex.Match(settings, "\"baseURL\"\\s*:\\s*\"([^\"]+)\"").Groups[1].Value);
		var server = new GameServer.GameServerStandIn(Path.Combine(root, "stubs/GameServer/data"), baseUrl.Port);
		server.Start();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "telrorex-host");
		try
		{
			var scene = Boot();
			bool home = Engine.Run(() => GameObject.Find("home") != null || GameObject.Find("home(Clone)") != null, frames);
			Debug.Log(home ? "host: the boot reached the home" : "host: the boot stopped before the home after " + frames + " frames");
			return home ? 0 : 1;
		}
		finally { server.Stop(); }
	}

	// Scene 0: one root object with the persistent managers, serialized fields as the scene sets them.
	public static GameObject Boot()
	{
		var go = new GameObject("Root");
		go.SetActive(false);
		foreach (var name in RootComponents)
		{
			var type = FindType(name);
			if (type == null) { Debug.LogWarning("host: " + name + " is not in the build"); continue; }
			var c = go.AddComponent(type);
			if (name == "Framework.SceneManager")
			{
				var boot = new Framework.SceneManager.Scene("logo", Framework.SceneManager.Type.Object, false);
				type.GetField("m_BootScene", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(c, boot);
			}
		}
		go.SetActive(true);
		return go;
	}

	static Type FindType(string name)
	{
		foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
		{
			var t = asm.GetType(name);
			if (t != null) return t;
		}
		return typeof(Framework.SingletonBase<>).Assembly.GetType(name);
	}
}
