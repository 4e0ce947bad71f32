// Stand-in for Unity (UnityEngine): not the real engine; just enough for the game's code to run outside Unity.
// Engine is the stand-in's own frame loop (no Unity counterpart): Step runs one frame the way Unity orders it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> s_startQueue = new List<MonoBehaviour>();
		static readonly List<Object> s_destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<float, Action>> s_timers = new List<KeyValuePair<float, Action>>();
		static readonly List<Action> s_nextFrame = new List<Action>();
		static readonly Dictionary<(Type, string, Type), MethodInfo> s_methods = new Dictionary<(Type, string, Type), MethodInfo>();
		static string s_projectRoot;
		internal static bool s_quit;

		public static string ProjectRoot
		{
			get
			{
				if (s_projectRoot == null)
					foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
						for (var d = new DirectoryInfo(start); d != null && s_projectRoot == null; d = d.Parent)
							if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Resources"))) s_projectRoot = d.FullName;
				return s_projectRoot ?? Directory.GetCurrentDirectory();
			}
			set { s_projectRoot = value; }
		}

		static int s_pendingIO;

		// Network I/O runs on real threads: while any is in flight, frames are paced at real time (as on a device),
		// so the game's own timeouts measure real seconds.
		public static void RunIO(Func<System.Threading.Tasks.Task> io)
		{
			System.Threading.Interlocked.Increment(ref s_pendingIO);
			System.Threading.Tasks.Task.Run(async () => { try { await io(); } finally { System.Threading.Interlocked.Decrement(ref s_pendingIO); } });
		}

		/// <summary>
		/// The frame length is a fixed 1/60 s whatever Application.targetFrameRate says, while
		/// Unity's deltaTime follows the real frame time.
		/// </summary>
		public static void Step() { Step(1f / 60f); }
		/// <summary>
		/// Each frame runs Update, coroutines, animators, LateUpdate and end-of-frame coroutines.
		/// FixedUpdate, OnGUI and physics messages are never sent, unlike in Unity.
		/// </summary>
		public static void Step(float dt)
		{
			var wait = System.Diagnostics.Stopwatch.StartNew();
			while (s_pendingIO > 0 && wait.Elapsed.TotalSeconds < dt) System.Threading.Thread.Sleep(1);
			Time.Advance(dt);
			Input.NextFrame();
			RunDue();
			RunStarts();
			foreach (var mb in s_behaviours.ToArray())
				if (mb.m_started && mb.isActiveAndEnabled && !mb.m_destroyed) Call(mb, "Update");
			Coroutine.StepAll(Coroutine.Phase.Update);
			Animator.TickAll();
			FlushDestroy();
			foreach (var mb in s_behaviours.ToArray())
				if (mb.m_started && mb.isActiveAndEnabled && !mb.m_destroyed) Call(mb, "LateUpdate");
			FlushDestroy();
			Coroutine.StepAll(Coroutine.Phase.EndOfFrame);
			FlushDestroy();
		}

		public static bool Run(Func<bool> until, int maxFrames)
		{
			for (int i = 0; i < maxFrames && !s_quit; i++)
			{
				if (until != null && until()) return true;
				Step();
			}
			return until != null && until();
		}

		public static void Reset()
		{
			foreach (var go in s_objects.ToArray()) if (go.transform.m_parent == null) DestroyNow(go);
			s_objects.Clear(); s_behaviours.Clear(); s_startQueue.Clear(); s_destroyQueue.Clear();
			s_timers.Clear(); s_nextFrame.Clear();
			Coroutine.Clear();
			Animator.s_all.Clear();
			Time.Reset();
			Application.targetFrameRate = 30;
			s_quit = false;
			PlayerPrefs.s_data = null;
			Resources.Reset();
			AssetBundle.Reset();
			SceneManagement.SceneManager.s_active = "";
		}

		internal static IEnumerable<GameObject> LiveObjects() { return s_objects.ToArray(); }
		internal static void Register(GameObject go) { go.m_live = true; s_objects.Add(go); }
		internal static void Schedule(float time, Action a) { s_timers.Add(new KeyValuePair<float, Action>(time, a)); }
		internal static void NextFrame(Action a) { s_nextFrame.Add(a); }

		static void RunDue()
		{
			var now = s_nextFrame.ToArray(); s_nextFrame.Clear();
			foreach (var a in now) Safe(a);
			foreach (var t in s_timers.ToArray())
				if (t.Key <= Time.time) { s_timers.Remove(t); Safe(t.Value); }
		}
		static void Safe(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }

		// ---- lifecycle ----
		internal static void ComponentAdded(Component c)
		{
			if (c is Animator an && c.gameObject.m_live) Track(an);
			if (!(c is MonoBehaviour mb) || !c.gameObject.m_live) return;
			s_behaviours.Add(mb);
			s_startQueue.Add(mb);
			if (c.gameObject.activeInHierarchy) Wake(mb);
		}
		static void Track(Animator an) { if (!Animator.s_all.Contains(an)) Animator.s_all.Add(an); }

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.m_awoken) { mb.m_awoken = true; Call(mb, "Awake"); }
			if (mb.m_enabled && !mb.m_onEnabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy) { mb.m_onEnabled = true; Call(mb, "OnEnable"); }
		}
		static void Sleep(MonoBehaviour mb)
		{
			if (mb.m_onEnabled) { mb.m_onEnabled = false; Call(mb, "OnDisable"); }
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.gameObject.m_live || mb.m_destroyed || !mb.m_awoken || !mb.gameObject.activeInHierarchy) return;
			if (mb.m_enabled) Wake(mb); else Sleep(mb);
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (!go.m_live) return;
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			var list = new List<GameObject> { go };
			foreach (var ch in go.transform.m_children.ToArray()) Gather(ch.m_gameObject, list);
			foreach (var g in list)
				foreach (var c in g.m_components.ToArray())
				{
					if (c is Animator an && now) an.Restart();
					if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
					if (now) { if (g.activeInHierarchy) Wake(mb); }
					else { Sleep(mb); mb.StopAllCoroutines(); }
				}
		}
		static void Gather(GameObject go, List<GameObject> list)
		{
			if (!go.m_activeSelf) return;
			list.Add(go);
			foreach (var ch in go.transform.m_children.ToArray()) Gather(ch.m_gameObject, list);
		}

		// Activates a freshly built live tree (Instantiate): Awake/OnEnable for every behaviour, Start queued.
		internal static void GoLive(GameObject root)
		{
			var all = new List<GameObject>();
			void Walk(GameObject g) { all.Add(g); foreach (var ch in g.transform.m_children) Walk(ch.m_gameObject); }
			Walk(root);
			foreach (var g in all)
			{
				Register(g);
				foreach (var c in g.m_components)
				{
					if (c is Animator an) Track(an);
					if (c is MonoBehaviour mb) { s_behaviours.Add(mb); s_startQueue.Add(mb); }
				}
			}
			foreach (var g in all)
				if (g.activeInHierarchy)
					foreach (var c in g.m_components.ToArray())
						if (c is MonoBehaviour mb && !mb.m_destroyed && g.activeInHierarchy) Wake(mb);
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 20 && s_startQueue.Count > 0; pass++)
			{
				bool any = false;
				foreach (var mb in s_startQueue.ToArray())
				{
					if (mb.m_destroyed || mb.m_started) { s_startQueue.Remove(mb); continue; }
					if (!mb.isActiveAndEnabled) continue;
					mb.m_started = true; any = true;
					s_startQueue.Remove(mb);
					Call(mb, "Start");
				}
				if (!any) break;
			}
		}

		// ---- destruction ----
		internal static void QueueDestroy(Object o) { if (!s_destroyQueue.Contains(o)) s_destroyQueue.Add(o); }
		static void FlushDestroy()
		{
			while (s_destroyQueue.Count > 0)
			{
				var o = s_destroyQueue[0];
				s_destroyQueue.RemoveAt(0);
				if (!Object.IsNull(o)) DestroyNow(o);
			}
		}
		internal static void DestroyNow(Object o)
		{
			if (o is GameObject go)
			{
				bool was = go.activeInHierarchy;
				var list = new List<GameObject>();
				void Walk(GameObject g) { list.Add(g); foreach (var ch in g.transform.m_children) Walk(ch.m_gameObject); }
				Walk(go);
				if (was && go.m_live)
					foreach (var g in list)
						if (g.activeInHierarchy)
							foreach (var c in g.m_components.ToArray()) if (c is MonoBehaviour mb) { Sleep(mb); mb.StopAllCoroutines(); }
				go.transform.m_parent?.m_children.Remove(go.transform);
				go.transform.m_parent = null;
				foreach (var g in list)
				{
					foreach (var c in g.m_components.ToArray()) DestroyComponent(c);
					s_objects.Remove(g);
					g.m_destroyed = true;
				}
			}
			else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb) { Sleep(mb); mb.StopAllCoroutines(); }
				DestroyComponent(c);
				c.gameObject?.m_components.RemoveAll(x => ReferenceEquals(x, c));
			}
			else o.m_destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c.m_destroyed) return;
			if (c is MonoBehaviour mb)
			{
				mb.StopAllCoroutines();
				if (mb.m_awoken && c.gameObject.m_live) Call(mb, "OnDestroy");
				s_behaviours.Remove(mb);
				s_startQueue.Remove(mb);
			}
			if (c is Animator an) Animator.s_all.Remove(an);
			c.m_destroyed = true;
		}

		// ---- application events (called by the host) ----
		public static void SendApplicationPause(bool paused)
		{
			foreach (var mb in s_behaviours.ToArray()) if (mb.isActiveAndEnabled) Call(mb, "OnApplicationPause", paused);
		}
		internal static void SendApplicationQuit()
		{
			foreach (var mb in s_behaviours.ToArray()) Call(mb, "OnApplicationQuit");
		}

		// ---- reflection ----
		static void Call(MonoBehaviour mb, string name, params object[] args)
		{
			var m = FindMethodForArg(mb.GetType(), name, args.Length > 0 ? args[0] : null);
			if (m != null && m.GetParameters().Length == args.Length) SafeInvoke(mb, m, args.Length == 0 ? null : args);
		}
		// The method Unity would call by name: most-derived first, private too; with an argument, a one-parameter
		// method taking it is preferred, else a parameterless one (and the other way round without an argument).
		internal static MethodInfo FindMethodForArg(Type type, string name, object arg)
		{
			var key = (type, name, arg?.GetType());
			if (s_methods.TryGetValue(key, out var found)) return found;
			MethodInfo best = null, other = null;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && best == null; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					var ps = m.GetParameters();
					if (ps.Length == 0) { if (arg == null) { best = m; break; } other = other ?? m; }
					else if (ps.Length == 1)
					{
						if (arg != null && ps[0].ParameterType.IsInstanceOfType(arg)) { best = m; break; }
						if (arg == null) other = other ?? m;
					}
				}
			best = best ?? other;
			s_methods[key] = best;
			return best;
		}
		internal static void SafeInvoke(Component target, MethodInfo m, object[] args)
		{
			try
			{
				var r = m.Invoke(target, args);
				if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target); }
			catch (Exception e) { Debug.LogException(e, target); }
		}
	}

	public static class Time
	{
		static float s_timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// In Unity this is wall-clock time that keeps running even while paused. Here it is only
		/// the sum of the stepped frame times, the same as unscaledTime.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get; private set; }
		public static float timeScale { get { return s_timeScale; } set { s_timeScale = Math.Max(0f, value); } }
		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * s_timeScale;
			time += deltaTime;
			unscaledTime += dt;
		}
		internal static void Reset() { s_timeScale = 1f; deltaTime = unscaledDeltaTime = time = unscaledTime = 0f; frameCount = 0; }
	}
}
