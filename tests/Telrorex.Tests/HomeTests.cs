using System.Linq;
using System.Text.Json.Nodes;
using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// The home screen: the server's home data in its labels, a badge, and the start-up pop-ups one after another.
	public class HomeTests
	{
		/// <summary>
		/// Boots to the home and returns a fresh copy of the shipped home data with one login bonus
		/// day added. Reopening with it shows the login bonus as the first start-up pop-up. Tests
		/// that want no pop-up replace the list.
		/// </summary>
		static JsonObject ReachHome()
		{
			Game.Start();
			Assert.True(Game.HomeReached, "the boot did not reach the home");
			var home = HomeUi.ShippedHome();
			home["login_bonus_list"] = JsonNode.Parse("[{\"month\":4,\"login_num\":1,\"message\":\"Welcome\",\"item_list\":[{\"prize\":{\"prize_type\":1,\"prize_id\":0,\"prize_num\":10},\"is_mark\":0}]," +
				"\"reward\":[{\"prize\":{\"prize_type\":1,\"prize_id\":0,\"prize_num\":10}}]}]");
			return home;
		}

		// The home opened again (as after a round) with this home data; the shipped data and the seen news back afterwards.
		static void Reopen(JsonObject home, Home.eStartup startup, System.Action check)
		{
			// The finally block puts back the shipped home answer, an empty bonus queue and the
			// default seen-news ids. Without it, a later test in the same world would open with
			// this test's data or a leftover bonus.
			try
			{
				// This answer is set before ChangeHome so the reopening home reads this data, not
				// the shipped data.
				Game.Answer("game/Home", home.ToJsonString());
				HomeManager.ChangeHome(startup);
				Assert.True(Game.RunUntil(() => HomeManager.isInitialized && PorthosHome.Instance != null && PorthosHome.Instance.Opened, 3000));
				check();
			}
			finally
			{
				Game.Answer("game/Home", HomeUi.ShippedHome().ToJsonString());
				PorthosComm.networkData.loginBonus.normalQueue.Clear();
				SingletonBase<HomeStatics>.Instance.m_oshirase_uid = HomeManager.OSHIRASE_DEFAULT;
				SingletonBase<HomeStatics>.Instance.m_information_uid = HomeManager.INFORMATION_DEFAULT;
			}
		}

		[Fact]
		public void HomeShowsServerDataABadgeAndPendingPopUpsInOrder()
		{
			var home = ReachHome();
			// 4321 coins should show as "4,321", with the thousands separator.
			home["user_data"]["coin"] = 4321;
			home["present_num"] = 3;
			// After the info window closes, disp_uid 7 is what m_information_uid should hold.
			home["home_information"] = JsonNode.Parse("{\"disp_uid\":7,\"disp_uid_info_list\":5}");
			Reopen(home, Home.eStartup.Home, () =>
			{
				var bonus = HomeUi.Window<HomeLoginBonus>();
				Assert.Equal("4,321", HomeStatus.Instance.m_money.m_coinLabel.text);
				Assert.Equal("Cast1", HomeUi.Text(PorthosHome.Instance, "chara/name"));
				Assert.True(PorthosHome.Instance.transform.Find("menu/present/badge").gameObject.activeSelf);
				Assert.Equal("3", HomeUi.Text(PorthosHome.Instance, "menu/present/badge/num"));
				// The play button stays disabled while start-up pop-ups are pending. It turns on
				// only after the last one closes.
				Assert.False(PorthosHome.Instance.transform.Find("play/start").GetComponent<UIButton>().isEnabled);
				// The news opens only after the bonus closes, and the info window only after the
				// news. The order is bonus, then news, then info.
				Assert.Null(Object.FindObjectOfType<WindowWebView>());
				HomeUi.Close(bonus);
				var news = HomeUi.Window<WindowWebView>();
				Assert.EndsWith("web/notice.html", news.url);
				Assert.Null(Object.FindObjectOfType<UiInfoWindow>());
				HomeUi.Tap(news, "return_btn");
				var info = HomeUi.Window<UiInfoWindow>();
				HomeUi.Close(info);
				Assert.True(Game.RunUntil(() => PorthosHome.Instance.transform.Find("play/start").GetComponent<UIButton>().isEnabled));
				Assert.Equal(7, SingletonBase<HomeStatics>.Instance.m_information_uid);
			});
		}

		// The asset server's banner list naming a banner twice: the home still comes up with that banner's picture.
		[Fact]
		public void BannerListWithARepeatedLineStillShowsTheHomesBanner()
		{
			var home = ReachHome();
			// An empty bonus list means no pop-up covers the banner.
			home["login_bonus_list"] = new JsonArray();
			home["banner_list"] = JsonNode.Parse("[{\"path\":\"home01.png\",\"type\":0,\"action\":0,\"param\":\"\"}]");
			// The same file is listed twice. A repeated line must not keep the banner from
			// loading.
			Game.Serve("banner/WebTextureList.txt", System.Text.Encoding.UTF8.GetBytes("home01.png\nhome01.png\n"));
			Game.Serve("banner/home01.png", new byte[] { 137, 80, 78, 71 });
			Reopen(home, Home.eStartup.Home, () => Assert.True(Game.RunUntil(() => Game.AtHome() && PorthosHome.Instance.GetComponentInChildren<UiBanner>()?.m_uiTexture.mainTexture != null, 3000),
				"the home did not come up with its banner"));
		}

		// A start-up that opens a screen of its own (the character list, the menu) skips the day's pop-ups.
		[Theory]
		[InlineData(Home.eStartup.CharaList)]
		[InlineData(Home.eStartup.Menu)]
		public void StartUpsOfTheirOwnSkipTheDaysPopUps(Home.eStartup startup)
		{
			var home = ReachHome();
			Reopen(home, startup, () =>
			{
				bool bonus = false;
				// Only the character list start-up opens a window that has to be closed first. The
				// menu start-up opens none here.
				var list = startup == Home.eStartup.CharaList ? HomeUi.Window<HomeCharactersList>() : null;
				if (list != null) HomeUi.Close(list);
				// The |= latches the flag, so a bonus manager that appears and goes away within
				// the wait still fails the test.
				Game.RunUntil(() => (bonus |= HomeLoginBonusManager.Exists), 300);
				Assert.False(bonus);
			});
		}

		// The status bar's player opens the player's own data: name, level and cast from the home, the play figures and the last
		// weeks' ranks from the server; its award button shows the player's own awards.
		[Fact]
		public void StatusBarsPlayerOpensTheirPersonalData()
		{
			Game.Start();
			Assert.True(Game.RunUntil(Game.AtHome, 6000), "the boot did not reach the home");
			Game.Answer("game/UserPersonalData", "{\"res_code\":0,\"personal_data\":{\"play_count\":40,\"max_combo\":25,\"clear_mission_num\":9,\"weekly_ranking_history\":["
				+ "{\"name_month\":\"May\",\"name_week\":\"1st\",\"rank\":3,\"score\":5000},{\"name_month\":\"April\",\"name_week\":\"4th\",\"rank\":1,\"score\":7000}]}}");
			HomeUi.Tap(HomeStatus.Instance, "player");
			var data = HomeUi.Window<HomePersonalData>();
			// The player's own data is asked for with target_user_id "0". The award call below
			// sends the real user_id.
			Assert.Equal("0", Game.Server.Requests.Last(c => c.Path.EndsWith("game/UserPersonalData.do")).Params["target_user_id"]);
			Assert.Equal(new[] { PorthosComm.userData.name, "40", "25", "9" }, new[] { "name", "stats/total_play", "stats/max_combo", "stats/cleared_missions" }.Select(p => HomeUi.Text(data, p)));
			string rank(int n) => string.Format(LocalizationManager.Get("PERSONAL_DATA_RANKING_RANK"), n);
			// Rows 1 and 2 follow the order the server sent the history in: May first, then April.
			Assert.Equal(new[] { "May 1st " + rank(3), "April 4th " + rank(1) }, new[] { 1, 2 }.Select(i => data.transform.Find("ranking/" + i).GetComponentInChildren<HomePersonalDataRankItem>())
				.Select(r => HomeUi.Text(r, "month") + " " + HomeUi.Text(r, "week") + " " + HomeUi.Text(r, "rank")));
			Game.Answer("game/UserAwardData", "{\"res_code\":0,\"award_list\":[]}");
			HomeUi.Tap(data, "award_btn");
			var awards = HomeUi.Window<HomeAwards>();
			Assert.Equal(PorthosComm.userData.user_id.ToString(), Game.Server.Requests.Last(c => c.Path.EndsWith("game/UserAwardData.do")).Params["user_id"]);
			// The award window is in front, so it is closed before the data window.
			HomeUi.Close(awards, data);
			Assert.True(Game.RunUntil(Game.AtHome), "the home did not come back");
		}

		// A refused personal data call still opens the player's data (empty), and it closes back to the home.
		[Fact]
		public void RefusedPersonalDataStillOpensThePlayersData()
		{
			Game.Start();
			Assert.True(Game.RunUntil(Game.AtHome, 6000), "the boot did not reach the home");
			// res_code 10 is a refusal. The error dialog must be answered before the empty data
			// window appears.
			Game.Answer("game/UserPersonalData", "{\"res_code\":10,\"client_wait\":0}");
			HomeUi.Tap(HomeStatus.Instance, "player");
			HomeUi.Answer("DialogError", "center_btn");
			HomeUi.Close(HomeUi.Window<HomePersonalData>());
			Assert.True(Game.RunUntil(Game.AtHome), "the home did not come back");
		}
	}
}
