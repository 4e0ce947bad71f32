// Stand-in for Unity (UnityEngine): not the real engine; just enough for the game's code to run outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_predicate;
		public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }
		public override bool keepWaiting { get { return m_predicate(); } }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_predicate;
		public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
		public override bool keepWaiting { get { return !m_predicate(); } }
	}

	/// <summary>
	/// Time.realtimeSinceStartup here is the sum of the stepped frame times, so this waits on
	/// simulated seconds, not on wall-clock time as in Unity.
	/// </summary>
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float m_seconds;
		float m_until = -1f;
		public WaitForSecondsRealtime(float time) { m_seconds = time; }
		public override bool keepWaiting
		{
			get
			{
				if (m_until < 0f) m_until = Time.realtimeSinceStartup + m_seconds;
				if (Time.realtimeSinceStartup < m_until) return true;
				m_until = -1f;
				return false;
			}
		}
	}

	/// <summary>
	/// Unlike Unity's AsyncOperation, this one has no completed event, allowSceneActivation or
	/// priority.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done;
		internal float m_progress;
		public bool isDone { get { return m_done; } }
		public float progress { get { return m_done ? 1f : m_progress; } }
		internal void FinishNextFrame(Action work)
		{
			Engine.NextFrame(() => { try { work?.Invoke(); } finally { m_done = true; } });
		}
	}

	// A running coroutine: a stack of enumerators (a yielded IEnumerator runs as a nested routine) and what it waits on.
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Phase { Update, EndOfFrame }
		enum Wait { Frame, Seconds, EndOfFrame, Routine, Async }

		static readonly List<Coroutine> s_all = new List<Coroutine>();
		static bool s_inEndOfFrame;

		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_methodName;
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		readonly List<Coroutine> m_waiters = new List<Coroutine>();
		bool m_done;
		Wait m_wait;
		int m_frame;
		float m_until;
		AsyncOperation m_async;

		Coroutine() { }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) { Debug.LogError("Coroutine couldn't be started: routine is null"); return null; }
			if (Object.IsNull(owner) || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner?.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_owner = owner, m_routine = routine, m_methodName = methodName };
			co.m_stack.Push(routine);
			owner.m_coroutines.Add(co);
			s_all.Add(co);
			co.Advance();
			return co;
		}

		void Advance()
		{
			while (!m_done)
			{
				var top = m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e, m_owner); Stop(); return; }
				if (m_done) return;
				if (!more)
				{
					m_stack.Pop();
					if (m_stack.Count == 0) { Finish(); return; }
					continue;
				}
				if (!Hold(top.Current)) return;
			}
		}

		// Records what the routine waits on; true when it may go on at once.
		bool Hold(object y)
		{
			m_frame = Time.frameCount;
			switch (y)
			{
				case WaitForSeconds w: m_wait = Wait.Seconds; m_until = Time.time + w.m_Seconds; return false;
				case WaitForEndOfFrame _: m_wait = Wait.EndOfFrame; if (!s_inEndOfFrame) m_frame--; return false;
				case Coroutine c:
					if (c.m_done) return true;
					m_wait = Wait.Routine; c.m_waiters.Add(this); return false;
				case AsyncOperation a: m_wait = Wait.Async; m_async = a; return false;
				case IEnumerator e: m_stack.Push(e); return true;
				default: m_wait = Wait.Frame; return false;
			}
		}

		bool Ready(Phase phase)
		{
			if (m_frame >= Time.frameCount) return false;
			switch (m_wait)
			{
				case Wait.EndOfFrame: return phase == Phase.EndOfFrame;
				case Wait.Frame: return phase == Phase.Update;
				case Wait.Seconds: return phase == Phase.Update && Time.time >= m_until;
				case Wait.Async: return phase == Phase.Update && m_async.isDone;
				default: return false;
			}
		}

		void Finish()
		{
			Stop();
			foreach (var w in m_waiters.ToArray()) if (!w.m_done) w.Advance();
		}

		internal void Stop()
		{
			if (m_done) return;
			m_done = true;
			s_all.Remove(this);
			m_owner.m_coroutines.Remove(this);
		}

		internal static void StepAll(Phase phase)
		{
			s_inEndOfFrame = phase == Phase.EndOfFrame;
			foreach (var co in s_all.ToArray())
				if (!co.m_done && co.Ready(phase)) co.Advance();
			s_inEndOfFrame = false;
		}
		internal static void Clear() { s_all.Clear(); }
	}
}
