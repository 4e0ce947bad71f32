/*
 * Opens the travel event from the home's button with server answers built here: areas and stages
 * as JSON, then the event's item selection and a travel round's pause menu. Each test first
 * restarts the home with a travel event base. Before an open can be answered, it queues the
 * matching server answers. It taps through the windows, then puts back the shipped event base and
 * restarts the home, so later tests see the home as shipped. Stage and Area are internal so other
 * tests can build the same JSON.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// The travel event from the home's event button: the stage select with the areas' maps (shipped with the
	// server's asset files), then a stage's item selection.
	public class TravelEventTests
	{
		/// <summary>
		/// One stage: Stage(1,2,1) gives area 1, stage 2, main message "Main2", active. It has
		/// three sub missions "Sub1" to "Sub3", and only the first is cleared, which the star and
		/// Clear checks rely on.
		/// </summary>
		internal static string Stage(int area, int stage, int active) => "{\"area_id\":" + area + ",\"stage_id\":" + stage + ",\"message\":\"Main" + stage + "\",\"count_type\":1,\"old_value\":0,\"bonus_value\":0,"
			+ "\"value\":0,\"clear_value\":100,\"is_active\":" + active + ",\"is_special\":0,\"is_clear\":0,\"is_sub_comp\":0,\"is_clear_now\":0,\"is_sub_comp_now\":0,"
			+ "\"prize_data\":{\"prize_type\":600,\"prize_id\":0,\"prize_num\":100},\"sub_prize_data\":{\"prize_type\":700,\"prize_id\":0,\"prize_num\":5},\"sub_mission_list\":["
			+ string.Join(",", new[] { 1, 2, 3 }.Select(s => "{\"area_id\":" + area + ",\"stage_id\":" + stage + ",\"sub_mission_id\":" + s + ",\"message\":\"Sub" + s + "\",\"count_type\":1,"
				+ "\"old_value\":0,\"bonus_value\":0,\"value\":0,\"clear_value\":10,\"is_clear\":" + (s == 1 ? 1 : 0) + ",\"is_clear_now\":0}")) + "]}";

		/// <summary>
		/// active_month 9 and active_date 1 are the date a closed area's mask shows.
		/// </summary>
		internal static string Area(int area, int active) => "{\"area_id\":" + area + ",\"is_clear\":0,\"is_sub_comp\":0,\"is_clear_now\":0,\"is_sub_comp_now\":0,\"is_active\":" + active
			+ ",\"active_month\":9,\"active_date\":1,\"prize_data_list\":[],\"sub_prize_data_list\":[],\"area_clear_message\":\"\"}";

		// An event that boosts the player's cast marks it on the item selection.
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void EventButtonOpensTheStageSelectWithItsMapsThenAStagesItems(bool boostByCast)
		{
			var home = HomeUi.Home(1, 500, HomeUi.Chara(1, 1, 20, 0));
			home["event_base"] = HomeUi.TravelEventBase();
			// The boost list names cast 1, the cast given to the home. The item selection's leader
			// then gets the boost icon, which is checked near the end.
			if (boostByCast) home["event_base"]["boost_character_id_list"] = new JsonArray(1);
			HomeUi.Restart(home);
			// The button is tapped only after its decoration is in place, so the home is ready for
			// the tap.
			Assert.True(Game.RunUntil(() => PorthosHome.Instance.transform.Find("play/event/BtnDeco(Clone)") != null));	// the event's button, decorated
			// The lists are given out of order (area 2 before area 1; stages 2, 1, 3 of area 1) to
			// check that the stage select orders them. Stage 3 and area 2 are inactive, and rank 4
			// is the rank label's value.
			Game.Answer("game/PreEventStart", "{\"res_code\":0,\"travel_area_list\":[" + Area(2, 0) + "," + Area(1, 1) + "],\"travel_stage_list\":["
				+ string.Join(",", new[] { Stage(1, 2, 1), Stage(1, 1, 1), Stage(1, 3, 0), Stage(2, 1, 0) }) + "],\"ranking_enable\":1,\"my_ranking\":{\"rank\":4,\"user_id\":1,\"chara\":1,\"name\":\"Me\",\"point\":40}}");
			// With no stage chosen before, stage 2 is the last active stage in area 1, so the
			// cursor sits there.
			int cursor = HomeStatics.EventData.Travel.stageData?.stage_id ?? 2;		// the stage chosen last, else the last open one
			HomeUi.Tap(PorthosHome.Instance, "play/event");
			var select = HomeUi.Window<HomeTravelEventStageSelect>();
			// The event start request carries this event's id.
			Assert.Equal(HomeUi.TravelEventId.ToString(), Game.Server.Requests.Last(c => c.Path.EndsWith("game/PreEventStart.do")).Params["event_id"]);
			Assert.Equal(string.Format(LocalizationManager.Get("EVENT_RANKING_MEDAL_NOW_RANK_FORMAT"), 4), HomeUi.Text(select, "rank"));

			// The first area's map, its stages in order with the cursor; the next area is still closed.
			var map = select.transform.Find("pages/Map01(Clone)");
			Assert.True(map.gameObject.activeSelf);
			Assert.False(select.transform.Find("pages/Map02(Clone)").gameObject.activeSelf);
			var cells = map.GetComponentsInChildren<UiTravelEventStageCell>();
			Assert.Equal(new[] { "1", "2", "3" }, cells.Select(c => c.m_stageNumLabel.text));
			// Stage 3 is inactive, so its button is off.
			Assert.Equal(new[] { true, true, false }, cells.Select(c => c.m_button.isEnabled));
			// Only sub mission 1 is cleared, so only the first star of stage 1 shows.
			Assert.Equal(new[] { true, false, false }, cells[0].m_subMissionStarObjArray.Select(s => s.activeSelf));
			Assert.NotNull(cells[0].transform.Find("cast/StageCastIcon(Clone)"));
			Assert.NotNull(map.Find(cursor + "/TravelEventStageCursor(Clone)"));
			// On the first page there is no earlier page, and area 1 is active, so the closed-area
			// mask is hidden.
			Assert.Equal(new[] { false, true, false }, new[] { "prev_btn", "next_btn", "mask" }.Select(p => select.transform.Find(p).gameObject.activeSelf));
			HomeUi.Tap(select, "next_btn");
			Assert.True(select.transform.Find("pages/Map02(Clone)").gameObject.activeSelf);
			// Area 2 is inactive, so its page shows the mask with the opening date, month 9 and
			// day 1, from Area.
			Assert.Equal(string.Format(LocalizationManager.Get("EVENT_TRAVEL_STAGE_SELECT_AREA_ACTIVATION_FORMAT"), 9, 1), HomeUi.Text(select, "mask/date"));
			HomeUi.Tap(select, "prev_btn");
			Assert.True(map.gameObject.activeSelf);

			// A stage's cell opens its item selection (PreGameStart for the event) with the stage's missions and the chance time.
			Game.Answer("game/PreGameStart", "{\"res_code\":0,\"puzzle_item_list\":[{\"base_puzzle_item_id\":7,\"puzzle_item_id\":70,\"price\":300,\"default_price\":300,\"sale_flg\":0,"
				+ "\"have_free_ticket_num\":0,\"name\":\"Boost\",\"description\":\"\"}],\"daily_mission_list\":[],\"limited_mission_list\":[],\"boost_data\":{\"enable\":1,\"remain_time\":90000}}");
			// Stage 1's cell: the item selection's area and stage label reads 1 and 1.
			HomeUi.Tap(cells[0].gameObject);
			var items = HomeUi.Window<HomeTravelEventSelectItem>();
			Assert.Equal(HomeUi.TravelEventId.ToString(), Game.Server.Requests.Last(c => c.Path.EndsWith("game/PreGameStart.do")).Params["event_id"]);
			Assert.Equal(string.Format(LocalizationManager.Get("EVENT_TRAVEL_ITEM_SELECT_AREA_STAGE_FORMAT"), 1, 1), HomeUi.Text(items, "area_stage"));
			Assert.Equal(new[] { "Main1", "Sub1", "Sub2", "Sub3" }, new[] { "main", "sub/1", "sub/2", "sub/3" }.Select(p => HomeUi.Text(items, p + "/text")));
			// The price 300 shows under the item's base id 7, not its item id 70.
			Assert.Equal("300", HomeUi.Text(items, "items/7/number"));
			Assert.True(items.transform.Find("chance").gameObject.activeSelf);
			// 90 s counted down in real time since the answer came (a busy machine may have taken a second or two).
			Assert.Contains(HomeUi.Text(items, "chance/label"), new[] { "01:30", "01:29", "01:28" }.Select(t => string.Format(LocalizationManager.Get("SELECT_ITEM_CHANCE_ITEM_REMAIN_TIME_FORMAT"), t)));
			Assert.False(items.transform.Find("items/7").GetComponent<Collider>().enabled);		// the boost item waits for the chance time's end
			Assert.NotNull(items.transform.Find("cell/TravelEventStageCell(Clone)"));
			Assert.Equal(boostByCast, items.transform.Find("leader/BoostCastIcon(Clone)") != null);
			// The item selection is closed before the stage select, the order they were opened in
			// reversed.
			HomeUi.Close(items, select);
			Assert.True(Game.RunUntil(Game.AtHome, 3000), "the home did not come back");
			// The shipped event base is put back and the home restarted, so later tests see the
			// shipped event.
			home["event_base"] = HomeUi.ShippedHome()["event_base"].DeepClone();
			HomeUi.Restart(home);
		}

		// A refused event start still opens the stage select, without pages to turn, and it closes back to the home.
		[Fact]
		public void RefusedEventStartStillOpensTheStageSelect()
		{
			var home = HomeUi.Home(1, 500, HomeUi.Chara(1, 1, 20, 0));
			home["event_base"] = HomeUi.TravelEventBase();
			HomeUi.Restart(home);
			// A non-zero res_code brings an error dialog, answered with its center button, before
			// the stage select opens.
			Game.Answer("game/PreEventStart", "{\"res_code\":10,\"client_wait\":0}");
			HomeUi.Tap(PorthosHome.Instance, "play/event");
			HomeUi.Answer("DialogError", "center_btn");
			var select = HomeUi.Window<HomeTravelEventStageSelect>();
			// With no areas answered, neither page button shows.
			Assert.Equal(new[] { false, false }, new[] { "prev_btn", "next_btn" }.Select(p => select.transform.Find(p).gameObject.activeSelf));
			HomeUi.Close(select);
			Assert.True(Game.RunUntil(Game.AtHome, 3000), "the home did not come back");
			home["event_base"] = HomeUi.ShippedHome()["event_base"].DeepClone();
			HomeUi.Restart(home);
		}

		// A travel round's pause menu is the event's page: the stage's area and number, its cell, its main and sub missions
		// (the one cleared marked); quit leaves the round for the home.
		[Fact]
		public void TravelRoundsPauseMenuShowsItsStageAndMissions()
		{
			var home = HomeUi.Home(1, 500, HomeUi.Chara(1, 1, 20, 0));
			home["event_base"] = HomeUi.TravelEventBase();
			HomeUi.Restart(home);
			// One active area with one active stage, so the stage select has a single cell to tap.
			Game.Answer("game/PreEventStart", "{\"res_code\":0,\"travel_area_list\":[" + Area(1, 1) + "],\"travel_stage_list\":[" + Stage(1, 1, 1) + "],\"ranking_enable\":0}");
			Game.Answer("game/PreGameStart", "{\"res_code\":0,\"puzzle_item_list\":[],\"daily_mission_list\":[],\"limited_mission_list\":[],\"boost_data\":{\"enable\":0,\"remain_time\":0}}");
			var start = Round.GameStart(3);
			// The game start answer carries the stage, which the round's pause menu later shows.
			start["travel_stage_data"] = JsonNode.Parse(Stage(1, 1, 1));
			Game.Answer("game/GameStart", start.ToJsonString());
			HomeUi.Tap(PorthosHome.Instance, "play/event");
			HomeUi.Tap(HomeUi.Window<HomeTravelEventStageSelect>().GetComponentInChildren<UiTravelEventStageCell>().gameObject);
			HomeUi.Tap(HomeUi.Window<HomeTravelEventSelectItem>(), "start", 1);
			// Up to 2400 frames for the puzzle scene to load, its sequence to exist and the cursor
			// to take touches.
			Assert.True(Game.RunUntil(() => SceneManager.IsCurrentScene("puzzle") && SingletonBase<PuzzleSequence>.Instance != null && PuzzleCursor.isControllable, 2400), "the event's round did not start");
			HomeUi.Tap(Object.FindObjectOfType<UiPauseMenuButton>().gameObject);
			var menu = UiPauseMenu.Instance.m_menuRoot.transform;
			// A travel round shows the Event page in place of the Normal one.
			Assert.Equal(new[] { false, true }, new[] { "Normal", "Event" }.Select(p => menu.Find(p).gameObject.activeSelf));
			var page = menu.Find("Event");
			Assert.Equal(string.Format(LocalizationManager.Get("PAUSE_MENU_EVENT_AREA_STAGE_FORMAT"), 1, 1), HomeUi.Text(page, "Stage"));
			Assert.Equal(new[] { "Main1", "Sub1", "Sub2", "Sub3" }, new[] { "Main", "Sub/1", "Sub/2", "Sub/3" }.Select(p => HomeUi.Text(page, p + "/Text")));
			// Only Sub/1 sits in its Clear animation's Stay state, matching the one cleared sub
			// mission in Stage.
			Assert.Equal(new[] { false, true, false, false }, new[] { "Main", "Sub/1", "Sub/2", "Sub/3" }.Select(p => page.Find(p + "/Clear").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Stay")));
			Assert.NotNull(page.Find("Icon/TravelEventStageCell(Clone)/cast/StageCastIcon(Clone)"));
			HomeUi.Tap(page, "Quit");
			// Quit goes through the scene change back to the home scene and waits for the home to
			// settle.
			Assert.True(Game.RunUntil(() => SceneManager.IsCurrentScene("home") && Game.AtHome(), 3000), "the home did not come back");
			home["event_base"] = HomeUi.ShippedHome()["event_base"].DeepClone();
			HomeUi.Restart(home);
		}
	}
}
