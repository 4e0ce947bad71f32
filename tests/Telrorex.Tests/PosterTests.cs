using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Telrorex.Tests
{
	// The poster select from the home's mission top, with the server's posters and their covers from the
	// asset server (the shipped covers and pictures of posters 999, the first, and 1).
	public class PosterTests
	{
		/// <summary>
		/// Two missions: mission 1 open at 0 of 3, mission 2 cleared at 5 of 5; open and active set
		/// is_open and is_active.
		/// </summary>
		internal static string Poster(int id, int open, int active)
		{
			return "{\"id\":" + id + ",\"difficulty\":1,\"message\":\"Story" + id + "\",\"cast_name\":\"Cast\",\"is_open\":" + open + ",\"is_active\":" + active +
				",\"is_active_once\":0,\"is_clear\":0,\"comp_prize_type\":1,\"comp_prize_id\":0,\"comp_prize_num\":100,\"clear_mission_id_list\":[],\"poster_mission_list\":[" +
				"{\"id\":1,\"title\":\"m1\",\"message\":\"Play\",\"count_type\":1,\"is_clear\":0,\"value\":0,\"clear_value\":3,\"prize_type\":1,\"prize_id\":0,\"prize_num\":10}," +
				"{\"id\":2,\"title\":\"m2\",\"message\":\"Score\",\"count_type\":2,\"is_clear\":1,\"value\":5,\"clear_value\":5,\"prize_type\":1,\"prize_id\":0,\"prize_num\":10}]}";
		}

		/// <summary>
		/// The answer of PosterOpen and PosterSwitch, carrying the given posters.
		/// </summary>
		static string Posters(string list) { return "{\"res_code\":0,\"poster_mission_new_num\":0,\"mission_num\":2,\"clear_mission_num\":1,\"poster_list\":[" + list + "]}"; }

		// The first poster is worn; the next one is opened when first shown (PosterOpen) and worn on the challenge (PosterSwitch).
		[Fact]
		public void PosterSelectOpensSwitchesAndClosesFromTheHome()
		{
			var home = HomeUi.Home(1, 0, HomeUi.Chara(1, 1, 20, 0));
			home["first_mission_clear_flg_list"] = new JsonArray(0, 0, 1);	// the first poster done: others may be taken
			HomeUi.Reload(home);
			// Poster 999 is open and worn, poster 1 neither.
			Game.Answer("game/MissionList", "{\"res_code\":0,\"regular_mission_list\":[],\"daily_mission_list\":[],\"limited_mission_list\":[],\"poster_list\":[" + Poster(999, 1, 1) + "," + Poster(1, 0, 0) +
				"],\"regular_mission_clear_num\":0,\"limited_mission_clear_num\":0,\"daily_mission_sale_flg\":0,\"critic_event\":{\"enable\":0,\"event_type\":0,\"name\":\"\",\"end_tm\":\"\"},\"limited_mission_end_tm\":\"\",\"is_new_limited_mission\":0}");
			var top = HomeUi.Open<HomeMissionTop>("Prefabs/UI/Home/HomeMissionTop");
			Assert.True(top.transform.Find("poster/new").gameObject.activeSelf);		// poster 1 not opened yet
			HomeUi.Tap(top, "poster");
			var select = HomeUi.Window<HomeMakePosterSelect>();
			Assert.Equal("[No.0] Story999", HomeUi.Text(select, "story/text"));
			Assert.NotNull(select.transform.Find("poster/Cover999(Clone)"));
			Assert.Equal("Picture999", select.transform.Find("poster/Cover999(Clone)/picture").GetComponent<UITexture>().mainTexture.name, ignoreCase: true);	// under its cover
			// No prev on the first poster.
			Assert.False(select.transform.Find("prev").gameObject.activeSelf);
			Assert.False(select.transform.Find("challenge").gameObject.activeSelf);	// worn already

			// Queued before next is tapped; it comes back with poster 1 open.
			Game.Answer("game/PosterOpen", Posters(Poster(999, 1, 1) + "," + Poster(1, 1, 0)));
			HomeUi.Tap(select, "next");
			// Sent exactly once, for the unopened poster only.
			Assert.True(Game.RunUntil(() => HomeUi.Calls("game/PosterOpen") == 1));
			Assert.Equal("1", Game.Server.Requests.Last(c => c.Path.EndsWith("game/PosterOpen.do")).Params["poster_id"]);
			Assert.True(Game.RunUntil(() => !top.transform.Find("poster/new").gameObject.activeSelf));
			Assert.Equal("[No.1] Story1", HomeUi.Text(select, "story/text"));
			Assert.NotNull(select.transform.Find("poster/Cover01(Clone)"));
			Assert.True(select.transform.Find("challenge/button").GetComponent<UIButton>().isEnabled);
			Assert.False(select.transform.Find("poster/Cover01(Clone)/piece2").gameObject.activeSelf);	// its cleared mission's piece is off
			Assert.Equal("Picture01", select.transform.Find("poster/Cover01(Clone)/picture").GetComponent<UITexture>().mainTexture.name, ignoreCase: true);
			HomeUi.Tap(select, "poster/Cover01(Clone)/piece1");		// a piece still on shows its mission
			// The mission's id in full-width brackets before its message.
			Assert.Equal("（1）Play", HomeUi.Text(select, "mission/message"));

			// Queued before the challenge; it comes back with poster 1 worn instead of 999.
			Game.Answer("game/PosterSwitch", Posters(Poster(999, 1, 0) + "," + Poster(1, 1, 1)));
			HomeUi.Tap(select, "challenge/button");
			// The yes/no dialog's right button confirms the switch.
			HomeUi.Answer("DialogYesNo", "right_btn");
			// The challenge hides once the shown poster is the worn one.
			Assert.True(Game.RunUntil(() => !select.transform.Find("challenge").gameObject.activeSelf));
			Assert.Equal("1", Game.Server.Requests.Last(c => c.Path.EndsWith("game/PosterSwitch.do")).Params["poster_id"]);

			// Closes the select, then the mission top.
			HomeUi.Close(select, top);
			Assert.True(Game.RunUntil(Game.AtHome));
		}
	}
}
