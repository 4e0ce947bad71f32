/*
 * Small static helpers for the scene graph, hashing, real-time waits and device identifiers.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Framework
{
	public static class Utility
	{
		// 子孫から名前で探す
		public static GameObject FindGameObject(GameObject in_parent, string in_name)
		{
			// Depth first: a child is compared, then its descendants, before the next sibling.
			// in_parent itself is never compared, and the first match wins.
			if (in_parent == null) return null;
			foreach (Transform child in in_parent.transform)
			{
				if (child.name == in_name) return child.gameObject;
				GameObject found = FindGameObject(child.gameObject, in_name);
				if (found != null) return found;
			}
			return null;
		}

		// in_exclude以下は変えない
		public static void ChangeLayerRecursively(Transform in_trans, int in_layer, Transform in_exclude = null)
		{
			// Stops at the excluded transform, so it and its whole subtree keep their layers.
			if (in_trans == in_exclude) return;
			in_trans.gameObject.layer = in_layer;
			foreach (Transform child in in_trans)
			{
				ChangeLayerRecursively(child, in_layer, in_exclude);
			}
		}

		public static string GetMD5String(string in_str)
		{
			using (var md5 = MD5.Create())
			{
				var sb = new StringBuilder();
				// The UTF-8 bytes are hashed and written as 32 lowercase hex digits.
				foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(in_str))) sb.Append(b.ToString("x2"));
				return sb.ToString();
			}
		}
	}

	public static class CoroutineUtil
	{
		// timeScaleに影響されない待ち
		public static IEnumerator WaitForRealSeconds(float in_time)
		{
			// realtimeSinceStartup ignores timeScale; a zero or negative time ends without waiting
			// a frame.
			float end = Time.realtimeSinceStartup + in_time;
			while (Time.realtimeSinceStartup < end) yield return null;
		}
	}

	// 待っている間trueになるタイマー
	public class WaitForRealSecondsTimer
	{
		readonly float m_end;

		public WaitForRealSecondsTimer(float in_time)
		{
			m_end = Time.realtimeSinceStartup + in_time;
		}

		public static implicit operator bool(WaitForRealSecondsTimer in_timer)
		{
			// True while the end time is still ahead, so `while (timer)` waits; a null timer reads
			// as false.
			return in_timer != null && Time.realtimeSinceStartup < in_timer.m_end;
		}
	}

	public static class FileBackupAttributes
	{
		// iCloudバックアップ対象外にする(iOSのみ). 他のプラットフォームでは何もしない.
		public static void AddSkipBackupAttribute(string in_path)
		{
		}
	}

	public static class BundleVersion
	{
		static string s_uuid;

		public static void RequestUUID()
		{
			// One GUID per process: later calls keep the first, and GetUUID returns null until
			// this has run.
			if (string.IsNullOrEmpty(s_uuid)) s_uuid = Guid.NewGuid().ToString();
		}

		public static string GetUUID()
		{
			return s_uuid;
		}

		public static string GetBundleIdentifier()
		{
			// Reads the package name from the current Android activity through JNI; the using
			// blocks dispose both Java handles.
			using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (var activity = player.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				return activity.Call<string>("getPackageName");
			}
		}
	}
}
