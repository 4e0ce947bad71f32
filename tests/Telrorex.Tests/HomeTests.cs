using System.Text.Json.Nodes;
using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// Job 9: the home screen: the server's home data in its labels, a badge, and the start-up pop-ups one after another.
	public class HomeTests
	{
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
			try
			{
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
			home["user_data"]["coin"] = 4321;
			home["present_num"] = 3;
			home["home_information"] = JsonNode.Parse("{\"disp_uid\":7,\"disp_uid_info_list\":5}");
			Reopen(home, Home.eStartup.Home, () =>
			{
				var bonus = HomeUi.Window<HomeLoginBonus>();
				Assert.Equal("4,321", HomeStatus.Instance.m_money.m_coinLabel.text);
				Assert.Equal("Cast1", HomeUi.Text(PorthosHome.Instance, "chara/name"));
				Assert.True(PorthosHome.Instance.transform.Find("menu/present/badge").gameObject.activeSelf);
				Assert.Equal("3", HomeUi.Text(PorthosHome.Instance, "menu/present/badge/num"));
				Assert.False(PorthosHome.Instance.transform.Find("play/start").GetComponent<UIButton>().isEnabled);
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
				var list = startup == Home.eStartup.CharaList ? HomeUi.Window<HomeCharactersList>() : null;
				if (list != null) HomeUi.Close(list);
				Game.RunUntil(() => (bonus |= HomeLoginBonusManager.Exists), 300);
				Assert.False(bonus);
			});
		}
	}
}
