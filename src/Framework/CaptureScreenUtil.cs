/*
 * Captures the screen to a PNG under persistentDataPath and hands that file to the sharing calls.
 * TakeScreenshot must run before PostTwitter or PostLine, because both read the path it stores and
 * Clear resets that path to null.
 */
using UnityEngine;
using System.Collections;
using System.IO;

namespace Framework {

// 画面をキャプチャしてSNSへ投稿する.
public static class CaptureScreenUtil
{
	const string FILE_NAME = "screenshot.png";
	const int WAIT_FRAME_MAX = 30;

	static string _filePath;

	public static bool saveSucceeded { get; private set; }

	public static bool shareActionSucceeded { get { return SocialUtil.shareActionSucceeded; } }

	public static IEnumerator TakeScreenshot() {
		Clear();
		_filePath = Path.Combine(Application.persistentDataPath, FILE_NAME);
		// On mobile Unity writes a bare file name under persistentDataPath, so both branches end
		// up at _filePath.
		Application.CaptureScreenshot(Application.isMobilePlatform ? FILE_NAME : _filePath);

		// 書き出しはフレーム終了後.
		for (int i = 0; i < WAIT_FRAME_MAX && !File.Exists(_filePath); i++) {
			yield return null;
		}
		// Success only means the file appeared within WAIT_FRAME_MAX frames.
		saveSucceeded = File.Exists(_filePath);
	}

	public static IEnumerator PostTwitter(string message, string url) {
		yield return SocialUtil.TwitterShareAction(_filePath, message, url);
	}

	public static IEnumerator PostLine(string message) {
		SocialUtil.LineShareAction(_filePath);
		yield break;
	}

	public static void Clear() {
		if (!string.IsNullOrEmpty(_filePath) && File.Exists(_filePath)) {
			File.Delete(_filePath);
		}
		_filePath = null;
		saveSucceeded = false;
	}
}

}
