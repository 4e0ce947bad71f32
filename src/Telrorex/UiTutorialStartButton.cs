/*
 * Start button that, after the base press handling, sets PuzzleTutorialManager.isPressStart to
 * true.
 */
using UnityEngine;
using Framework;

namespace Telrorex
{
	/// <summary>
	/// UI チュートリアル用 ゲームスタートボタン
	/// </summary>
	public class UiTutorialStartButton : UiStartButtonBase
	{
		public override void PressStart()
		{
			base.PressStart();
			PuzzleTutorialManager.isPressStart = true;
		}
	}
}
