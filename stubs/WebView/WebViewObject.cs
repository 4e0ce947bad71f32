// Stand-in for gree unity-webview (WebViewObject): nothing is rendered; keeps the page, margins and visibility and logs them.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> m_callback;
	string m_url;
	bool m_visible;
	string m_margins = "0,0,0,0";

	public void Init(Action<string> cb, bool transparent = false)
	{
		m_callback = cb;
	}

	public void SetCallback(Action<string> cb) { m_callback = cb; }

	public void LoadURL(string url)
	{
		m_url = url;
		Debug.Log("WebViewObject: load " + url);
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		m_margins = left + "," + top + "," + right + "," + bottom;
	}

	public void SetVisibility(bool visible)
	{
		m_visible = visible;
		Debug.Log("WebViewObject: " + (visible ? "show " : "hide ") + m_url + " margins " + m_margins);
	}
}
