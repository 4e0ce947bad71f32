/*
 * Gacha lineup tests driven through OpenLineup, which queues a GachaBanner answer holding one
 * gacha built by Gacha, opens the gacha selector from the home, taps a tab and then the first
 * cell's list button. Lineup builds each lineup entry with prize type 1000 and the rate as text,
 * so the rows shown follow the order and rates passed in. Texts reads one label per component.
 * CloseToTheHome closes the given windows and then the selector, and waits for the home.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// A gacha cell's list button shows its lineup (casts, or room items with the lesser ones on a page of their own).
	public class GachaLineupTests
	{
		/// <summary>
		/// One gacha group with the given type and lineup, character ids 1 and 2, a single price
		/// row and the caution text Caution.
		/// </summary>
		static string Gacha(int type, string lineup) => "{\"gacha_group_id\":5,\"name\":\"G\",\"gacha_type\":" + type + ",\"info\":\"\",\"disp_image_id\":0,\"banner_file\":\"\",\"now_step\":0,"
			+ "\"caution\":\"Caution\",\"lineup_character_id_list\":[1,2],\"lineup_list\":[" + lineup + "],\"price\":[{\"gacha_id\":50,\"count\":1,\"price_coin\":300,\"price_cp\":0,"
			+ "\"have_free_ticket_num\":0,\"enable\":1,\"step\":0}]}";

		static string Lineup(int prize, string rate) => "{\"prize_type\":1000,\"prize_id\":" + prize + ",\"rarity\":0,\"name\":0,\"desc\":0,\"rate\":\"" + rate + "\"}";

		static HomeGachaListInformation OpenLineup(int type, string tab, string lineup)
		{
			Game.Answer("game/GachaBanner", "{\"res_code\":0,\"gacha_list\":[" + Gacha(type, lineup) + "],\"banner_list\":[],\"gacha_badge_normal\":0,\"gacha_badge_event\":0,"
				+ "\"tab_name_coin_gacha\":\"COIN\",\"tab_name_cp_gacha\":\"DIA\",\"tab_name_gakuya_gacha\":\"ROOM\"}");
			HomeUi.Tap(PorthosHome.Instance, "menu/gacha");
			var selector = HomeUi.Window<HomeGachaSelector>();
			HomeUi.Tap(selector, tab + "_btn");
			// Only the first cell is used, as the banner answer holds just one gacha.
			HomeUi.Tap(selector.transform.Find(tab + "/scroll/cells").GetComponentInChildren<HomeGachaListItem>(), "list_btn");
			return HomeUi.Window<HomeGachaListInformation>();
		}

		static string[] Texts<T>(Component w, string path) where T : Component { return w.GetComponentsInChildren<T>().Select(c => HomeUi.Text(c, path)).ToArray(); }

		/// <summary>
		/// The selector is found before closing and appended last, after the windows opened over
		/// it.
		/// </summary>
		static void CloseToTheHome(params Component[] windows)
		{
			var selector = Object.FindObjectOfType<HomeGachaSelector>();
			HomeUi.Close(windows.Concat(new[] { selector }).ToArray());
			Assert.True(Game.RunUntil(Game.AtHome, 3000), "the home did not come back");
		}

		[Fact]
		public void ListButtonShowsTheCastsLineup()
		{
			HomeUi.Home(2, 0, HomeUi.Chara(1, 1, 20, 0));
			HomeUi.Reload(HomeUi.ShippedHome());
			var w = OpenLineup(1, "normal", Lineup(0, "3.0%") + "," + Lineup(0, "1.5%"));
			Assert.Equal(LocalizationManager.Get("GACHA_SELECT_TITLE_LIST"), HomeUi.Text(w, "title"));
			Assert.Equal(LocalizationManager.Get("GACHA_SELECT_NORMAL_DESCRIPTION"), HomeUi.Text(w, "header/description"));
			Assert.Equal(new[] { "Cast1", "Cast2" }, Texts<HomeGachaListInformationItem>(w, "name"));
			Assert.Equal(new[] { "Tale1", "Tale2" }, Texts<HomeGachaListInformationItem>(w, "chara/story"));
			// Each rate string passes through the probability format in lineup order, 3.0% then
			// 1.5%.
			Assert.Equal(new[] { "3.0%", "1.5%" }.Select(r => string.Format(LocalizationManager.Get("GACHA_SELECT_PROBABILITY"), r)), Texts<HomeGachaListInformationItem>(w, "probability"));
			Assert.Equal(new[] { "Caution" }, Texts<HomeGachaListInformationText>(w, "root/text"));
			// The casts' lineup has no button for a second page.
			Assert.Empty(w.GetComponentsInChildren<HomeGachaListInformationButton>());
			CloseToTheHome(w);
		}

		// A room item gacha lists its top rarity; its button opens the lesser ones by rarity with their rates.
		[Fact]
		public void RoomGachaListsTheTopItemsAndTheOthersOnTheirPage()
		{
			HomeUi.Home(1, 0, HomeUi.Chara(1, 1, 20, 0));
			// The master data is read from the stub server's files and its room item table
			// replaced with a rarity 5 Throne and a rarity 3 Stool; it is queued before the home
			// is reloaded.
			var md = JsonNode.Parse(File.ReadAllText(Path.Combine(Engine.ProjectRoot, "stubs/GameServer/data/game/GetMasterData.json"))).AsObject();
			var room = md["md_base"].AsArray().First(t => (string)t["name"] == "room_item")["data"].AsObject();
			room["room_item_base_list"] = JsonNode.Parse("[{\"id\":100001,\"name\":\"Throne\",\"desc\":\"Gold\",\"rarity\":5,\"param_list\":[]},{\"id\":200001,\"name\":\"Stool\",\"desc\":\"Wood\",\"rarity\":3,\"param_list\":[]}]");
			room["mVerSV"] = "lineup";
			Game.Answer("game/GetMasterData", md.ToJsonString());
			HomeUi.Reload(HomeUi.ShippedHome());
			// Type 6 on the room tab: the Throne, rarity 5, is the one item listed in the window,
			// while the Stool, rarity 3, goes to the other page.
			var w = OpenLineup(6, "room", Lineup(100001, "0.5%") + "," + Lineup(200001, "9 %"));
			Assert.Equal(LocalizationManager.Get("GACHA_SELECT_ROOM_ITEM_TITLE_LIST"), HomeUi.Text(w, "title"));
			Assert.Equal(new[] { "Throne" }, Texts<HomeGachaListInformationItem>(w, "name"));
			Assert.Equal(new[] { "Gold" }, Texts<HomeGachaListInformationItem>(w, "room/desc"));
			var stars = w.GetComponentInChildren<HomeGachaListInformationItem>().transform.Find("room/stars").GetComponentsInChildren<UISprite>();
			// Rarity 5 gives five star sprites.
			Assert.Equal(Enumerable.Repeat("star_01", 5), stars.Select(s => s.spriteName));
			var others = w.GetComponentInChildren<HomeGachaListInformationButton>();
			Assert.Equal(LocalizationManager.Get("GACHA_SELECT_SHOW_OTHER_ROOM_ITEM_LIST"), HomeUi.Text(others, "label"));
			HomeUi.Tap(others.gameObject);
			var list = HomeUi.Window<HomeGachaRoomItemList>();
			// The lesser items are grouped under a header of three stars for rarity 3; carriage
			// returns are dropped so only newlines are compared.
			Assert.Contains("----★★★----\nStool", HomeUi.Text(list, "left").Replace("\r", ""));
			// The rate was sent as "9 %" and is shown as "9%", without the space.
			Assert.Contains(string.Format(LocalizationManager.Get("GACHA_SELECT_PROBABILITY"), "9%"), HomeUi.Text(list, "right"));
			Assert.Equal(LocalizationManager.Get("Caution"), HomeUi.Text(list, "caution"));
			CloseToTheHome(list, w);
		}
	}
}
