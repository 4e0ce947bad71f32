// Stand-in for CRI Sofdec2 (CriManaPlayer): no video; a movie prepares, plays for a short simulated time and ends.
using UnityEngine;

public class CriManaPlayer : MonoBehaviour
{
	public enum Status { Stop, Prep, Ready, Playing, PlayEnd, Error }
	public enum SetMode { New }

	const float PrepSeconds = 0.05f;
	/// <summary>
	/// This stub ends every movie this long after Play, whatever the file; the real CRI player ends
	/// when the movie file's own playback runs out.
	/// </summary>
	const float MovieSeconds = 2.0f;

	public System.Func<bool, bool, Shader> shaderDispatchFunction;
	public float volume = 1f;

	string m_moviePath;
	Status m_status = Status.Stop;
	float m_since;

	public bool frameUpdated { get { var s = GetStatus(); return s == Status.Playing || s == Status.PlayEnd; } }

	public bool SetFile(object binder, string moviePath, SetMode setMode = SetMode.New)
	{
		m_moviePath = moviePath;
		m_status = Status.Stop;
		return true;
	}

	public void Prepare()
	{
		if (m_status != Status.Stop && m_status != Status.PlayEnd) return;
		m_status = string.IsNullOrEmpty(m_moviePath) ? Status.Error : Status.Prep;
		m_since = Time.realtimeSinceStartup;
	}

	public void Play()
	{
		if (GetStatus() == Status.Playing) return;
		if (string.IsNullOrEmpty(m_moviePath)) { m_status = Status.Error; return; }
		m_status = Status.Playing;
		m_since = Time.realtimeSinceStartup;
	}

	public void Stop() { m_status = Status.Stop; }

	public Status GetStatus()
	{
		float elapsed = Time.realtimeSinceStartup - m_since;
		if (m_status == Status.Prep && elapsed >= PrepSeconds) m_status = Status.Ready;
		else if (m_status == Status.Playing && elapsed >= MovieSeconds) m_status = Status.PlayEnd;
		return m_status;
	}
}
