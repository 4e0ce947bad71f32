using System.Linq;
using Xunit;

namespace Telrorex.Tests
{
	// Jobs 1 and 3: the boot up to the title, then the title tap's first communication up to the home (run once by Game.Start).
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
			Assert.Equal(boot, Game.TitleTapCalls.Where(c => boot.Contains(c)).Distinct());
			var user = HomeUi.ShippedHome()["user_data"];
			Assert.Equal(new[] { (string)user["name"], ((int)user["coin"]).ToString("#,0") }, Game.HomeLabels);
		}
	}
}
