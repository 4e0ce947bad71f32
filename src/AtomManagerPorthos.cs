/*
 * Requests an ATOM reward from the server for a URL scheme and reports the outcome through a
 * callback supplied by the caller. AtomReward stores the scheme and callback, then starts a
 * coroutine that waits for login before sending the request through ConnectBase. On success the
 * prize pack ID and info message are copied into static fields, and then the callback receives
 * true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
//using App;
using Framework;
//using I2.Loc;
using UnityEngine;
using Telrorex;
using Telrorex.Network;


public class AtomManagerPorthos : AtomManagerTrois
{
	public readonly string customScheme = "fanthea.atom";
	public override string CustomScheme
	{
		get { return customScheme; }
	}

	public static string url = string.Empty;
	public static int rewardID;

	public static string infoMsg = string.Empty;
	
	private Framework.ServerWebRequest m_HttpRequest = null;
	private ConnectBase m_connector = new ConnectBase();
	private Action<bool> m_ResultCallback;
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	protected override void Start()
	{
		base.Start();
	}
	
	/// <summary>
	/// 毎フレーム行われる更新処理
	/// </summary>
	protected override void Update()
	{
		base.Update();
	}
	protected override void OnApplicationPause(bool pauseStatus)
	{
		base.OnApplicationPause(pauseStatus);
	}

	/// <summary>
	/// アトム成果報酬の取得可否を調べる
	/// </summary>
	public override bool IsRewardProcessReady()
	{
		// Noah state matters only when Noah is available; then a connection and a set GUID are
		// both required. When Noah is unavailable, the reward can be fetched at once.
		if( !SysNoahFacade.IsNoahUnavailable )
		{
			// Noah使用可能の場合、通信可能かどうか見る
			if( !SysNoahFacade.Connected || !SysNoahFacade.HasSetGUID )
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// 通信中かどうか
	/// </summary>
	/// <returns></returns>
	public override bool IsRequestBusy()
	{
		return false == (m_HttpRequest == null);
	}
	
	/// <summary>
	/// アトム成果報酬の取得の開始
	/// </summary>
	public override bool AtomReward(string urlScheme, Action<bool> resultCallback)
	{
		bool result = false;

		url = urlScheme;

		// The callback is kept in a field because the response handlers receive no callback
		// argument. A second call made before a reply arrives replaces it, so later replies go
		// only to the latest caller.
		m_ResultCallback = resultCallback;

		StartCoroutine(WaitForLogin(urlScheme,resultCallback));

		// This is always true because the request is only scheduled here; the real outcome arrives
		// later through the callback.
		result = true;
            
		return result;
	}

	IEnumerator WaitForLogin(string urlScheme, Action<bool> resultCallback)
	{
		// Yielding null resumes on the next frame, so the request is sent only after login
		// completes.
		while (!LoginManager.isLoggedIn)
		{
			yield return null;
		}

		m_connector.Request(
			AtomAtomRewardRequest.Create(
				urlScheme,
				(int) PlatformType.Android,
				SysNoahFacade.NoahID),
			AtomRewardSuccess,false,false,
			AtomRewardFailure);
	}
	
	/// <summary>
	/// アトム成果報酬の取得成功
	/// </summary>
	private void AtomRewardSuccess(bool success, ServerWebResponse res)
	{
		// The callback fires only when both transport and server report success and the response
		// has the expected type; otherwise nothing is reported.
		if (success && res.IsSuccess())
		{
			AtomAtomRewardResponse response = res as AtomAtomRewardResponse;
			if (response != null)
			{
				rewardID = response.prizepack_id;
				infoMsg = response.info_msg;

				if (m_ResultCallback != null)
				{
					m_ResultCallback(true);
				}
			}
		}
	}

	private bool AtomRewardFailure(ServerWebResponse res)
	{
		// A missing response reports nothing to the callback.
		if (res == null)
		{
			return false;
		}
		switch (res.res_code)
		{
			case (int)AtomErrorCode.ALREADY_REWARDED:
			case (int)AtomErrorCode.ALREADY_REACHED:
			{
				if (m_ResultCallback != null)
				{
					m_ResultCallback(false);
				}
				break;
			}
			default:
			{
				if (m_ResultCallback != null)
				{
					m_ResultCallback(true);
				}
				break;
			}
		}

		//エラーダイアログ欠損回避のためfalseを返す
		return false;
	}

	/// <summary>
	/// シングルトン初期化処理
	/// </summary>
	protected override void OnSingletonAwake()
	{
		base.OnSingletonAwake();
	}

	/// <summary>
	/// シングルトン破棄処理
	/// </summary>
	protected override void OnSingletonDestroy()
	{
		base.OnSingletonDestroy();
	}
}
