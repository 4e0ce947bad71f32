using System;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// Job 23: dip switches, as the debug setting screen's dip toggles set and read them.
	public class DebugTests
	{
		[Fact]
		public void DipSwitchSetInTheDebugScreenReadsBackOn()
		{
			Game.Start();
			var go = new GameObject("dip");
			var dip = new HomeDebugSetting.dip_toggle_t { m_toggle = go.AddComponent<UIToggle>(), m_label = go.AddComponent<UILabel>(), m_dipPuzzle = DipSwitchPorthos.eDIP_PUZZLE.STOP_FLOW };
			dip.Initialize();
			Assert.False(dip.m_toggle.value);
			Assert.Equal("STOP_FLOW", dip.m_label.text);
			dip.dip_value = true;
			Assert.True(DipSwitchPorthos.eDIP_PUZZLE.STOP_FLOW.On());
			Assert.False(DipSwitchPorthos.eDIP_PUZZLE.STOP_GAME_TIMER.On());
			Assert.False(DipSwitchPorthos.eDIP_MYPAGE.STAMINA_MAX.On());
			var kept = Convert.FromBase64String(PlayerPrefs.GetString("dip" + typeof(DipSwitchPorthos.eDIP_PUZZLE)));
			Assert.Equal(1, kept[(int)DipSwitchPorthos.eDIP_PUZZLE.STOP_FLOW]);
			dip.dip_value = false;
			Assert.False(DipSwitchPorthos.eDIP_PUZZLE.STOP_FLOW.On());
			UnityEngine.Object.Destroy(go);
		}
	}
}
