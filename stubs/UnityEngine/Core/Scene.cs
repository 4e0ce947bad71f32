// Stand-in for Unity (UnityEngine.SceneManagement, UnityEngine.Events): not the real engine; just enough for the game's code to run outside Unity.
// Scenes are not written: loading one (Single) destroys every root object not kept by DontDestroyOnLoad and makes it
// the active scene; if ProjectRoot/Assets/Scenes/<name>.prefab.json exists, its tree is instantiated as the scene's content.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		internal string m_name;
		public string name { get { return m_name ?? ""; } }
	}

	public static class SceneManager
	{
		internal static string s_active = "";

		public static Scene GetActiveScene() { return new Scene { m_name = s_active }; }
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.NextFrame(() => Load(sceneName, mode)); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		/// <summary>
		/// The build index is used as a scene name here, unlike Unity, which loads the scene at
		/// that index in the build settings.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex.ToString(), LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return LoadSceneAsync(sceneBuildIndex.ToString(), mode); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			op.FinishNextFrame(() => Load(sceneName, mode));
			return op;
		}

		static void Load(string sceneName, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (var go in Engine.LiveObjects())
					if (go.transform.parent == null && !go.m_dontDestroyOnLoad && !go.m_destroyed) Engine.DestroyNow(go);
				s_active = sceneName;
			}
			string file = FolderSource.Resolve(Path.Combine(Engine.ProjectRoot, "Assets", "Scenes"), sceneName + ".prefab.json");
			if (file == null) return;
			var root = Object.Instantiate(Prefab.Read(File.ReadAllText(file, Encoding.UTF8), sceneName));
			root.name = sceneName;
		}
	}
}

namespace UnityEngine.Events
{
	[Serializable]
	public class UnityEvent
	{
		readonly List<Action> m_calls = new List<Action>();
		public void AddListener(Action call) { m_calls.Add(call); }
		public void RemoveListener(Action call) { m_calls.Remove(call); }
		public void Invoke() { foreach (var c in m_calls.ToArray()) c(); }
	}
}
