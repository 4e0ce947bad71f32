using System.Linq;
using System.Text.Json.Nodes;
using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// The travel event's medal boxes left unopened, offered again at the home's start; opening one, and a refused open;
	// the collection event's box from the home's event button; the event play dialog of the home's play button; the theater
	// week's season clear at the home's start.
	public class EventTests
	{
		const int Play = 77;

		// The home started again with the boxes of play 77 (box 2 opened with 5 medals); the medal window opens.
		static HomeTravelEventMedalGet Start(out JsonObject home)
		{
			home = HomeUi.Home(1, 0, HomeUi.Chara(1, 1, 20, 0));
			HomeUi.Reload(home);
			// This is added after Reload, so only the restarted home below is given the boxes.
			home["not_open_play_id"] = Play;
			// Only box 2 is open, with 5 medals.
			home["opened_medal_list"] = new JsonArray(0, 5, 0);
			home["need_cp_open_box"] = 0;
			Game.Answer("game/Home", home.ToJsonString());
			// Answered ahead of time for when the window closes.
			Game.Answer("game/ExitMedalBox", "{\"res_code\":0}");
			HomeManager.ChangeHome(Telrorex.Home.eStartup.Home);
			return HomeUi.Window<HomeTravelEventMedalGet>();
		}

		/// <summary>
		/// Ordered by box id, so index 0 is box 1.
		/// </summary>
		static HomeTravelEventMedalGet_Item[] Boxes(Component w) { return w.GetComponentsInChildren<HomeTravelEventMedalGet_Item>().OrderBy(i => i.boxId).ToArray(); }

		static string Opened(JsonObject home, int box, int medals)
		{
			// Opened(home, 1, 12), for example, gives box 1 12 medals and opened now, box 2 open
			// with 5, and box 3 closed with 5.
			string list = string.Join(",", new[] { 1, 2, 3 }.Select(b => "{\"play_id\":" + Play + ",\"box_id\":" + b + ",\"base_medal_num\":5,\"medal_num\":" + (b == box ? medals : 5) +
				",\"open_flg\":" + (b == box || b == 2 ? 1 : 0) + ",\"open_now_flg\":" + (b == box ? 1 : 0) + "}"));
			return "{\"res_code\":0,\"user_data\":" + home["user_data"].ToJsonString() + ",\"need_cp_open_box\":0,\"get_medal_num\":" + medals + ",\"travel_medal_box_list\":[" + list + "]}";
		}

		static void Finish(HomeTravelEventMedalGet w, JsonObject home)
		{
			// Exactly one more ExitMedalBox is expected once the window closes.
			int exits = HomeUi.Calls("game/ExitMedalBox");
			HomeUi.Close(w);
			Assert.True(Game.RunUntil(() => HomeUi.Calls("game/ExitMedalBox") == exits + 1));
			Assert.Equal(Play.ToString(), Game.Server.Requests.Last(c => c.Path.EndsWith("game/ExitMedalBox.do")).Params["play_id"]);
			Assert.True(Game.RunUntil(Game.AtHome, 3000));
			// Removed so that later reloads do not offer the boxes again.
			home.Remove("not_open_play_id");
			HomeUi.Reload(home);	// the boxes are over
		}

		[Fact]
		public void UnopenedBoxOpensFromTheHomeStart()
		{
			var w = Start(out var home);
			var boxes = Boxes(w);
			Assert.Equal(new[] { true, false, true }, boxes.Select(b => b.m_button.isEnabled));	// the opened one stays open
			Game.Answer("game/OpenMedalBox", Opened(home, 1, 12));
			HomeUi.Tap(boxes[0].gameObject, 120);
			Assert.Equal(Play + ",1", string.Join(",", new[] { "play_id", "open_box_id" }.Select(p => Game.Server.Requests.Last(c => c.Path.EndsWith("game/OpenMedalBox.do")).Params[p])));
			Assert.Equal(new[] { false, false, true }, boxes.Select(b => b.m_button.isEnabled));
			// The medal count from the answer's get_medal_num.
			Assert.Equal("×12", boxes[0].m_medalNumSpLabel.text);
			Assert.True(boxes[0].m_medalNumSpLabel.gameObject.activeSelf);		// more than the base medals: the special look
			Finish(w, home);
		}

		// A refused open hands the taps back: the other boxes and the return button work again, and the box can be tapped again.
		[Fact]
		public void RefusedOpenGivesTheTapsBack()
		{
			var w = Start(out var home);
			var boxes = Boxes(w);
			// A nonzero res_code refuses the open.
			Game.Answer("game/OpenMedalBox", "{\"res_code\":10,\"client_wait\":0}");
			int before = HomeUi.Calls("game/OpenMedalBox");
			HomeUi.Tap(boxes[0].gameObject);
			HomeUi.Answer("DialogError", "center_btn");
			// Runs 10 steps whatever the result, giving the window time to hand the taps back.
			Game.RunUntil(() => false, 10);
			Assert.Equal(new[] { true, false, true }, boxes.Select(b => b.m_button.isEnabled));
			Assert.True(w.isReturnButtonEnabled);
			Game.Answer("game/OpenMedalBox", Opened(home, 1, 5));
			HomeUi.Tap(boxes[0].gameObject, 120);
			// Two calls: the refused open and the retry.
			Assert.Equal(before + 2, HomeUi.Calls("game/OpenMedalBox"));
			Assert.False(boxes[0].m_button.isEnabled);
			Finish(w, home);
		}

		// The collection event's window from the home's event button: the server's status (round, collected objects, prize,
		// rank) shown with the event's files from the asset server; the how-to-play opens once, the first time, and is reported seen.
		[Theory]
		[InlineData(1)]
		[InlineData(0)]
		public void CollectionEventShowsTheServersBoxFromTheHome(int seen)
		{
			var home = HomeUi.Home(1, 0, HomeUi.Chara(1, 1, 20, 0));
			home["event_base"] = HomeUi.CollectionEventBase(seen);
			HomeUi.Restart(home);
			Game.Answer("game/SetEventView", "{\"res_code\":0}");
			Game.Answer("game/CollectionEventInfo", "{\"res_code\":0,\"collection_event_info\":{\"is_enable\":1,\"event_base\":" + home["event_base"].ToJsonString() +
				",\"status\":{\"now_round\":2,\"round_max\":3,\"round_clear\":1,\"all_complete\":0,\"text_reword\":\"Gift\",\"collection_max\":3,\"have_collection_list\":[1,3]," +
				"\"prize_list\":[{\"prize_type\":2,\"prize_id\":0,\"prize_num\":300}],\"ranking_enable\":1,\"my_ranking\":{\"rank\":12,\"user_id\":1,\"chara\":1,\"name\":\"Me\",\"point\":40}}}}");
			int views = HomeUi.Calls("game/SetEventView");
			// The decoration shows once the event's files are in.
			Assert.True(Game.RunUntil(() => PorthosHome.Instance.transform.Find("play/event/BtnDeco(Clone)")?.gameObject.activeInHierarchy == true));	// the event's button, decorated
			HomeUi.Tap(PorthosHome.Instance, "play/event");
			var w = HomeUi.Window<HomeEventCollectionList>();
			Assert.Equal(HomeUi.CollectionEventId.ToString(), Game.Server.Requests.Last(c => c.Path.EndsWith("game/CollectionEventInfo.do")).Params["event_id"]);
			// The rank label comes from my_ranking's rank 12.
			Assert.Equal(new[] { "開催期間 12/25 23:59", "12位" }, new[] { HomeUi.Text(w, "period"), HomeUi.Text(w, "rank") });
			var prize = w.GetComponentInChildren<HomeEventCollectionListPrize>();
			// "2" is now_round, and prize_type 2 shows the money icon.
			Assert.Equal(new[] { "2", "Gift", "money_icon" }, new[] { prize.m_labelNumberOfBox.text, prize.m_labelPresentCondition.text, prize.m_spritePresentIcon.spriteName });
			Assert.True(prize.m_halfwayRootObj.activeSelf);
			var box = w.GetComponentInChildren<HomeEventCollectionBox>();
			Assert.Equal("Box02(Clone)", box.name);		// the second round's box
			// have_collection_list [1,3] fills frames 1 and 3 and leaves frame 2 empty.
			Assert.Equal(new[] { "Obj01(Clone)", null, "Obj03(Clone)" }, box.m_attachNodeArray.Select(n => n.GetComponentInChildren<HomeEventCollectionBox_ObjFrame>()?.m_objRoot.GetChild(0).name));
			var help = Object.FindObjectOfType<WindowWebView>();
			// The how-to-play opens and is reported seen only when the event was not seen yet.
			Assert.Equal(seen == 0, help != null);
			Assert.Equal(views + (seen == 0 ? 1 : 0), HomeUi.Calls("game/SetEventView"));
			if (help != null) HomeUi.Tap(help, "return_btn");
			HomeUi.Close(w);
			// The shipped event is put back so later tests see the usual home.
			home["event_base"] = HomeUi.ShippedHome()["event_base"].DeepClone();
			HomeUi.Restart(home);
		}

		// An open event with its dialog flag set: the home's play button opens the event play dialog instead of the item
		// selection; its normal play opens the item selection for a normal round, its event play for the event's round (the
		// event's id sent with PreGameStart); its return button and the back key close it back to the home.
		[Fact]
		public void EventPlayDialogChoosesNormalOrEventPlay()
		{
			var home = HomeUi.Home(1, 0, HomeUi.Chara(1, 1, 20, 0));
			home["event_base"] = HomeUi.CollectionEventBase(1);
			home["event_base"]["dialog_flg"] = 1;
			HomeUi.Restart(home);
			// A normal play sends event_id 0, and an event play sends the event's id.
			foreach (var (button, mode, eventId) in new[] { ("normal_btn", Telrorex.Home.ePlayMode.Normal, 0), ("event_btn", Telrorex.Home.ePlayMode.Event, HomeUi.CollectionEventId) })
			{
				var dialog = PlayDialog();
				int calls = HomeUi.Calls("game/PreGameStart");
				HomeUi.Tap(dialog, button);
				var select = HomeUi.Window<HomeSelectItem>();
				// Unity's == gives true once the dialog is destroyed.
				Assert.True(Game.RunUntil(() => dialog == null), "the dialog stayed open");
				Assert.Equal(mode, HomeManager.playMode);
				Assert.True(Game.RunUntil(() => HomeUi.Calls("game/PreGameStart") > calls));
				Assert.Equal(eventId.ToString(), Game.Server.Requests.Last(c => c.Path.EndsWith("game/PreGameStart.do")).Params["event_id"]);
				HomeUi.Close(select);
				Assert.True(Game.RunUntil(Game.AtHome, 3000));
			}
			// The dialog's return button closes it back to the home.
			HomeUi.Close(PlayDialog());
			var back = PlayDialog();
			HomeUi.Back();
			Assert.True(Game.RunUntil(() => back == null), "the back key did not close the dialog");
			// The back key closes the dialog without opening the item selection.
			Assert.Null(Object.FindObjectOfType<HomeSelectItem>());
			Assert.True(Game.RunUntil(Game.AtHome, 3000));
			home["event_base"] = HomeUi.ShippedHome()["event_base"].DeepClone();
			HomeUi.Restart(home);
		}

		static Framework.UiWindow PlayDialog()
		{
			HomeUi.Tap(PorthosHome.Instance, "play/start");
			GameObject d = null;
			Assert.True(Game.RunUntil(() => (d = GameObject.Find("EventPlayDialog(Clone)")) != null && d.GetComponent<Framework.UiWindow>().Opened), "the event play dialog did not open");
			Assert.Null(Object.FindObjectOfType<HomeSelectItem>());
			return d.GetComponent<Framework.UiWindow>();
		}

		// A season of the theater week cleared: the home's start shows the window with the server's points and the last season's
		// reward, the cleared seasons' icons (the last one animated), and whether a season is left; it closes back to the home.
		[Theory]
		[InlineData(2, "RESULT_DAILY_HAVE_NEXT_MISSION")]
		[InlineData(3, "RESULT_DAILY_NO_MISSION_LEFT")]
		public void TheaterWeekClearOpensAtTheHomeStart(int level, string message)
		{
			var home = HomeUi.Home(1, 0, HomeUi.Chara(1, 1, 20, 0));
			// point 1500 against next_clear_point 3000 fills the gauge to 0.5. The last season's
			// prize_type 700 with 50 shows "dia_icon" and "50".
			home["friend_ranking_event"] = JsonNode.Parse("{\"is_enable\":1,\"next_clear_point\":3000,\"point\":1500,\"clear_level_list\":[{\"level\":1,\"clear_point\":500," +
				"\"point\":600,\"prize_type\":600,\"prize_id\":0,\"prize_num\":10},{\"level\":" + level + ",\"clear_point\":1000,\"point\":1500,\"prize_type\":700,\"prize_id\":0,\"prize_num\":50}]}");
			HomeUi.Reload(home);
			HomeManager.ChangeHome(Telrorex.Home.eStartup.Home);
			var w = HomeUi.Window<EventTheaterWeekClear>();
			Engine.Step();		// the cell's Start
			var cell = w.GetComponentInChildren<EventTheatherWeekCell>();
			Assert.Equal(new[] { "1,500", "3,000", "dia_icon", "50", Localization.Get(message) }, new[] { HomeUi.Text(cell, "total"), HomeUi.Text(cell, "goal"),
				w.transform.Find("bonus").GetComponent<UISprite>().spriteName, HomeUi.Text(w, "bonus/amount"), HomeUi.Text(w, "msg") });
			Assert.Equal(0.5f, cell.transform.Find("gauge").GetComponent<UIProgressBar>().value, 3);
			// Icons up to the highest cleared level show clear: level 3 marks all three, and level
			// 2 marks the first two.
			Assert.Equal(new[] { true, true, level == 3 }, new[] { 1, 2, 3 }.Select(i => w.transform.Find("icons/" + i + "/clear").gameObject.activeSelf));
			// Only the last cleared season's icon is in the "On" state.
			Assert.Equal(new[] { false, level == 2, level == 3 }, new[] { 1, 2, 3 }.Select(i => w.transform.Find("icons/" + i).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("On")));
			HomeUi.Close(w);
			Assert.True(Game.RunUntil(Game.AtHome, 3000));
			home["friend_ranking_event"] = HomeUi.ShippedHome()["friend_ranking_event"].DeepClone();
			HomeUi.Restart(home);
		}
	}
}
