using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// The debug setting window, opened from the home (the dip switch the round reads is in PuzzleTests).
	public class DebugTests
	{
		// The home's debug button opens the window; its skill-button popup lists the positions, starts at the kept one and
		// sets the one the round uses; the window closes with its return button.
		[Fact]
		public void DebugSettingFromTheHomeSetsTheSkillButtonPosition()
		{
			Game.Start();
			Assert.True(Game.RunUntil(Game.AtHome, 3600), "the home did not settle");
			// Set before the window opens, so the popup starts from this value.
			RuleManager.skillButtonPosition = RuleManager.eSkillButtonPosition.Right;
			var window = HomeUi.Open<HomeDebugSetting>("Prefabs/Home/HomeDebugSetting");
			var popup = window.transform.Find("SkillButtonPosition").GetComponent<UIPopupList>();
			Assert.Equal(new[] { "Left", "Right" }, popup.items);
			Assert.Equal("Right", popup.value);
			// Choosing a value sets the position at once, with no confirmation.
			popup.value = "Left";
			Assert.Equal(RuleManager.eSkillButtonPosition.Left, RuleManager.skillButtonPosition);
			HomeUi.Close(window);
			Assert.True(Game.RunUntil(Game.AtHome));
		}
	}
}
