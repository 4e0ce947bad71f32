using Framework;
using UnityEngine;

/// <summary>
/// URLスキームを参照するために使用します
/// </summary>
public class URLScheme : SingletonBase<URLScheme>
{
	// ここに入るインスタンスは初回ブート時のstatic変数であることに注意
	private static string url_scheme = string.Empty;

	// インスタンス生成後に呼ばれる
	protected override void OnSingletonAwake()
	{
		// コードから読み込んで保持する必要がある
		string scheme = ReadURLScheme();
		// ReadURLScheme returns empty rather than null when no URL is found, so a non-VIEW launch
		// still overwrites the stored value.
		if ( scheme != null )
		{
			url_scheme = scheme;
		}
	}


	/// <summary>
	/// URLスキームを文字列で取得する
	/// </summary>
	/// <returns>URLスキームの値</returns>
	public static string GetURLScheme()
	{
		return url_scheme;
	}

	/// <summary>
	/// アプリの起動時URLスキームを取得する
	/// </summary>
	public string ReadURLScheme()
	{
		// アクセスするのはAndroidだけ
		string scheme = string.Empty;
		
		// UnityPlayerのアクセス
		AndroidJavaClass  jcls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		
		// UnityPlayerから実際のActivityへ
		AndroidJavaObject current = jcls.GetStatic<AndroidJavaObject>("currentActivity");
		
		// Intent情報の取得
		AndroidJavaObject intent = current.Call<AndroidJavaObject>("getIntent");
		if (intent != null)
		{
			// Intentのデータを解析
			string action = intent.Call<string>("getAction");
			
			// Only a VIEW intent is read for a URL. Any other launch leaves the result empty.
			if (action == "android.intent.action.VIEW")
			{
				// URLの取得
				scheme = intent.Call<AndroidJavaObject>("getData")
					.Call<string>("toString");
				
			}
		}
		
		return scheme;
	}



	// Use this for initialization
	void Start()
	{
	}



	// Update is called once per frame
	void Update()
	{
	}
}
