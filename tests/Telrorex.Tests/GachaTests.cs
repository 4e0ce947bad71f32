using System.Linq;
using System.Text.Json.Nodes;
using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// The gacha list from the home's gacha button (game/GachaBanner), a cell's price button and its checks.
	public class GachaTests
	{
		/// <summary>
		/// One gacha_list entry whose first price has gacha_id id*10 and count 1; ten, when given,
		/// must start with a comma and is added as further price entries. For example, Banner(2, 1,
		/// "Coin", 300, 0, ...) yields gacha_id 20 for one draw at 300 coins, the "20" and "1" the
		/// draw test expects.
		/// </summary>
		static string Banner(int id, int type, string name, int coin, int cp, string ten = "") => "{\"gacha_group_id\":" + id + ",\"name\":\"" + name + "\",\"gacha_type\":" + type
			+ ",\"info\":\"\",\"disp_image_id\":0,\"banner_file\":\"\",\"now_step\":0,\"price\":[{\"gacha_id\":" + (id * 10) + ",\"count\":1,\"price_coin\":" + coin
			+ ",\"price_cp\":" + cp + ",\"have_free_ticket_num\":0,\"enable\":1,\"step\":0}" + ten + "]}";

		/// <summary>
		/// Event banner 1 costs 50 dia (price_cp) and coin banner 2 costs 300 coins, with a
		/// ten-draw price entry of gacha_id 21 at 900; the tab captions come from the tab_name
		/// fields, so normal_btn reads COIN.
		/// </summary>
		static readonly string List = "{\"res_code\":0,\"gacha_list\":[" + Banner(1, 3, "Event", 0, 50) + "," + Banner(2, 1, "Coin", 300, 0, ",{\"gacha_id\":21,\"count\":10,\"price_coin\":900,\"price_cp\":0,\"have_free_ticket_num\":0,\"enable\":1,\"step\":0}")
			+ "],\"banner_list\":[],\"gacha_badge_normal\":0,\"gacha_badge_event\":0,\"tab_name_coin_gacha\":\"COIN\",\"tab_name_cp_gacha\":\"DIA\",\"tab_name_gakuya_gacha\":\"ROOM\"}";

		static HomeGachaSelector Open()
		{
			Game.Start();
			Assert.True(Game.RunUntil(Game.AtHome, 6000), "the boot did not reach the home");
			// The list is fetched by the gacha button's own call, so its answer must be written
			// before the tap.
			Game.Answer("game/GachaBanner", List);
			HomeUi.Tap(PorthosHome.Instance, "menu/gacha");
			return HomeUi.Window<HomeGachaSelector>();
		}

		/// <summary>
		/// Cells are looked up under the given tab's scroll, so "event" and "normal" return
		/// separate lists.
		/// </summary>
		static HomeGachaListItem[] Cells(HomeGachaSelector selector, string tab) { return selector.transform.Find(tab + "/scroll/cells").GetComponentsInChildren<HomeGachaListItem>(); }

		static void Close(HomeGachaSelector selector)
		{
			HomeUi.Close(selector);
			// Waiting for AtHome, not just the close, leaves no command running for the next test.
			Assert.True(Game.RunUntil(Game.AtHome));
		}

		[Fact]
		public void HomeGachaButtonListsTheBanners()
		{
			var selector = Open();
			// The list opens on the event tab; the normal tab shows the coin banner.
			Assert.Equal(new[] { 1 }, Cells(selector, "event").Select(c => c.Data.gacha_group_id));
			Assert.Equal("50", HomeUi.Text(Cells(selector, "event")[0], "first/money/label"));
			HomeUi.Tap(selector, "normal_btn");
			Assert.False(selector.transform.Find("event").gameObject.activeSelf);
			Assert.Equal(new[] { 2 }, Cells(selector, "normal").Select(c => c.Data.gacha_group_id));
			Assert.Equal("300", HomeUi.Text(Cells(selector, "normal")[0], "first/money/label"));
			Assert.Equal("COIN", HomeUi.Text(selector, "normal_btn/label"));
			Close(selector);
		}

		// Yes on the confirmation draws: GachaExec with the banner's gacha id and count, the doors open, a tap turns the
		// book over, the drawn cast's information shows, OK ends the draw with the coins the server left.
		[Fact]
		public void YesDrawsAndShowsTheDrawnCast()
		{
			var selector = Open();
			var user = HomeUi.ShippedHome()["user_data"].AsObject();
			// The draw answer returns the shipped user data with coin set to 900, which the
			// closing coin check expects.
			user["coin"] = 900;
			Game.Answer("game/GachaExec", "{\"res_code\":0,\"result\":[{\"character_id\":1,\"new_flg\":0,\"rarity\":3,\"exp_percent\":50,\"skill\":{\"lv\":2,\"max_lv\":5,\"exp\":0,\"need_exp\":10},"
				+ "\"skill_old\":{\"lv\":1,\"max_lv\":5,\"exp\":0,\"need_exp\":10},\"prize\":{\"prize_type\":800,\"prize_id\":1,\"prize_num\":1}}],\"user_data\":" + user.ToJsonString() + "}");
			HomeUi.Tap(selector, "normal_btn");
			HomeUi.Tap(Cells(selector, "normal")[0], "first");
			HomeUi.Answer("DialogGacha", "right_btn");
			var ui = HomeUi.Window<HomeGachaEffectUI>();
			// The server's log keeps every earlier test's calls, so only the newest GachaExec.do
			// belongs to this draw.
			var exec = Game.Server.Requests.Last(r => r.Path.EndsWith("game/GachaExec.do"));
			Assert.Equal(new[] { "20", "1" }, new[] { exec.Params["gacha_id"], exec.Params["count"] });
			var info = ui.transform.Find("information").gameObject;
			Assert.True(Game.RunUntil(() => ui.transform.Find("doors").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("open")));
			Assert.False(info.activeSelf);
			// Each try is a one-frame mouse press and release at the origin, then up to 10 frames
			// of waiting; at most 30 tries are made, and the loop stops once the information
			// shows.
			for (int i = 0; i < 30 && !info.activeSelf; i++) { Input.SetMouse(Vector3.zero, true); Engine.Step(); Input.SetMouse(Vector3.zero, false); Game.RunUntil(() => info.activeSelf, 10); }
			Assert.True(info.activeSelf, "the drawn cast was not shown");
			Assert.Equal("Cast1", HomeUi.Text(info.transform, "skill/name"));
			var ok = info.transform.Find("ok_btn").GetComponent<UIButton>();
			// OK starts disabled and is enabled only when the information's animation ends, hence
			// the wait before tapping it.
			Assert.False(ok.isEnabled);
			Assert.True(Game.RunUntil(() => ok.isEnabled), "OK was not enabled after the information's animation");
			HomeUi.Tap(info.transform, "ok_btn");
			Assert.True(Game.RunUntil(() => ui == null), "the effect did not close");
			Assert.Equal(900, PorthosComm.userData.coin);
			Assert.True(selector.isReturnButtonEnabled);
			Close(selector);
		}

		// The 10-draw button draws ten: GachaExec with count 10, the skip button ends the effect, the result list shows a cell
		// per drawn cast from the server's answer, OK goes back to the list.
		[Fact]
		public void TenDrawShowsTheResultList()
		{
			var selector = Open();
			var user = HomeUi.ShippedHome()["user_data"].AsObject();
			user["coin"] = 900;
			// new_flg is 1 where i is a multiple of 3, so draws 0, 3, 6 and 9 are new; the result
			// cells are later checked for that same pattern in order.
			var results = string.Join(",", Enumerable.Range(0, 10).Select(i => "{\"character_id\":1,\"new_flg\":" + (i % 3 == 0 ? 1 : 0) + ",\"rarity\":3,\"exp_percent\":0,"
				+ "\"skill\":{\"lv\":1,\"max_lv\":5,\"exp\":0,\"need_exp\":10},\"skill_old\":{\"lv\":1,\"max_lv\":5,\"exp\":0,\"need_exp\":10},\"prize\":{\"prize_type\":800,\"prize_id\":1,\"prize_num\":1}}"));
			Game.Answer("game/GachaExec", "{\"res_code\":0,\"result\":[" + results + "],\"user_data\":" + user.ToJsonString() + "}");
			HomeUi.Tap(selector, "normal_btn");
			// The cell's second button uses the second price entry, gacha_id 21 with count 10.
			HomeUi.Tap(Cells(selector, "normal")[0], "second_root/second");
			HomeUi.Answer("DialogGacha", "right_btn");
			var ui = HomeUi.Window<HomeGachaEffectUI>();
			var exec = Game.Server.Requests.Last(r => r.Path.EndsWith("game/GachaExec.do"));
			Assert.Equal(new[] { "21", "10" }, new[] { exec.Params["gacha_id"], exec.Params["count"] });
			// The skip button appears only partway into the effect, so the test waits for it
			// before tapping.
			var skip = ui.transform.Find("skip_btn").gameObject;
			Assert.True(Game.RunUntil(() => skip.activeSelf), "the skip button did not show");
			HomeUi.Tap(skip);
			var result = ui.transform.Find("result10");
			Assert.True(Game.RunUntil(() => result.gameObject.activeSelf), "the 10-draw result did not show");
			var cells = result.GetComponentsInChildren<Home10Gacha_cell>();
			Assert.Equal(Enumerable.Range(0, 10).Select(i => i % 3 == 0), cells.Select(c => c.transform.Find("new").gameObject.activeSelf));
			Assert.False(ui.transform.Find("information").gameObject.activeSelf);
			HomeUi.Tap(result, "ok_btn");
			Assert.True(Game.RunUntil(() => ui == null), "the effect did not close");
			Assert.True(selector.isReturnButtonEnabled);
			Close(selector);
		}

		// A price button checks the money first: 50 dia with none asks to go to the shop; 300 of 1,200 coins asks to confirm
		// with the cost. Answered No, nothing is drawn and the list stays usable.
		[Theory]
		[InlineData("event", "DialogYesNo", null)]
		[InlineData("normal", "DialogGacha", "300")]
		public void PriceButtonChecksTheMoneyThenAsks(string tab, string dialog, string cost)
		{
			var selector = Open();
			// Counting GachaExec calls before and after shows that No sent nothing, whatever
			// earlier tests called.
			int draws = HomeUi.Calls("game/GachaExec");
			HomeUi.Tap(selector, tab + "_btn");
			HomeUi.Tap(Cells(selector, tab)[0], "first");
			GameObject d = null;
			// The event cell's 50 dia with none held opens the shop question (DialogYesNo); the
			// coin cell opens DialogGacha with its 300 cost, and a null cost skips the label
			// check.
			Assert.True(Game.RunUntil(() => (d = GameObject.Find(dialog + "(Clone)")) != null), dialog + " did not open");
			if (cost != null) Assert.Equal(cost, HomeUi.Text(d.transform, "cost/label"));
			HomeUi.Answer(dialog, "left_btn");
			Assert.Equal(draws, HomeUi.Calls("game/GachaExec"));
			Assert.True(selector.isReturnButtonEnabled);
			Close(selector);
		}

		// A step-up gacha is listed as its steps: each step's price, only the step it is at takes a tap, which asks to draw
		// with that step's count and cost.
		[Fact]
		public void StepUpGachaOffersItsCurrentStep()
		{
			// The home is reached directly instead of through Open because this test needs its own
			// step-up list.
			Game.Start();
			Assert.True(Game.RunUntil(Game.AtHome, 6000), "the boot did not reach the home");
			// Step n gets gacha_id 70+n, count n and step n; step 2 is gacha_id 72, two draws for
			// 300 coins.
			string step(int n, int coin) => "{\"gacha_id\":" + (70 + n) + ",\"count\":" + n + ",\"price_coin\":" + coin + ",\"price_cp\":0,\"have_free_ticket_num\":0,\"enable\":1,\"step\":" + n + "}";
			// now_step 2 makes the second step the only one that can be tapped, and popup_msg
			// fills the cell's pop-up label.
			Game.Answer("game/GachaBanner", "{\"res_code\":0,\"gacha_list\":[{\"gacha_group_id\":7,\"name\":\"Steps\",\"gacha_type\":3,\"info\":\"\",\"disp_image_id\":0,"
				+ "\"banner_file\":\"\",\"popup_msg\":\"Last step!\",\"url\":\"\",\"now_step\":2,\"price\":[" + step(1, 100) + "," + step(2, 300) + "," + step(3, 500) + "]}],\"banner_list\":[],"
				+ "\"gacha_badge_normal\":0,\"gacha_badge_event\":0,\"tab_name_coin_gacha\":\"COIN\",\"tab_name_cp_gacha\":\"DIA\",\"tab_name_gakuya_gacha\":\"ROOM\"}");
			HomeUi.Tap(PorthosHome.Instance, "menu/gacha");
			var selector = HomeUi.Window<HomeGachaSelector>();
			var cell = selector.transform.Find("event/scroll/cells").GetComponentInChildren<HomeStepUpGachaListItem>();
			Assert.Equal(new[] { "1 100", "2 300", "3 500" }, new[] { 1, 2, 3 }.Select(n => HomeUi.Text(cell, "steps/" + n + "/step") + " " + HomeUi.Text(cell, "steps/" + n + "/price")));
			// The cell holds five step buttons although three steps are listed, and only the
			// second is enabled.
			Assert.Equal(new[] { false, true, false, false, false }, cell.m_stepDataArray.Select(d => d.m_button.isEnabled));
			Assert.Equal("Last step!", HomeUi.Text(cell, "popup/label"));
			Assert.False(cell.m_cannotGachaObj.activeSelf);
			HomeUi.Tap(cell, "steps/2");
			GameObject d = null;
			Assert.True(Game.RunUntil(() => (d = GameObject.Find("DialogGacha(Clone)")) != null), "DialogGacha did not open");
			Assert.Equal("300", HomeUi.Text(d.transform, "cost/label"));
			// The message is the localized confirmation formatted with 2, both this step's number
			// and its count; answering left_btn (No) closes it without drawing.
			Assert.Equal(string.Format(LocalizationManager.Get("GACHA_SELECT_STEP_UP_CONFIRMATION"), 2), HomeUi.Answer("DialogGacha", "left_btn"));
			Close(selector);
		}
	}
}
