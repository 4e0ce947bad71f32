// Stand-in for Unity (UnityEngine): not the real engine; just enough for the game's code to run outside Unity.
// Prefabs are JSON object trees (Unity's own prefab files are not read). Format, every key optional:
// { "name": "Root", "active": true, "layer": 0, "tag": "Untagged",
//   "position": [0,0,0], "rotation": [0,0,0] (euler; 4 numbers = quaternion x,y,z,w), "scale": [1,1,1],   (all local)
//   "components": [ { "type": "Ns.ClassName" (full name, else simple name), "enabled": true,
//       "fields": { "m_count": 3, "m_kind": "Large" (enum by name or number), "m_pos": [1,2,0] (Vector2/3/4, Color,
//                   Rect: ctor arguments), "m_list": [1,2] (array or List<T>), "m_data": { "x": 1 } (nested
//                   [Serializable] class/struct), "m_label": { "ref": "Child/Label" } (object of this tree by path
//                   from the root, "." = root: GameObject, Transform or the field type's component on it),
//                   "m_prefab": { "resource": "Prefabs/Foo" } (Resources.Load with the field type),
//                   "m_tex": { "asset": "Assets/Foo/Bar.png" } (from a loaded AssetBundle, see AssetBundle.cs) } } ],
//       (a field name may also be a public writable property)
//   "children": [ { ...same shape... } ] }
// An Animator's "fields": { "defaultState": "In", "speed": 1, "states": { "In": { "length": 0.5, "tag": "In",
//   "loop": false, "next": "Stay" (entered when the state ends), "transitions": { ...same as below, checked only
//   while this state is current, before the global ones }, "events": [ { "time": 0.5, "function": "OnOpened",
//   "int": 0, "float": 0, "string": "" } ] } },
//   "transitions": { "trigger or bool": "State", "!bool": "State when the bool is false" } (from any state) }
// A ScriptableObject file is the JSON object of its fields (or { "fields": {...} }); "m_Script" (or "type") may name its own subclass.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
	static class Prefab
	{
		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Builds a template (not live: no Awake/Start, not found by Find) from prefab JSON text.
		internal static GameObject Read(string json, string defaultName)
		{
			using (var doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
			{
				var pending = new List<KeyValuePair<Component, JsonElement>>();
				var root = Build(doc.RootElement, null, defaultName, pending);
				foreach (var p in pending)
				{
					try
					{
						if (p.Key is Animator an) an.Load(p.Value);
						else foreach (var f in p.Value.EnumerateObject()) SetMember(p.Key, f.Name, f.Value, root);
					}
					catch (Exception e) { Debug.LogError("Prefab '" + defaultName + "': fields of " + p.Key.GetType().Name + ": " + e.Message); }
				}
				foreach (var c in root.GetComponentsInChildren<Component>(true)) Cloner.FillNulls(c, 0);
				return root;
			}
		}

		static GameObject Build(JsonElement e, Transform parent, string defaultName, List<KeyValuePair<Component, JsonElement>> pending)
		{
			var go = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : defaultName, false);
			if (e.TryGetProperty("active", out var a)) go.m_activeSelf = a.GetBoolean();
			if (e.TryGetProperty("layer", out var l)) go.layer = l.GetInt32();
			if (e.TryGetProperty("tag", out var tg)) go.tag = tg.GetString();
			var t = go.transform;
			if (e.TryGetProperty("position", out var p)) t.localPosition = (Vector3)Convert(p, typeof(Vector3), null);
			if (e.TryGetProperty("rotation", out var r)) t.localRotation = (Quaternion)Convert(r, typeof(Quaternion), null);
			if (e.TryGetProperty("scale", out var s)) t.localScale = (Vector3)Convert(s, typeof(Vector3), null);
			if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
			var claimed = new HashSet<Component>();
			if (e.TryGetProperty("components", out var cs))
				foreach (var c in cs.EnumerateArray())
				{
					string tn = c.GetProperty("type").GetString();
					var type = FindType(tn);
					if (type == null || !typeof(Component).IsAssignableFrom(type)) { Debug.LogWarning("Prefab: unknown component type " + tn); continue; }
					var auto = type == typeof(Transform) ? t : go.m_components.FirstOrDefault(x => x.GetType() == type && !claimed.Contains(x));
					var comp = auto ?? go.AddComponent(type);
					claimed.Add(comp);
					if (c.TryGetProperty("enabled", out var en) && comp is Behaviour b) b.m_enabled = en.GetBoolean();
					if (c.TryGetProperty("fields", out var f)) pending.Add(new KeyValuePair<Component, JsonElement>(comp, f.Clone()));
				}
			if (e.TryGetProperty("children", out var ch))
				foreach (var c in ch.EnumerateArray()) Build(c, t, "GameObject", pending);
			return go;
		}

		// Component and ScriptableObject types by full name, else by simple name; assemblies not loaded yet are loaded from references.
		internal static Type FindType(string name)
		{
			lock (s_types)
			{
				if (s_types.TryGetValue(name, out var t)) return t;
				for (int attempt = 0; attempt < 2 && t == null; attempt++)
				{
					if (attempt == 1)
						foreach (var a in AppDomain.CurrentDomain.GetAssemblies().ToArray())
							foreach (var r in a.GetReferencedAssemblies())
								try { Assembly.Load(r); } catch (Exception) { }
					var asms = AppDomain.CurrentDomain.GetAssemblies();
					foreach (var a in asms) if ((t = a.GetType(name)) != null) break;
					if (t == null)
						foreach (var a in asms)
						{
							if (a.IsDynamic) continue;
							Type[] types;
							try { types = a.GetTypes(); } catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(x => x != null).ToArray(); }
							t = types.FirstOrDefault(x => (typeof(Component).IsAssignableFrom(x) || typeof(ScriptableObject).IsAssignableFrom(x)) && (x.Name == name || x.FullName.Replace('+', '.') == name));
							if (t != null) break;
						}
				}
				return s_types[name] = t;
			}
		}

		internal static void Fill(object target, JsonElement fields)
		{
			if (fields.TryGetProperty("fields", out var inner) && inner.ValueKind == JsonValueKind.Object) fields = inner;
			foreach (var f in fields.EnumerateObject()) if (f.Name != "m_Script" && f.Name != "type") SetMember(target, f.Name, f.Value, null);
		}

		static void SetMember(object target, string name, JsonElement v, GameObject root)
		{
			for (var t = target.GetType(); t != null; t = t.BaseType)
			{
				var fi = t.GetField(name, Inst);
				if (fi != null && !fi.IsStatic) { fi.SetValue(target, Convert(v, fi.FieldType, root)); return; }
			}
			var pi = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
			if (pi != null && pi.CanWrite) { pi.SetValue(target, Convert(v, pi.PropertyType, root)); return; }
			Debug.LogWarning("Prefab: no field '" + name + "' in " + target.GetType().FullName);
		}

		// Converts a JSON value to a field's type (see the format at the top of this file).
		static object Convert(JsonElement v, Type t, GameObject root)
		{
			if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ToString();
			if (t == typeof(bool)) return v.ValueKind == JsonValueKind.Number ? v.GetDouble() != 0 : v.GetBoolean();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
			if (t.IsPrimitive || t == typeof(decimal))
				return v.ValueKind == JsonValueKind.String ? System.Convert.ChangeType(v.GetString(), t, System.Globalization.CultureInfo.InvariantCulture)
					: t == typeof(long) || t == typeof(ulong) ? System.Convert.ChangeType(v.GetDecimal(), t) : System.Convert.ChangeType(v.GetDouble(), t);
			if (typeof(Object).IsAssignableFrom(t))
			{
				if (v.ValueKind != JsonValueKind.Object) return null;
				if (v.TryGetProperty("resource", out var res)) return Resources.Load(res.GetString(), t);
				if (v.TryGetProperty("asset", out var ap))
				{
					var asset = AssetBundle.FindLoaded(ap.GetString(), t);
					if (asset == null) Debug.LogWarning("Prefab: no loaded AssetBundle holds '" + ap.GetString() + "'");
					return asset;
				}
				if (v.TryGetProperty("ref", out var rf) && root != null)
				{
					var tr = rf.GetString() == "." ? root.transform : root.transform.Find(rf.GetString());
					if (tr == null) { Debug.LogWarning("Prefab: no object at '" + rf.GetString() + "' under " + root.name); return null; }
					if (t.IsAssignableFrom(typeof(GameObject))) return tr.gameObject;
					return tr.gameObject.GetComponent(t);
				}
				return null;
			}
			if (t == typeof(Quaternion) && v.ValueKind == JsonValueKind.Array && v.GetArrayLength() == 3)
				return Quaternion.Euler(v[0].GetSingle(), v[1].GetSingle(), v[2].GetSingle());
			if (t.IsArray)
			{
				var items = v.EnumerateArray().ToList();
				var arr = Array.CreateInstance(t.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) arr.SetValue(Convert(items[i], t.GetElementType(), root), i);
				return arr;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (var item in v.EnumerateArray()) list.Add(Convert(item, t.GetGenericArguments()[0], root));
				return list;
			}
			if (v.ValueKind == JsonValueKind.Array)
			{
				var nums = v.EnumerateArray().ToList();
				var ctor = t.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == nums.Count && c.GetParameters().All(p => p.ParameterType.IsPrimitive));
				if (ctor == null) throw new FormatException("no way to make " + t.Name + " from " + v);
				var ps = ctor.GetParameters();
				return ctor.Invoke(nums.Select((x, i) => System.Convert.ChangeType(x.GetDouble(), ps[i].ParameterType)).ToArray());
			}
			if (v.ValueKind == JsonValueKind.Object)
			{
				object o = Cloner.New(t);
				foreach (var f in v.EnumerateObject()) SetMember(o, f.Name, f.Value, root);
				return o;
			}
			throw new FormatException("no way to make " + t.Name + " from " + v);
		}
	}

	// Instantiate: clones an object tree like Unity, then copies serialized fields with references inside the tree remapped.
	static class Cloner
	{
		static readonly Assembly s_stubs = typeof(Object).Assembly;
		internal interface IShared { }   // read-only data that clones share (an Animator's states)

		internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Tuple<Vector3, Quaternion> pose)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (srcGo == null)
			{
				var copy = (Object)New(original.GetType());
				CopyFields(original, copy, map, 0);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var pairs = new List<KeyValuePair<Component, Component>>();
			var root = CloneTree(srcGo, null, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map, 0);
			root.name = srcGo.name + "(Clone)";
			var t = root.transform;
			Vector3 wp = srcGo.transform.position; Quaternion wr = srcGo.transform.rotation;
			if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
			if (pose != null) { t.position = pose.Item1; t.rotation = pose.Item2; }
			else if (parent == null || worldSpace) { t.position = wp; t.rotation = wr; }
			if (parent == null || parent.gameObject.m_live) Engine.GoLive(root);
			return original is GameObject ? (Object)root : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.name, false) { layer = src.layer, tag = src.tag };
			go.m_activeSelf = src.m_activeSelf;
			map[src] = go; map[src.transform] = go.transform;
			var t = go.transform;
			t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
			if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
			foreach (var c in src.m_components)
			{
				if (c is Transform || Object.IsNull(c)) continue;
				var cc = (Component)New(c.GetType());
				cc.m_gameObject = go;
				go.m_components.Add(cc);
				if (c is Behaviour b) ((Behaviour)cc).m_enabled = b.m_enabled;
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (var ch in src.transform.m_children) CloneTree(ch.m_gameObject, t, map, pairs);
			return go;
		}

		// A new instance running its constructor (field initializers); with no parameterless one, the shortest
		// constructor with default arguments, else an uninitialized object.
		internal static object New(Type t)
		{
			if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				try { return Activator.CreateInstance(t, true); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return RuntimeHelpers.GetUninitializedObject(t); }
			}
			foreach (var c in t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).OrderBy(c => c.GetParameters().Length))
				try { return c.Invoke(c.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray()); }
				catch (Exception) { }
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		// Unity never leaves a serialized string, array, list or [Serializable] class field of a loaded prefab null.
		internal static void FillNulls(object o, int depth)
		{
			if (depth > 5) return;
			for (var t = o.GetType(); t != null && t.Assembly != s_stubs && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f) || f.GetValue(o) != null) continue;
					var ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(o, "");
					else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
					else if (ft.IsClass && ft.IsSerializable && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft) && !typeof(IDictionary).IsAssignableFrom(ft))
					{
						var v = New(ft);
						f.SetValue(o, v);
						FillNulls(v, depth + 1);
					}
				}
		}

		// Unity's rule: public or [SerializeField], not static/readonly/[NonSerialized]; for the stand-ins' own types,
		// auto-property backing fields too (their state is what Unity would serialize natively).
		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || f.IsLiteral) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) return true;
			return f.DeclaringType.Assembly == s_stubs && f.Name.EndsWith(">k__BackingField");
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f)) continue;
					if (CloneValue(f.GetValue(src), f.FieldType, map, depth, out var v)) f.SetValue(dst, v);
				}
		}

		static bool CloneValue(object v, Type declared, Dictionary<object, object> map, int depth, out object result)
		{
			result = v;
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return true;
			if (v is Object uo) { if (map.TryGetValue(uo, out var m)) result = m; return true; }
			if (v is IShared) return true;
			if (depth > 10) return false;
			var t = v.GetType();
			if (v is Array a)
			{
				var r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) if (CloneValue(a.GetValue(i), t.GetElementType(), map, depth + 1, out var e)) r.SetValue(e, i);
				result = r; return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var r = (IList)Activator.CreateInstance(t);
				foreach (var item in (IList)v) r.Add(CloneValue(item, t.GetGenericArguments()[0], map, depth + 1, out var e) ? e : null);
				result = r; return true;
			}
			if (t.IsValueType) { if (t.Assembly == s_stubs || t.IsPrimitive) return true; }
			else if (!t.IsSerializable && t.Assembly != s_stubs) return false;
			if (typeof(IDictionary).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
			var copy = t.IsValueType ? v : New(t);
			if (t.IsValueType) copy = RuntimeHelpers.GetObjectValue(v);
			CopyFields(v, copy, map, depth + 1);
			result = copy; return true;
		}
	}
}
