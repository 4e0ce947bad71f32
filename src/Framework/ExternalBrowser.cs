/*
 * Opens URLs externally. LaunchAppDownloadPage builds an App Store link on iPhone and a market
 * link on every other platform.
 */
using UnityEngine;

namespace Framework
{
	// 外部ブラウザ(ストア)を開く
	public static class ExternalBrowser
	{
		public static void OpenURL(string url)
		{
			Application.OpenURL( url );
		}

		// アプリ更新時にストアのアプリページを開く
		public static void LaunchAppDownloadPage()
		{
			if( Application.platform == RuntimePlatform.IPhonePlayer )
			{
				OpenURL( "itms-apps://itunes.apple.com/app/id" + NetworkContext.iTunuesID );
			}
			else
			{
				OpenURL( "market://details?id=" + Application.identifier );
			}
		}
	}
}
