/*
 * Shares an image through installed Android apps using Unity's Java bridge. An app counts as
 * installed when the PackageManager returns application info for its package id; any exception
 * counts as not installed. TwitterShareAction is a coroutine: it starts a send intent through a
 * Java helper class, then polls Result once per frame until the value is no longer 1, and records
 * success only when it reads -1. LineShareAction opens a URL scheme and counts the open as
 * success. Callers read shareActionSucceeded after the coroutine ends or after LineShareAction
 * returns.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Framework {

public static class SocialUtil
{
	delegate void TwitterCallback(bool res);

	const string LOG_LABEL = "SocialUtil";

	static AndroidJavaClass _socialClass;

	public static bool shareActionSucceeded { get; private set; }

	public static bool shareActionDone { get; set; }

	/// <summary>
	/// The property is evaluated on each access, so each read runs a new PackageManager query.
	/// </summary>
	public static bool twitterInstalled { get { return CheckAppInstalled("com.twitter.android"); } }

	public static bool lineInstalled { get { return CheckAppInstalled("jp.naver.line.android"); } }

	public static IEnumerator TwitterShareAction(string image_filepath, string message = "", string url = "") {
		if (!twitterInstalled) {
			shareActionSucceeded = false;
			yield break;
		}

		ActionSend(message, url, image_filepath, "com.twitter.android");

		// A Result of 1 means the share is still pending; the loop yields once per frame and has
		// no timeout.
		while(Result() == 1) {
			yield return null;
		}

		// Only -1 counts as success; any other final value leaves shareActionSucceeded false.
		shareActionSucceeded = Result() == -1;
	}

	public static void LineShareAction(string image_filepath) {
		if (!lineInstalled) {
			shareActionSucceeded = false;
			return;
		}
		
		// The file path goes into the URL unescaped, and success is recorded as soon as the URL is
		// opened, without any reply from the other app.
		string url = string.Format ("line://msg/image/{0}", image_filepath);
		Application.OpenURL (url);
		shareActionSucceeded = true;
	}


	static AndroidJavaClass socialClass {
		get {
			if (_socialClass == null) {
				// The class handle is cached after the first access, so repeated share calls reuse
				// it.
				_socialClass = new AndroidJavaClass("com.dorbetor.cs1.Social");
			}
			return _socialClass;
		}
	}
	
	static void ActionView(string textureUrl, string scheme) {
		socialClass.CallStatic("ActionView", textureUrl, scheme);
	}
	
	static void ActionSend(string text, string url, string textureUrl, string packageName) {
		socialClass.CallStatic("ActionSend", text, url, textureUrl, packageName);
	}
	
	static int Result() {
		return socialClass.CallStatic<int>("Result");
	}

	private static bool CheckAppInstalled(string appId)
	{
		try
		{
			AndroidJavaClass clsUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject objActivity = clsUnity.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject objContext = objActivity.Call<AndroidJavaObject>("getApplicationContext");

			AndroidJavaObject objPackageManager = objContext.Call<AndroidJavaObject>("getPackageManager");

			// On Android, getApplicationInfo throws for a package that is not installed; that
			// exception reaches the catch below, which returns false.
			AndroidJavaObject intent = objPackageManager.Call<AndroidJavaObject>("getApplicationInfo", appId, objPackageManager.GetStatic<int>("GET_META_DATA"));
			if (intent == null)
			{
				return false;
			}
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}

}

}
