// Stand-in for CRI ADX2 (CriAtom, CriAtomEx, CriAtomExCategory, CriAtomSource, CriAtomExPlayback, CriWareInitializer): no audio; cue sheets by name, playbacks with a simulated status.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps cue sheets in a static table by name and gives each play a voice whose status follows real
/// time alone, with no sound. IsInitialized always gives true here, while the real initializer
/// gives false until the library is set up.
/// </summary>
public class CriWareInitializer : MonoBehaviour
{
	public static bool IsInitialized() { return true; }
}

public class CriAtomCueSheet
{
	public string name;
	public string acbFile;
	public string awbFile;
}

public static class CriAtom
{
	static readonly Dictionary<string, CriAtomCueSheet> s_cueSheets = new Dictionary<string, CriAtomCueSheet>();

	public static CriAtomCueSheet AddCueSheet(string name, string acbFile, string awbFile, object binder = null)
	{
		var sheet = new CriAtomCueSheet { name = name, acbFile = acbFile, awbFile = awbFile };
		s_cueSheets[name] = sheet;
		return sheet;
	}

	public static CriAtomCueSheet GetCueSheet(string name)
	{
		CriAtomCueSheet sheet;
		return name != null && s_cueSheets.TryGetValue(name, out sheet) ? sheet : null;
	}

	public static void RemoveCueSheet(string name) { s_cueSheets.Remove(name); }
}

public static class CriAtomEx
{
	public enum ResumeMode { AllPlayback, PausedPlayback, PreparedPlayback }
}

public static class CriAtomExCategory
{
	static readonly Dictionary<int, float> s_volumes = new Dictionary<int, float>();
	static readonly HashSet<int> s_muted = new HashSet<int>();

	public static void SetVolume(int id, float volume) { s_volumes[id] = volume; }
	public static float GetVolume(int id) { float v; return s_volumes.TryGetValue(id, out v) ? v : 1f; }
	public static void Mute(int id, bool mute) { if (mute) s_muted.Add(id); else s_muted.Remove(id); }
	public static bool IsMuted(int id) { return s_muted.Contains(id); }
}

// One sounding cue: preparing for a moment, then playing for a fixed simulated length (a loop never ends).
internal sealed class CriAtomVoice
{
	const float PrepSeconds = 0.05f;
	/// <summary>
	/// Every cue reports Prep for 0.05 s and then Playing until 1.05 s of unpaused time, whatever
	/// its real length. The real library follows the actual audio instead.
	/// </summary>
	const float CueSeconds = 1.0f;

	readonly float m_start = Time.realtimeSinceStartup;
	readonly bool m_loop;
	float m_pausedAt = -1f;
	float m_pausedTotal;
	bool m_stopped;

	public CriAtomVoice(bool loop) { m_loop = loop; }

	public bool paused { get { return m_pausedAt >= 0f; } }
	float elapsed { get { return (paused ? m_pausedAt : Time.realtimeSinceStartup) - m_start - m_pausedTotal; } }
	public bool stopped { get { return m_stopped; } }
	public bool ended { get { return m_stopped || (!m_loop && elapsed >= PrepSeconds + CueSeconds); } }
	public bool preparing { get { return !ended && elapsed < PrepSeconds; } }

	public void SetPaused(bool on)
	{
		if (on && !paused) m_pausedAt = Time.realtimeSinceStartup;
		else if (!on && paused) { m_pausedTotal += Time.realtimeSinceStartup - m_pausedAt; m_pausedAt = -1f; }
	}

	public void Stop() { m_stopped = true; }
}

public struct CriAtomExPlayback
{
	public enum Status { Prep = 1, Playing, Removed }

	readonly CriAtomVoice m_voice;

	internal CriAtomExPlayback(CriAtomVoice voice) { m_voice = voice; }

	public Status status
	{
		get
		{
			if (m_voice == null || m_voice.ended) return Status.Removed;
			return m_voice.preparing ? Status.Prep : Status.Playing;
		}
	}

	public void Stop(bool ignoresReleaseTime) { if (m_voice != null) m_voice.Stop(); }
	public void Pause() { if (m_voice != null) m_voice.SetPaused(true); }
	public void Resume(CriAtomEx.ResumeMode mode) { if (m_voice != null && mode != CriAtomEx.ResumeMode.PreparedPlayback) m_voice.SetPaused(false); }
	public bool IsPaused() { return m_voice != null && m_voice.paused; }
}

public class CriAtomSource : MonoBehaviour
{
	public enum Status { Stop, Prep, Playing, PlayEnd, Error }

	public string cueSheet = string.Empty;
	public string cueName = string.Empty;
	public float volume = 1f;
	public float pitch;
	public bool loop;

	CriAtomVoice m_voice;
	bool m_error;
	bool m_paused;

	public Status status
	{
		get
		{
			if (m_error) return Status.Error;
			if (m_voice == null || m_voice.stopped) return Status.Stop;
			if (m_voice.ended) return Status.PlayEnd;
			return m_voice.preparing ? Status.Prep : Status.Playing;
		}
	}

	// The cue must be in a loaded cue sheet, as with the real library.
	public CriAtomExPlayback Play(int cueId)
	{
		if (m_voice != null) m_voice.Stop();
		m_paused = false;
		if (CriAtom.GetCueSheet(cueSheet) == null)
		{
			Debug.LogWarning("CriAtomSource: cue sheet not loaded: " + cueSheet + " (cue " + cueName + ")");
			m_error = true;
			m_voice = null;
			return new CriAtomExPlayback(null);
		}
		m_error = false;
		m_voice = new CriAtomVoice(loop);
		return new CriAtomExPlayback(m_voice);
	}

	public void Stop()
	{
		if (m_voice != null) m_voice.Stop();
		m_paused = false;
	}

	public void Pause(bool sw)
	{
		m_paused = sw;
		if (m_voice != null) m_voice.SetPaused(sw);
	}

	public bool IsPaused() { return m_paused; }
}
