/*
 * Static logging helpers that forward to Unity's console and keep the most recent message text in
 * one shared static field. GetLogMessage reads that field and ClearLogMessage resets it to null.
 * Every logging method is conditional on DEBUG_LOG_OUT, so calls to them are removed at compile
 * time wherever that symbol is not defined. The two accessors always compile, so without the
 * symbol they simply see a message that is never set.
 */
using UnityEngine;
using Debug = System.Diagnostics.Debug;

public class AppDebug
{
	[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
	public static void Assert(bool f)
	{
		if (f == false )
		{
			// When the assertion fails without a message, the current stack trace is both stored
			// and logged.
			s_message = System.Environment.StackTrace;
			UnityEngine.Debug.LogError(s_message);
		}
	}

	[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
	public static void Assert(bool f, string str)
	{
		if (f == false )
		{
			s_message = str;
			UnityEngine.Debug.LogError(str);
		}
	}

	[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
	public static void Warning(string str)
	{
		s_message = str;
		// Warnings become plain log lines outside play mode.
		if(Application.isPlaying)
		{
			UnityEngine.Debug.LogWarning(str);
		}
		else
		{
			UnityEngine.Debug.Log(str);
		}
	}

	[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
	public static void Log(string str)
	{
		s_message = str;
		UnityEngine.Debug.Log(str);
	}

	[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
	public static void LogError(string str)
	{
		s_message = str;
		UnityEngine.Debug.LogError(str);
	}

	[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
	public static void Break()
	{
		UnityEngine.Debug.Log("debug break");
		UnityEngine.Debug.Break();
	}

	[System.Diagnostics.Conditional("DEBUG_LOG_OUT")]
	public static void Break(string str)
	{
		s_message = str;
		UnityEngine.Debug.Log(str);
		UnityEngine.Debug.Break();
	}

	public static string GetLogMessage()
	{
		return s_message;
	}
	
	public static void ClearLogMessage()
	{
		s_message = null;
	}
	
	private static string s_message;
}
