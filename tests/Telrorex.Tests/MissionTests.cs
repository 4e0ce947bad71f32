/*
 * Builds MissionList answers from JSON fragments, opens the home's mission top and its lists, and
 * checks the clear marks, the order of the cells and the progress labels. A theory checks the
 * static mapping from count and mission type to a cell icon. Another theory answers game/Home with
 * a login bonus of a chosen length and reads the bonus window's page of cells.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Framework;
using Telrorex.Network;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// Missions from the home, the login bonus at the home's start; the rules under them.
	public class MissionTests
	{
		/// <summary>
		/// One mission's JSON. clear sets both is_clear and is_complete. value and target become
		/// value and clear_value, so the defaults give progress 1 of 3.
		/// </summary>
		static string Mission(int id, string title, int clear, int countType = 1, int value = 1, int target = 3)
		{
			return "{\"id\":" + id + ",\"event_type\":0,\"title\":\"" + title + "\",\"message\":\"\",\"count_type\":" + countType + ",\"level\":1,\"is_lock\":0,\"is_clear\":" + clear +
				",\"is_complete\":" + clear + ",\"value\":" + value + ",\"clear_value\":" + target + ",\"character_id\":1,\"remain_time_milli\":7200000,\"prize_type\":1,\"prize_id\":0,\"prize_num\":10,\"sale_flg\":0,\"poster_id\":0}";
		}

		/// <summary>
		/// daily and limited are comma-joined Mission fragments, and either may be empty. The
		/// critic event name "Spring" is read by the limited title label. is_new_limited_mission 1
		/// makes the limited list report itself viewed.
		/// </summary>
		static void AnswerMissions(string daily, string limited)
		{
			Game.Answer("game/MissionList", "{\"res_code\":0,\"regular_mission_list\":[],\"daily_mission_list\":[" + daily + "],\"limited_mission_list\":[" + limited +
				"],\"poster_list\":[],\"regular_mission_clear_num\":0,\"limited_mission_clear_num\":0,\"daily_mission_sale_flg\":1,\"critic_event\":{\"enable\":0,\"event_type\":0,\"name\":\"Spring\",\"end_tm\":\"\"},\"limited_mission_end_tm\":\"4/1\",\"is_new_limited_mission\":1}");
		}

		[Fact]
		public void MissionTopListsDailyAndLimitedMissions()
		{
			HomeUi.Reload(HomeUi.Home(1, 0, HomeUi.Chara(1, 1, 20, 0)));
			// Both daily missions are cleared, so daily/clear shows. Combo is not cleared, so
			// limited/clear stays off.
			AnswerMissions(Mission(1, "Play once", 1) + "," + Mission(2, "Score", 1), Mission(3, "Erase", 1) + "," + Mission(4, "Combo", 0));
			var top = HomeUi.Open<HomeMissionTop>("Prefabs/UI/Home/HomeMissionTop");
			Assert.True(top.transform.Find("daily/clear").gameObject.activeSelf);		// every daily mission cleared
			Assert.False(top.transform.Find("limited/clear").gameObject.activeSelf);
			Assert.True(top.transform.Find("daily/bonus").gameObject.activeSelf);
			Assert.Equal("Spring", HomeUi.Text(top, "limited/info/title"));

			Game.Answer("game/LimitedMissionViewed", "{\"res_code\":0}");
			HomeUi.Tap(top, "limited");
			var list = HomeUi.Window<HomeMissionList>();
			Assert.True(Game.RunUntil(() => !PorthosComm.networkData.isNewLimitedMission));	// seen once the server is told
			Assert.Equal(1, HomeUi.Calls("game/LimitedMissionViewed"));
			var cells = list.GetComponentsInChildren<HomeOrderCell>();
			// Uncleared Combo comes before cleared Erase.
			Assert.Equal(new[] { "Combo", "Erase" }, cells.Select(c => c.RefData.title));		// cleared ones last
			// Combo's progress value is 1, from Mission's default.
			Assert.Equal("1 / ", cells[0].transform.Find("status/current").GetComponent<UILabel>().text);
			HomeUi.Close(list);

			// No daily mission today: the list opens empty.
			AnswerMissions("", Mission(3, "Erase", 0));
			// Reopening the top makes it load the answer set just above, which has an empty daily
			// list.
			HomeUi.Close(top);
			top = HomeUi.Open<HomeMissionTop>("Prefabs/UI/Home/HomeMissionTop");
			HomeUi.Tap(top, "daily");
			list = HomeUi.Window<HomeMissionList>();
			Assert.Empty(list.GetComponentsInChildren<HomeOrderCell>());
			HomeUi.Close(list, top);
		}

		[Theory]
		[InlineData(1, 1, "order_type_1play")]
		[InlineData(2, 1, "order_type_total")]
		[InlineData(1, 2, "order_type_event")]
		public void MissionCountTypeIcon(int countType, int missionType, string sprite)
		{
			// missionType 2 gives the event icon even with countType 1. Under missionType 1,
			// countType 1 maps to the single-play icon and 2 to the total icon.
			Assert.Equal(sprite, HomeOrderCell.GetPlayCountTypeSpriteName(countType, missionType));
		}

		// The login bonus at the home's start: the page of ten days holding today, today marked, tomorrow next.
		[Theory]
		[InlineData(3, 7, 1, 3)]
		[InlineData(12, 14, 11, 2)]
		[InlineData(10, 10, 1, 10)]
		public void LoginBonusShowsTodaysPage(int day, int days, int first, int today)
		{
			var home = HomeUi.Home(1, 0, HomeUi.Chara(1, 1, 20, 0));
			// Day i's prize is i*10, and every day before today is marked.
			var items = new JsonArray(Enumerable.Range(1, days).Select(i => JsonNode.Parse("{\"prize\":{\"prize_type\":1,\"prize_id\":0,\"prize_num\":" + (i * 10) + "},\"is_mark\":" + (i < day ? 1 : 0) + "}")).ToArray());
			home["login_bonus_list"] = new JsonArray(new JsonObject { ["month"] = 4, ["login_num"] = day, ["message"] = "Welcome", ["item_list"] = items,
				["reward"] = JsonNode.Parse("[{\"prize\":{\"prize_type\":1,\"prize_id\":0,\"prize_num\":" + (day * 10) + "}}]") });
			Game.Answer("game/Home", home.ToJsonString());
			HomeManager.ChangeHome(Home.eStartup.Home);
			var bonus = HomeUi.Window<HomeLoginBonus>();
			var cells = bonus.GetComponentsInChildren<HomeLoginBonusCell>(true);
			// Lets 90 steps pass (the condition never holds) before reading the cells.
			Game.RunUntil(() => false, 90);
			Assert.Equal(first + " Day", cells[0].m_labelDay.text);
			// The page holds at most ten days from first. For day 12 of 14, first is 11, so
			// min(10, 14-11+1) = 4 cells.
			Assert.Equal(System.Math.Min(10, days - first + 1), cells.Length);
			Assert.True(cells[today - 1].check);
			// When today is the page's last cell, both sides are false. The && also keeps
			// cells[today] from reading past the end: for day 10 of 10, today is 10 and there are
			// 10 cells.
			Assert.Equal(today < cells.Length, today < cells.Length && cells[today].next);
			// The prize label shows day*10 with a thousands separator, for example "120" for day
			// 12.
			Assert.Equal((day * 10).ToString("#,0"), bonus.m_labelPrizeNum.text);
			// An empty bonus list is answered before closing, so a later Home request does not
			// bring the bonus back.
			home["login_bonus_list"] = new JsonArray();
			Game.Answer("game/Home", home.ToJsonString());
			HomeUi.Close(bonus);
			Assert.True(Game.RunUntil(() => !HomeLoginBonusManager.Exists));
		}
	}
}
