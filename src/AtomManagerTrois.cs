// Stand-in for the Atom reward library's game-side part (AtomManager, AtomManagerTrois): it derives from
// TALVORA.Common.Singleton, so it must be built with src/. URL schemes the app is opened with arrive through OnOpenURL
// (as the native side would send them); an Atom scheme (CustomScheme) is claimed with AtomReward once the game is ready.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AtomManager : TALVORA.Common.Singleton<AtomManager>
{
	protected readonly List<string> m_urlSchemes = new List<string>();

	public void OnOpenURL(string url) { m_urlSchemes.Add(url); }
	public void EraseURLScheme(string url) { m_urlSchemes.Remove(url); }
}

public abstract class AtomManagerTrois : AtomManager
{
	public abstract string CustomScheme { get; }
	public abstract bool IsRewardProcessReady();
	public abstract bool IsRequestBusy();
	public abstract bool AtomReward(string urlScheme, Action<bool> resultCallback);

	string m_claiming;

	public string GetURLSchemeByKeyword(string keyword)
	{
		return m_urlSchemes.Find(u => u.Contains(keyword));
	}

	protected virtual void Start() { }

	// 届いたアトムの URL を一件ずつ報酬要求にかける
	protected virtual void Update()
	{
		// One claim at a time: m_claiming holds the URL until the callback, which clears it
		// whatever the result.
		if (m_claiming != null || !IsRewardProcessReady() || IsRequestBusy()) return;
		// Contains matches the scheme anywhere in a URL, and the first stored match is taken.
		var url = GetURLSchemeByKeyword(CustomScheme + "://");
		if (url == null) return;
		m_claiming = url;
		// Erased before the request so a URL is claimed once; if AtomReward refuses, it is
		// dropped, not queued again.
		EraseURLScheme(url);
		if (!AtomReward(url, ok => m_claiming = null)) m_claiming = null;
	}

	protected virtual void OnApplicationPause(bool pauseStatus) { }
}
