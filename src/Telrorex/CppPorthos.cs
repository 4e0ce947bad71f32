/*
 * Static fields that hold the play score and a detection flag.
 */
namespace Telrorex
{
	// ネイティブ側で保持していた値の置き場（プレイ中のスコア・脱獄検知）
	public static class CppPorthos
	{
		public static class PlayData
		{
			public static ulong score;
		}

		public static class Security
		{
			public static bool JBDetected;
		}
	}
}
