// Stand-in for Unity (UnityEngine): not the real engine; just enough for the game's code to run outside Unity.
// A bundle is a folder or a zip of asset files read like Resources (see Resources.cs / Prefab.cs); the manifest is
// AssetBundleManifest.json: { "bundleName": ["dependency", ...] }. A prefab's { "asset": path } field is found in the
// bundles loaded at the time it is read, as Unity finds a reference into a dependency bundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		static readonly string[] s_unityExts = { ".prefab", ".asset", ".txt", ".bytes", ".json", ".csv", ".png", ".jpg", ".mat", ".anim", ".controller", ".ttf", ".xml" };
		static readonly List<AssetBundle> s_loaded = new List<AssetBundle>();
		readonly BundleSource m_source;
		/// <summary>
		/// Loading a bundle that is already loaded only adds another entry here. Unity refuses such
		/// a second load, logs an error and returns null.
		/// </summary>
		AssetBundle(BundleSource source, string name) { m_source = source; this.name = name; lock (s_loaded) s_loaded.Add(this); }
		internal static void Reset() { lock (s_loaded) s_loaded.Clear(); }

		// An asset by its path in the bundles loaded now (the last loaded first), or null (a missing reference).
		internal static Object FindLoaded(string path, Type type)
		{
			string stem = Strip(path);
			AssetBundle[] loaded;
			lock (s_loaded) loaded = s_loaded.ToArray();
			for (int i = loaded.Length - 1; i >= 0; i--)
				if (loaded[i].m_source.Has(stem)) return loaded[i].m_source.Load(stem, type, false);
			return null;
		}

		public static AssetBundle LoadFromFile(string path)
		{
			try
			{
				// A folder is accepted as a bundle here, whereas Unity's LoadFromFile opens only a
				// bundle file.
				if (Directory.Exists(path)) return new AssetBundle(new BundleSource(path), Path.GetFileName(path));
				if (File.Exists(path)) return new AssetBundle(new BundleSource(File.ReadAllBytes(path)), Path.GetFileName(path));
			}
			catch (Exception e) { Debug.LogError("Failed to read AssetBundle '" + path + "': " + e.Message); return null; }
			Debug.LogError("Unable to open archive file: " + path);
			return null;
		}
		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			try { return new AssetBundle(new BundleSource(binary), ""); }
			catch (Exception e) { Debug.LogError("Failed to decompress data for the AssetBundle: " + e.Message); return null; }
		}
		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			var r = new AssetBundleCreateRequest();
			// The load runs on the main thread when the next frame starts, unlike Unity, which
			// loads the bundle in the background.
			r.FinishNextFrame(() => r.m_bundle = LoadFromFile(path));
			return r;
		}
		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
		{
			var r = new AssetBundleCreateRequest();
			r.FinishNextFrame(() => r.m_bundle = LoadFromMemory(binary));
			return r;
		}

		static string Strip(string name)
		{
			name = (name ?? "").Replace('\\', '/');
			foreach (var e in s_unityExts) if (name.EndsWith(e, StringComparison.OrdinalIgnoreCase)) return name.Substring(0, name.Length - e.Length);
			return name;
		}
		bool Check() { if (m_destroyed) { Debug.LogError("AssetBundle '" + name + "' is unloaded"); return false; } return true; }

		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
		public Object LoadAsset(string name, Type type) { return Check() ? m_source.Load(Strip(name), type, true) : null; }
		public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }
		public AssetBundleRequest LoadAssetAsync<T>(string name) { return LoadAssetAsync(name, typeof(T)); }
		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			var r = new AssetBundleRequest();
			r.FinishNextFrame(() => { r.m_asset = LoadAsset(name, type); r.m_all = r.m_asset == null ? new Object[0] : new[] { r.m_asset }; });
			return r;
		}
		public Object[] LoadAllAssets() { return LoadAllAssets(typeof(Object)); }
		public Object[] LoadAllAssets(Type type)
		{
			if (!Check()) return new Object[0];
			var r = new List<Object>();
			foreach (var p in m_source.AllPaths())
			{
				string stem = p.EndsWith(".prefab.json") ? p.Substring(0, p.Length - 12) : p.EndsWith(".asset.json") ? p.Substring(0, p.Length - 11) : Strip(p);
				if (Path.GetFileName(stem) == "assetbundlemanifest") continue;
				var o = m_source.Load(stem, type, false);
				if (o != null && !r.Contains(o)) r.Add(o);
			}
			return r.ToArray();
		}
		public AssetBundleRequest LoadAllAssetsAsync() { return LoadAllAssetsAsync(typeof(Object)); }
		public AssetBundleRequest LoadAllAssetsAsync(Type type)
		{
			var r = new AssetBundleRequest();
			r.FinishNextFrame(() => { r.m_all = LoadAllAssets(type); r.m_asset = r.m_all.FirstOrDefault(); });
			return r;
		}
		/// <summary>
		/// unloadAllLoadedObjects is ignored, so assets already loaded stay usable; in Unity,
		/// passing true destroys them.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; lock (s_loaded) s_loaded.Remove(this); }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundle m_bundle;
		public AssetBundle assetBundle { get { return m_bundle; } }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal Object m_asset;
		internal Object[] m_all = new Object[0];
		public Object asset { get { return m_asset; } }
		public Object[] allAssets { get { return m_all; } }
	}

	public class AssetBundleManifest : Object
	{
		readonly Dictionary<string, string[]> m_deps = new Dictionary<string, string[]>();
		internal AssetBundleManifest(byte[] json)
		{
			using (var doc = JsonDocument.Parse(json))
				foreach (var p in doc.RootElement.EnumerateObject())
					m_deps[p.Name] = p.Value.EnumerateArray().Select(x => x.GetString()).ToArray();
		}
		public string[] GetAllDependencies(string assetBundleName)
		{
			var r = new List<string>();
			var todo = new Stack<string>(new[] { assetBundleName });
			while (todo.Count > 0)
				if (m_deps.TryGetValue(todo.Pop(), out var ds))
					foreach (var d in ds) if (d != assetBundleName && !r.Contains(d)) { r.Add(d); todo.Push(d); }
			return r.ToArray();
		}
	}
}
