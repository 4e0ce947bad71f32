// Stand-in for Unity (UnityEngine): not the real engine; just enough for the game's code to run outside Unity.
// No clips are played: a state is a name with a length, a tag, a loop flag and animation events (prefab data, see Prefab.cs).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

	public struct AnimatorStateInfo
	{
		internal string m_name, m_tag;
		internal float m_length, m_normalizedTime;
		internal bool m_loop;
		public bool IsName(string name) { return name == m_name || name == "Base Layer." + m_name; }
		public bool IsTag(string tag) { return tag == m_tag; }
		public int fullPathHash { get { return Animator.Hash("Base Layer." + m_name); } }
		public float normalizedTime { get { return m_normalizedTime; } }
		public float length { get { return m_length; } }
		public bool loop { get { return m_loop; } }
	}

	public sealed class Animator : Behaviour
	{
		internal sealed class Event { public float time; public string function; public int intParameter; public float floatParameter; public string stringParameter; }
		internal sealed class State { public float length; public string tag; public bool loop; public string next; public Dictionary<string, string> transitions; public List<Event> events = new List<Event>(); }
		internal sealed class Data : Cloner.IShared
		{
			public readonly Dictionary<string, State> states = new Dictionary<string, State>();
			public readonly Dictionary<string, string> transitions = new Dictionary<string, string>();
			public string defaultState;
		}

		internal static readonly List<Animator> s_all = new List<Animator>();

		[SerializeField] Data m_data = new Data();
		public float speed = 1f;
		public AnimatorUpdateMode updateMode;
		[NonSerialized] readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
		[NonSerialized] readonly HashSet<string> m_triggers = new HashSet<string>();
		[NonSerialized] string m_state, m_pending;
		[NonSerialized] float m_elapsed, m_pendingTime = float.NegativeInfinity;
		[NonSerialized] bool m_fresh = true;

		/// <summary>
		/// Always one layer here. Unity's Animator reports the number of layers in its controller.
		/// </summary>
		public int layerCount { get { return 1; } }
		/// <summary>
		/// Always false, because CrossFade below ignores its duration and switches at the next tick
		/// like Play. In Unity a cross-fade blends over that duration, and this returns true
		/// meanwhile.
		/// </summary>
		public bool IsInTransition(int layerIndex) { return false; }

		public void SetTrigger(string name) { m_triggers.Add(name); }
		public void ResetTrigger(string name) { m_triggers.Remove(name); }
		/// <summary>
		/// Any name is stored and later read back. Unity's Animator warns when its controller has
		/// no parameter of that name, and then stores nothing.
		/// </summary>
		public void SetBool(string name, bool value) { m_bools[name] = value; }
		public bool GetBool(string name) { return m_bools.TryGetValue(name, out var v) && v; }

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { m_pending = stateName; m_pendingTime = normalizedTime; }
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { Play(NameOf(stateNameHash), layer, normalizedTime); }
		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) { Play(stateName, layer, normalizedTimeOffset); }
		public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) { Play(stateHashName, layer, normalizedTimeOffset); }
		public void Rebind() { m_bools.Clear(); m_triggers.Clear(); m_pending = null; m_fresh = true; m_state = null; }
		public void Update(float deltaTime) { Tick(deltaTime); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (m_state == null) Enter(m_data.defaultState, float.NegativeInfinity, false);
			var st = Find(m_state);
			float len = st?.length ?? 0f;
			return new AnimatorStateInfo
			{
				m_name = m_state ?? "", m_tag = st?.tag ?? m_state ?? "", m_length = len, m_loop = st?.loop ?? false,
				m_normalizedTime = len > 0f ? m_elapsed / len : 1f
			};
		}

		internal static int Hash(string s)
		{
			unchecked { int h = (int)2166136261; foreach (char c in s ?? "") h = (h ^ c) * 16777619; return h; }
		}
		string NameOf(int hash)
		{
			foreach (var n in m_data.states.Keys) if (Hash(n) == hash || Hash("Base Layer." + n) == hash) return n;
			if (m_state != null && (Hash(m_state) == hash || Hash("Base Layer." + m_state) == hash)) return m_state;
			return hash.ToString();
		}
		State Find(string name) { return name != null && m_data.states.TryGetValue(name, out var s) ? s : null; }

		// Called by the engine when the animator becomes active again: Unity starts it over from its default state.
		internal void Restart() { m_bools.Clear(); m_triggers.Clear(); m_pending = null; m_state = null; m_fresh = true; }

		internal static void TickAll()
		{
			foreach (var a in s_all.ToArray())
				if (!a.m_destroyed && a.isActiveAndEnabled)
					a.Tick(a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
		}

		void Tick(float dt)
		{
			if (m_state == null) Enter(m_data.defaultState, float.NegativeInfinity, true);
			else if (m_fresh) { m_fresh = false; Fire(float.NegativeInfinity, m_elapsed); }
			if (m_pending != null) { var p = m_pending; m_pending = null; Enter(p, m_pendingTime, true); }
			if (!Transit(Find(m_state)?.transitions)) Transit(m_data.transitions);   // the state's own, then AnyState's
			float before = m_elapsed;
			m_elapsed += dt * speed;
			Fire(before, m_elapsed);
			var cur = Find(m_state);
			if (cur?.next != null && !cur.loop && m_elapsed >= cur.length) Enter(cur.next, float.NegativeInfinity, true);   // exit-time transition
		}

		bool Transit(Dictionary<string, string> transitions)
		{
			if (transitions != null)
				foreach (var kv in transitions)
				{
					bool neg = kv.Key.StartsWith("!");
					string name = neg ? kv.Key.Substring(1) : kv.Key;
					bool hit = !neg && m_triggers.Remove(name);
					if (!hit && m_bools.TryGetValue(name, out var b) && b != neg && m_state != kv.Value) hit = true;
					if (hit) { Enter(kv.Value, float.NegativeInfinity, true); return true; }
				}
			return false;
		}

		void Enter(string state, float normalizedTime, bool fire)
		{
			m_state = state ?? "";
			var st = Find(m_state);
			float len = st?.length ?? 0f;
			m_elapsed = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * len;
			m_fresh = !fire;
			if (fire) Fire(float.NegativeInfinity, m_elapsed);
		}

		// Fires the current state's events whose time lies in (from, to]; a looping state repeats them every length.
		void Fire(float from, float to)
		{
			var st = Find(m_state);
			if (st == null || st.events.Count == 0) return;
			string state = m_state;
			int loops = st.loop && st.length > 0f ? Math.Min(100, (int)Math.Floor(to / st.length)) : 0;
			for (int k = 0; k <= loops; k++)
				foreach (var ev in st.events)
				{
					float t = ev.time + k * st.length;
					if (t > from && t <= to) Send(ev);
					if (m_state != state || m_destroyed) return;
				}
		}

		void Send(Event ev)
		{
			foreach (var c in gameObject.m_components.ToArray())
			{
				if (!(c is MonoBehaviour) || IsNull(c)) continue;
				MethodInfo m = Engine.FindMethodForArg(c.GetType(), ev.function, null);
				// A component without a matching method is skipped silently. Unity logs an error
				// that the animation event has no receiver.
				if (m == null) continue;
				var ps = m.GetParameters();
				object arg = null;
				if (ps.Length == 1)
				{
					var t = ps[0].ParameterType;
					if (t == typeof(string)) arg = ev.stringParameter ?? "";
					else if (t == typeof(float)) arg = ev.floatParameter;
					else if (t == typeof(int)) arg = ev.intParameter;
					else if (t.IsEnum) arg = Enum.ToObject(t, ev.intParameter);
					else if (t.IsValueType) arg = Activator.CreateInstance(t);
				}
				Engine.SafeInvoke(c, m, ps.Length == 0 ? null : new[] { arg });
			}
		}

		// Reads the "fields" object of an Animator in a prefab (format in Prefab.cs).
		internal void Load(JsonElement f)
		{
			m_data = new Data();
			if (f.TryGetProperty("defaultState", out var d)) m_data.defaultState = d.GetString();
			if (f.TryGetProperty("speed", out var sp)) speed = sp.GetSingle();
			if (f.TryGetProperty("transitions", out var tr))
				foreach (var p in tr.EnumerateObject()) m_data.transitions[p.Name] = p.Value.GetString();
			if (f.TryGetProperty("states", out var ss))
				foreach (var p in ss.EnumerateObject())
				{
					// A state with no "tag" property takes its own name as tag, so
					// IsTag(stateName) is true here. In Unity a state's tag is empty unless one is
					// set.
					var st = new State { tag = p.Name };
					if (p.Value.TryGetProperty("length", out var l)) st.length = l.GetSingle();
					if (p.Value.TryGetProperty("tag", out var tg)) st.tag = tg.GetString();
					if (p.Value.TryGetProperty("loop", out var lp)) st.loop = lp.GetBoolean();
					if (p.Value.TryGetProperty("next", out var nx)) st.next = nx.GetString();
					if (p.Value.TryGetProperty("transitions", out var str))
						foreach (var q in str.EnumerateObject()) (st.transitions ??= new Dictionary<string, string>())[q.Name] = q.Value.GetString();
					if (p.Value.TryGetProperty("events", out var evs))
						foreach (var e in evs.EnumerateArray())
							st.events.Add(new Event
							{
								time = e.TryGetProperty("time", out var t) ? t.GetSingle() : 0f,
								function = e.GetProperty("function").GetString(),
								intParameter = e.TryGetProperty("int", out var i) ? i.GetInt32() : 0,
								floatParameter = e.TryGetProperty("float", out var fl) ? fl.GetSingle() : 0f,
								stringParameter = e.TryGetProperty("string", out var s) ? s.GetString() : ""
							});
					st.events.Sort((a, b) => a.time.CompareTo(b.time));
					m_data.states[p.Name] = st;
				}
			if (m_data.defaultState == null) foreach (var k in m_data.states.Keys) { m_data.defaultState = k; break; }
			m_state = null;
		}
	}
}
