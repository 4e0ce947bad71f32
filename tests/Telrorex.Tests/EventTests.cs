using System.Linq;
using System.Text.Json.Nodes;
using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// Job 17: the travel event's medal boxes left unopened, offered again at the home's start; opening one, and a refused open.
	public class EventTests
	{
		const int Play = 77;

		// The home started again with the boxes of play 77 (box 2 opened with 5 medals); the medal window opens.
		static HomeTravelEventMedalGet Start(out JsonObject home)
		{
			home = HomeUi.Home(1, 0, HomeUi.Chara(1, 1, 20, 0));
			HomeUi.Reload(home);
			home["not_open_play_id"] = Play;
			home["opened_medal_list"] = new JsonArray(0, 5, 0);
			home["need_cp_open_box"] = 0;
			Game.Answer("game/Home", home.ToJsonString());
			Game.Answer("game/ExitMedalBox", "{\"res_code\":0}");
			HomeManager.ChangeHome(Telrorex.Home.eStartup.Home);
			return HomeUi.Window<HomeTravelEventMedalGet>();
		}

		static HomeTravelEventMedalGet_Item[] Boxes(Component w) { return w.GetComponentsInChildren<HomeTravelEventMedalGet_Item>().OrderBy(i => i.boxId).ToArray(); }

		static string Opened(JsonObject home, int box, int medals)
		{
			string list = string.Join(",", new[] { 1, 2, 3 }.Select(b => "{\"play_id\":" + Play + ",\"box_id\":" + b + ",\"base_medal_num\":5,\"medal_num\":" + (b == box ? medals : 5) +
				",\"open_flg\":" + (b == box || b == 2 ? 1 : 0) + ",\"open_now_flg\":" + (b == box ? 1 : 0) + "}"));
			return "{\"res_code\":0,\"user_data\":" + home["user_data"].ToJsonString() + ",\"need_cp_open_box\":0,\"get_medal_num\":" + medals + ",\"travel_medal_box_list\":[" + list + "]}";
		}

		static void Finish(HomeTravelEventMedalGet w, JsonObject home)
		{
			int exits = HomeUi.Calls("game/ExitMedalBox");
			HomeUi.Close(w);
			Assert.True(Game.RunUntil(() => HomeUi.Calls("game/ExitMedalBox") == exits + 1));
			Assert.Equal(Play.ToString(), Game.Server.Requests.Last(c => c.Path.EndsWith("game/ExitMedalBox.do")).Params["play_id"]);
			Assert.True(Game.RunUntil(Game.AtHome, 3000));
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
			Game.Answer("game/OpenMedalBox", "{\"res_code\":10,\"client_wait\":0}");
			int before = HomeUi.Calls("game/OpenMedalBox");
			HomeUi.Tap(boxes[0].gameObject);
			HomeUi.Answer("DialogError", "center_btn");
			Game.RunUntil(() => false, 10);
			Assert.Equal(new[] { true, false, true }, boxes.Select(b => b.m_button.isEnabled));
			Assert.True(w.isReturnButtonEnabled);
			Game.Answer("game/OpenMedalBox", Opened(home, 1, 5));
			HomeUi.Tap(boxes[0].gameObject, 120);
			Assert.Equal(before + 2, HomeUi.Calls("game/OpenMedalBox"));
			Assert.False(boxes[0].m_button.isEnabled);
			Finish(w, home);
		}
	}
}
