// Stand-in for Unity (UnityEngine): not the real engine; just enough for the game's code to run outside Unity.
// Assets are plain files (see Prefab.cs): Resources reads ProjectRoot/Assets/Resources, an AssetBundle is a folder or zip.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public byte[] bytes { get { return (byte[])m_bytes.Clone(); } }
		public string text { get { return Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF'); } }
		public override string ToString() { return text; }
	}

	/// <summary>
	/// The stub's ScriptableObject is empty. Unity's ScriptableObject also offers CreateInstance,
	/// which is not available here.
	/// </summary>
	public class ScriptableObject : Object { }

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_asset;
		/// <summary>
		/// This stays null until the request finishes on the next frame. In Unity, reading asset
		/// before then stalls until the load completes and gives the asset.
		/// </summary>
		public Object asset { get { return m_asset; } }
	}

	public static class Resources
	{
		static AssetSource s_source;
		static AssetSource Source { get { return s_source ?? (s_source = new FolderSource(Path.Combine(Engine.ProjectRoot, "Assets", "Resources"))); } }
		internal static void Reset() { s_source = null; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance) { return Source.Load(path, systemTypeInstance, true); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			var r = new ResourceRequest();
			r.FinishNextFrame(() => r.m_asset = Load(path, type));
			return r;
		}
		public static AsyncOperation UnloadUnusedAssets()
		{
			var r = new AsyncOperation();
			// This only completes on the next frame. Cached assets stay loaded, whereas Unity
			// frees assets that nothing references any more.
			r.FinishNextFrame(null);
			return r;
		}
	}

	// Reads assets by path without extension from some store of files; loaded assets are kept (same object per file).
	abstract class AssetSource
	{
		static readonly string[] s_textExts = { ".txt", ".csv", ".bytes", ".json", ".xml", ".html" };
		static readonly JsonDocumentOptions s_json = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
		readonly Dictionary<string, Object> m_cache = new Dictionary<string, Object>();
		protected abstract string Find(string pathNoExt, string ext);   // an id of the file, or null
		protected abstract byte[] Bytes(string id);
		internal abstract IEnumerable<string> AllPaths();

		internal Object Load(string path, Type type, bool warn)
		{
			path = (path ?? "").Replace('\\', '/').Trim('/');
			type = type ?? typeof(Object);
			string leaf = path.Substring(path.LastIndexOf('/') + 1);
			Object asset = null;
			string soId = Find(path, ".asset.json") ?? Find(path, ".json");
			Type soType = soId != null && type.IsAssignableFrom(typeof(ScriptableObject)) ? ScriptType(soId) : null;
			if (soType != null) type = soType;   // a request for Object or ScriptableObject gets the asset's own class
			if (typeof(TextAsset).IsAssignableFrom(type)) asset = Text(path, leaf);
			else if (typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject))
			{
				string id = soId;
				if (id != null) asset = Cached(id, type.FullName, () =>
				{
					using (var doc = JsonDocument.Parse(Bytes(id), s_json))
					{
						var t = ScriptType(id) ?? type;
						var so = (Object)Cloner.New(t);
						so.name = leaf;
						Prefab.Fill(so, doc.RootElement);
						t.GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(so, null);
						return so;
					}
				});
			}
			else if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				string id = Find(path, ".prefab.json");
				if (id == null && (id = Find(path, ".json")) != null && type == typeof(Object) && !LooksLikePrefab(id)) id = null;
				if (id != null) asset = Cached(id, "prefab", () => Prefab.Read(Encoding.UTF8.GetString(Bytes(id)), leaf));
				else if (type == typeof(Object)) asset = Text(path, leaf) ?? Image(path, leaf);
				if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) asset = go.GetComponent(type);
			}
			else if (type.IsAssignableFrom(typeof(Texture2D)) && (asset = Image(path, leaf)) != null) { }
			else if (type == typeof(AssetBundleManifest))
			{
				string id = Find(path, ".json");
				if (id != null) asset = Cached(id, "manifest", () => new AssetBundleManifest(Bytes(id)) { name = leaf });
			}
			else if (!type.IsAbstract) asset = Cached(path.ToLowerInvariant(), type.FullName, () => { var o = (Object)Cloner.New(type); o.name = leaf; return o; });
			if (asset == null || !type.IsInstanceOfType(asset))
			{
				// Unity's Resources.Load returns null for a missing asset without logging
				// anything, unlike this warning.
				if (warn) Debug.LogWarning("Asset not found: '" + path + "' as " + type.Name);
				return null;
			}
			return asset;
		}

		Object Text(string path, string leaf)
		{
			foreach (var ext in s_textExts)
			{
				string id = Find(path, ext);
				if (id != null) return Cached(id, "text", () => new TextAsset(Bytes(id)) { name = leaf });
			}
			return null;
		}
		// An image file as a Texture2D of its size (a PNG's header; else 1x1); no pixels are read.
		Object Image(string path, string leaf)
		{
			string id = Find(path, ".png") ?? Find(path, ".jpg");
			if (id == null) return null;
			return Cached(id, "texture", () =>
			{
				var b = Bytes(id);
				bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
				int w = png ? (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19] : 1, h = png ? (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23] : 1;
				return new Texture2D(w, h) { name = leaf };
			});
		}
		Object Cached(string id, string kind, Func<Object> make)
		{
			string key = id + "|" + kind;
			if (!m_cache.TryGetValue(key, out var o) || Object.IsNull(o)) m_cache[key] = o = make();
			return o;
		}
		// "m_Script" (or "type") names the asset's own class, a ScriptableObject subclass, as Unity's asset files do.
		Type ScriptType(string id)
		{
			try
			{
				using (var doc = JsonDocument.Parse(Bytes(id), s_json))
				{
					var r = doc.RootElement;
					if (r.ValueKind != JsonValueKind.Object || !(r.TryGetProperty("m_Script", out var n) || r.TryGetProperty("type", out n)) || n.ValueKind != JsonValueKind.String) return null;
					var t = Prefab.FindType(n.GetString());
					return t != null && typeof(ScriptableObject).IsAssignableFrom(t) ? t : null;
				}
			}
			catch (JsonException) { return null; }
		}

		bool LooksLikePrefab(string id)
		{
			try
			{
				using (var doc = JsonDocument.Parse(Bytes(id), s_json))
					return doc.RootElement.ValueKind == JsonValueKind.Object && (doc.RootElement.TryGetProperty("components", out _) || doc.RootElement.TryGetProperty("children", out _));
			}
			catch (JsonException) { return false; }
		}
	}

	sealed class FolderSource : AssetSource
	{
		readonly string m_root;
		internal FolderSource(string root) { m_root = root; }
		protected override string Find(string pathNoExt, string ext) { return Resolve(m_root, pathNoExt + ext); }
		protected override byte[] Bytes(string id) { return File.ReadAllBytes(id); }
		internal override IEnumerable<string> AllPaths()
		{
			if (!Directory.Exists(m_root)) return new string[0];
			return Directory.GetFiles(m_root, "*", SearchOption.AllDirectories).Select(f => Path.GetRelativePath(m_root, f).Replace('\\', '/'));
		}
		// Unity's asset paths ignore case; the disk may not.
		internal static string Resolve(string root, string rel)
		{
			string cur = root;
			foreach (var part in rel.Split('/'))
			{
				if (part.Length == 0) continue;
				string next = Path.Combine(cur, part);
				if (!File.Exists(next) && !Directory.Exists(next))
				{
					if (!Directory.Exists(cur)) return null;
					next = Directory.EnumerateFileSystemEntries(cur).FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase));
					if (next == null) return null;
				}
				cur = next;
			}
			return File.Exists(cur) ? cur : null;
		}
	}

	// A bundle's files by relative path; an asset is found by its path or its file name, without extension.
	sealed class BundleSource : AssetSource
	{
		readonly Dictionary<string, Func<byte[]>> m_files = new Dictionary<string, Func<byte[]>>();
		internal BundleSource(string folder)
		{
			foreach (var f in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
			{
				var full = f;
				m_files[Path.GetRelativePath(folder, f).Replace('\\', '/').ToLowerInvariant()] = () => File.ReadAllBytes(full);
			}
		}
		internal BundleSource(byte[] zip)
		{
			using (var z = new ZipArchive(new MemoryStream(zip), ZipArchiveMode.Read))
				foreach (var e in z.Entries)
				{
					if (e.FullName.EndsWith("/")) continue;
					var ms = new MemoryStream();
					using (var s = e.Open()) s.CopyTo(ms);
					var data = ms.ToArray();
					m_files[e.FullName.Replace('\\', '/').ToLowerInvariant()] = () => data;
				}
		}
		protected override byte[] Bytes(string id) { return m_files[id](); }
		protected override string Find(string pathNoExt, string ext)
		{
			string p = pathNoExt.ToLowerInvariant(), leaf = p.Substring(p.LastIndexOf('/') + 1);
			ext = ext.ToLowerInvariant();
			foreach (var kv in m_files)
			{
				if (!kv.Key.EndsWith(ext)) continue;
				if (Matches(kv.Key.Substring(0, kv.Key.Length - ext.Length), p, leaf)) return kv.Key;
			}
			return null;
		}
		// A file's path without extension(s) names the asset asked for by its path or file name.
		static bool Matches(string k, string p, string leaf) { return k == p || k.EndsWith("/" + p) || k.Substring(k.LastIndexOf('/') + 1) == leaf; }
		internal override IEnumerable<string> AllPaths() { return m_files.Keys; }
		// A file of the bundle by its path or file name, without extension(s).
		internal bool Has(string pathNoExt)
		{
			string p = pathNoExt.ToLowerInvariant(), leaf = p.Substring(p.LastIndexOf('/') + 1);
			foreach (var key in m_files.Keys)
			{
				int dot = key.IndexOf('.', key.LastIndexOf('/') + 1);
				if (Matches(dot < 0 ? key : key.Substring(0, dot), p, leaf)) return true;
			}
			return false;
		}
	}
}
