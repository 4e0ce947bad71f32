using System.Linq;
using Framework;
using Framework.sound;
using Telrorex.sound;
using Xunit;
using BGM = Telrorex.sound.BGM;
using SE = Telrorex.sound.SE;

namespace Telrorex.Tests
{
	// The boot up to the title, then the title tap's first communication up to the home (run once by Game.Start).
	public class BootTests
	{
		[Fact]
		public void BootShowsLogoDownloadsAndReachesTitle()
		{
			Game.Start();
			Assert.True(Game.TitleReached);
			Assert.True(Game.LogoShown);
			Assert.True(Game.FixedDownloaded);
		}

		[Fact]
		public void TitleTapRunsFirstCommunicationAndHomeShowsServerData()
		{
			Game.Start();
			Assert.True(Game.HomeReached);
			var boot = new[] { "common/GetUrl.do", "game/Login.do", "game/GetMasterData.do", "game/Home.do", "game/OptionGet.do" };
			// Other calls may come in between, and a call may repeat; only the first-time order of
			// these five is checked.
			Assert.Equal(boot, Game.TitleTapCalls.Where(c => boot.Contains(c)).Distinct());
			var user = HomeUi.ShippedHome()["user_data"];
			// The coin uses thousands separators, so 12345 shows as "12,345".
			Assert.Equal(new[] { (string)user["name"], ((int)user["coin"]).ToString("#,0") }, Game.HomeLabels);
		}

		// The title tap's download brings the cue sheets of the shipped asset list: the home's BGM plays from its sheet, the
		// home's own sheets and the resident system sheet are loaded, and a system sound (the back key's) plays from it.
		[Fact]
		public void TheHomePlaysItsBgmAndSystemSoundsFromDownloadedCueSheets()
		{
			Game.Start();
			Assert.True(Game.RunUntil(Game.AtHome, 3600));
			Assert.Equal(ePlayerStatus.Playing, BgmManagerBase.GetStatus((int)eBGM_ID.main));
			Assert.NotNull(CriAtom.GetCueSheet(BGM.SheetNames.Query(eBGM_ID.main)));
			Assert.True(new[] { "se_sys", "se_result", "se_gacha" }.All(SoundManagerBase.IsLoaded));
			HomeUi.Back(2);
			// Exactly one SE player is in use after the back key.
			var se = UnityEngine.Object.FindObjectsOfType<PlayerOfSE>().Single(p => p.IsUsing());
			Assert.Equal(SE.Cues.GetParam(eSE_ID.sys_ng).Name, se.cueName);
			Assert.NotEqual(ePlayerStatus.Error, se.status);
			// Answering the dialog the back key opened leaves the home as it was found.
			HomeUi.Answer("DialogYesNo", "left_btn");
		}
	}
}
