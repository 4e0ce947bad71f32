/*
 * Common UI settings: sound cue names per eSE, and button kinds. Only Select has a cue, so PlaySE
 * stays silent for the others.
 */
using System.Collections.Generic;

namespace Framework
{
	// UI共通の設定.
	public static class UiConfig
	{
		public enum eSE
		{
			None,
			OpenWindow,
			CloseWindow,
			Select,
		}

		// 効果音のキュー名. 空なら鳴らさない.
		public static readonly Dictionary<eSE, string> SE = new Dictionary<eSE, string>
		{
			{ eSE.None,			string.Empty },
			{ eSE.OpenWindow,	string.Empty },
			{ eSE.CloseWindow,	string.Empty },
			{ eSE.Select,		"sys_select" },
		};
	}

	// UiHelper_Button の種類.
	public enum eButton
	{
		None,
		Yes,
		No,
		Close,
	}
}
