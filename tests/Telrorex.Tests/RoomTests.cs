/*
 * Drives the room screen end to end through the running game. Each test reaches the home,
 * registers server answers with Game.Answer, taps buttons, and then checks the room's objects, its
 * data and the parameters of the requests it sent. Answers have to be registered before the tap
 * that makes the call. OpenRoom patches the master data only on its first run, then answers
 * RoomEditStart and RoomSetLoad before tapping the room button. Press waits for the menu to settle
 * around every tap, and the room tests end back at the home. The last tests build a grid by hand
 * with MakeGrid and check its position, index and fill rules apart from the game.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// The room opened from the home (RoomEditStart, RoomSetLoad, items from the asset server's bundles), items
	// moved by touches, sold from the warehouse, layouts saved to and loaded from slots; and the grid rules under them.
	public class RoomTests
	{
		// Master data rows: a 2x1 floor item (piece score +20) and a 1x1 wall item (piece score +15).
		const string c_items = @"[ { ""id"": 100001, ""rarity"": 1, ""type"": 2, ""kind"": 2, ""x"": 2, ""y"": 1, ""name"": ""Sofa"", ""desc"": """", ""price"": 100,
			""not_sale_flg"": 0, ""param_list"": [ { ""type"": 2, ""param"": 20 } ] },
			{ ""id"": 200001, ""rarity"": 1, ""type"": 1, ""kind"": 1, ""x"": 1, ""y"": 1, ""name"": ""Clock"", ""desc"": """", ""price"": 50,
			""not_sale_flg"": 0, ""param_list"": [ { ""type"": 2, ""param"": 15 } ] } ]";

		// The stock: two sofas (one set at (1, 0)) and a clock; the layout answer of RoomSetLoad/RoomSetSave.
		static string Layout(string set, int sofas = 2, int slot = 1)
		{
			// The sofas argument sets the sofa row's num and slot sets active_save_slot, so
			// Layout(set, 2, 2) answers as slot 2. The sell test cuts the clock row out of this
			// text with Replace, which has to match it character for character, line break and
			// tabs included.
			return @"{ ""res_code"": 0, ""active_save_slot"": " + slot + @", ""room_set_list"": [ " + set + @" ], ""award_set_list"": [],
				""wallpaper_data"": { ""item_id"": 0 }, ""carpet_data"": { ""item_id"": 0 }, ""room_item_list"": [
				{ ""id"": 100001, ""x"": 2, ""y"": 1, ""type"": 2, ""num"": " + sofas + @", ""use_num"": 1, ""name"": ""Sofa"" },
				{ ""id"": 200001, ""x"": 1, ""y"": 1, ""type"": 1, ""num"": 1, ""use_num"": 0, ""name"": ""Clock"" } ] }";
		}

		/// <summary>
		/// Set once the patched master data is answered and the home reloaded; being static, it
		/// keeps later OpenRoom calls from patching and reloading again.
		/// </summary>
		static bool s_data;

		// The home's room button, up to the room ready for touches (menu buttons up, items placed).
		static void OpenRoom(string set = @"{ ""item_id"": 100001, ""loc_x"": 1, ""loc_y"": 0 }", int postReward = 0)
		{
			HomeUi.Home(1, 1200, HomeUi.Chara(1, 1, 20, 0));
			Assert.True(Game.RunUntil(Game.AtHome, 3000));
			if (!s_data)
			{
				// Takes the shipped stub master data and finds the md_base entry named room_item
				// (First throws if there is none), then swaps its item list for c_items.
				var md = JsonNode.Parse(File.ReadAllText(Path.Combine(Engine.ProjectRoot, "stubs/GameServer/data/game/GetMasterData.json"))).AsObject();
				var room = md["md_base"].AsArray().First(t => (string)t["name"] == "room_item")["data"].AsObject();
				room["room_item_base_list"] = JsonNode.Parse(c_items);
				room["mVerSV"] = "room2";
				Game.Answer("game/GetMasterData", md.ToJsonString());
				// The home is reloaded only after the GetMasterData answer is in place, so the
				// reload can pick up the patched rows.
				HomeUi.Reload(HomeUi.ShippedHome());
				s_data = true;
			}
			// A 5x5 room with one bonus type whose steps are 10 (+3) and 30 (+5); postReward goes
			// straight into is_post_reward_enable, which the share test turns on.
			Game.Answer("game/RoomEditStart", @"{ ""res_code"": 0, ""room_max_x"": 5, ""room_max_y"": 5, ""award_max_x"": 3, ""floor_max_y"": 2,
				""wall_max_y"": 5, ""active_save_slot"": 1, ""room_item_list"": [], ""rality_price_list"": [], ""is_post_reward_enable"": " + postReward + @",
				""help_url"": """", ""tutorial_flg"": 0, ""room_item_bonus_list"": [ { ""bonus_type"": 2, ""param_list"": [
				{ ""min_param"": 10, ""bonus_value"": 3 }, { ""min_param"": 30, ""bonus_value"": 5 } ] } ] }");
			Game.Answer("game/RoomSetLoad", Layout(set));
			HomeUi.Tap(PorthosHome.Instance, "menu/room", 1);
			// The Edit button appearing is taken as the sign that the menu is built, on top of
			// RoomHome existing and being initialized.
			Assert.True(Game.RunUntil(() => SingletonBase<RoomHome>.Exists && RoomHome.isInitialized && Button(RoomDef.eMenuButton.Edit) != null, 1800), "the room did not open");
		}

		static RoomMenuButton Button(RoomDef.eMenuButton id)
		{
			// Returns null while no button with that id is on screen, which callers read as "not
			// shown yet".
			return Object.FindObjectsOfType<RoomMenuButton>().FirstOrDefault(b => b.menuButton == id);
		}

		static void Press(RoomDef.eMenuButton id)
		{
			// The second wait is not asserted: a menu still changing after it does not fail here,
			// and the next Press waits again before it taps.
			Assert.True(Game.RunUntil(() => !RoomHome.MenuButton.isChanging && Button(id) != null), id + " is not on the menu");
			HomeUi.Tap(Button(id).gameObject);
			Game.RunUntil(() => !RoomHome.MenuButton.isChanging, 300);
		}

		static void ReturnHome()
		{
			Press(RoomDef.eMenuButton.ReturnToHome);
			Assert.True(Game.RunUntil(Game.AtHome, 3000), "the room did not return to the home");
		}

		[Fact]
		public void RoomOpensFromTheHomeWithTheLayoutsItems()
		{
			OpenRoom();
			// Only the one set sofa is placed. Its world position must be the grid's position for
			// cell (1, 0), and the warehouse holds one entry per stock row, two in all.
			var item = Assert.Single(Object.FindObjectsOfType<RoomItem>());
			Assert.Equal(100001, item.disposedItem.itemId);
			Assert.Equal((Vector3)item.grid.CalcPosition(1, 0), item.transform.position);
			Assert.Equal(2, RoomData.WarehouseItem.Count);
			Assert.True(SoundManagerBase.IsLoaded("se_room"));	// the room's own sound sheet, from the shipped asset list
			ReturnHome();
		}

		// The warehouse and the load/save list close with their return button and with the back key, and the menu comes back.
		[Theory]
		[InlineData(RoomDef.eMenuButton.WarehouseHome, false)]
		[InlineData(RoomDef.eMenuButton.WarehouseHome, true)]
		[InlineData(RoomDef.eMenuButton.Load, false)]
		[InlineData(RoomDef.eMenuButton.Load, true)]
		public void RoomWindowsCloseWithTheReturnButtonAndTheBackKey(RoomDef.eMenuButton button, bool backKey)
		{
			OpenRoom();
			Game.Answer("game/RoomSaveList", @"{ ""res_code"": 0, ""max_slot_num"": 3, ""save_slot_list"": [] }");
			Press(button);
			UiWindow window = null;
			// Keeps the forefront window so the wait below can watch that same object go away.
			Assert.True(Game.RunUntil(() => (window = UiManager.GetForefrontUI()?.Instance as UiWindow) != null && window.Opened), button + " opened no window");
			if (backKey) HomeUi.Back();
			else HomeUi.Tap(window, "return_btn");
			// Unity's == makes a destroyed object compare equal to null, so this waits for the
			// window to be destroyed.
			Assert.True(Game.RunUntil(() => window == null), window.name + " did not close");
			Assert.True(Game.RunUntil(() => Button(button).GetComponent<UIButton>().isEnabled), "the room's menu did not come back");
			ReturnHome();
		}

		// A finger (mouse) put down at one world point, moved to another over a few frames, then lifted.
		static void Drag(Vector3 from, Vector3 to)
		{
			// The mouse goes down at from, moves in four steps to 1/4, 1/2, 3/4 and all of the way
			// to to, and is lifted at to, with one engine step after each.
			Input.SetMouse(UICamera.mainCamera.WorldToScreenPoint(from), true);
			Engine.Step();
			for (int i = 1; i <= 4; i++) { Input.SetMouse(UICamera.mainCamera.WorldToScreenPoint(Vector3.Lerp(from, to, i / 4f)), true); Engine.Step(); }
			Input.SetMouse(UICamera.mainCamera.WorldToScreenPoint(to), false);
			Engine.Step();
		}

		/// <summary>
		/// Reads one parameter of the last request whose path ends in the call plus ".do"; Last
		/// throws when no such request was sent, so a call that never happened fails the test.
		/// </summary>
		static string Param(string call, string name) { return Game.Server.Requests.Last(c => c.Path.EndsWith(call + ".do")).Params[name]; }

		[Fact]
		public void InEditModeAnItemDraggedByTouchLandsOnTheCellUnderTheFinger()
		{
			OpenRoom();
			Press(RoomDef.eMenuButton.Edit);
			var item = Object.FindObjectOfType<RoomItem>();
			var grid = item.grid;
			// Grabs the sofa one cell right of its origin and half a cell up, inside its second
			// cell.
			var from = item.transform.position + new Vector3(grid.worldSize.x, grid.worldSize.y * 0.5f, 0);
			// The finger ends 2.3 cells right and 1.3 cells up; the item is expected at (3, 1),
			// two cells right and one up from (1, 0).
			Drag(from, from + new Vector3(grid.worldSize.x * 2.3f, grid.worldSize.y * 1.3f, 0));
			Assert.Same(item, RoomItemDispose.activeRoomItem);
			Assert.Equal(3, item.disposedItem.gridIndex.x);
			Assert.Equal(1, item.disposedItem.gridIndex.y);
			Assert.Equal((Vector3)grid.CalcPosition(3, 1), item.transform.position);
			Press(RoomDef.eMenuButton.FinishMoveObj);
			Assert.Null(RoomItemDispose.activeRoomItem);
			// Finishing the move fills the new cells (3..4, 1) and frees the old ones.
			Assert.False(grid.IsDisposable(3, 1, 2, 1));
			Assert.True(grid.IsDisposable(1, 0, 2, 1));
			// Finishing the edit without saving reloads the layout the server keeps.
			Press(RoomDef.eMenuButton.FinishEdit);
			HomeUi.Answer("DialogYesNo", "left_btn");
			// The reload puts the sofa back at x 1, as in the layout OpenRoom answered with.
			Assert.True(Game.RunUntil(() => Button(RoomDef.eMenuButton.ReturnToHome) != null && Object.FindObjectOfType<RoomItem>()?.disposedItem.gridIndex.x == 1));
			ReturnHome();
		}

		// The room's warehouse, open with its two items.
		static UiRoomWarehouse OpenWarehouse()
		{
			OpenRoom();
			Press(RoomDef.eMenuButton.WarehouseHome);
			var warehouse = HomeUi.Window<UiRoomWarehouse>();
			// Two cells, one for each stock row of Layout.
			Assert.True(Game.RunUntil(() => warehouse.GetComponentsInChildren<RoomWarehouseCell>().Length == 2));
			return warehouse;
		}

		[Fact]
		public void AnItemSoldFromTheWarehouseLeavesIt()
		{
			var warehouse = OpenWarehouse();
			var clock = warehouse.GetComponentsInChildren<RoomWarehouseCell>().Single(c => c.warehouseItem.roomItemBase.id == 200001);
			HomeUi.Tap(clock, "exchange");
			var exchange = HomeUi.Window<UiRoomWarehouseExchange>();
			Game.Answer("game/SellRoomItem", @"{ ""res_code"": 0 }");
			// The next layout answer has the clock row cut out, so the reload after the sale shows
			// only the sofa.
			Game.Answer("game/RoomSetLoad", Layout(@"{ ""item_id"": 100001, ""loc_x"": 1, ""loc_y"": 0 }").Replace(@",
				{ ""id"": 200001, ""x"": 1, ""y"": 1, ""type"": 1, ""num"": 1, ""use_num"": 0, ""name"": ""Clock"" }", ""));
			HomeUi.Tap(exchange, "yes");
			HomeUi.Answer("DialogConfirmation", "Ok");
			// The sale must name the clock and one unit, both sent as text.
			Assert.Equal(new[] { "200001", "1" }, new[] { Param("game/SellRoomItem", "item_id"), Param("game/SellRoomItem", "sell_num") });
			Assert.True(Game.RunUntil(() => warehouse.GetComponentsInChildren<RoomWarehouseCell>().Length == 1));
			Assert.Equal(100001, warehouse.GetComponentInChildren<RoomWarehouseCell>().warehouseItem.roomItemBase.id);
			HomeUi.Close(warehouse);
			ReturnHome();
		}

		// The sell window's back key is its return (no) button: it closes back to the warehouse and sells nothing.
		[Fact]
		public void TheBackKeyClosesTheSellWindowWithoutSelling()
		{
			var warehouse = OpenWarehouse();
			// Counted beforehand, so the check below compares against this test's start and not
			// against sales from earlier tests.
			int sold = HomeUi.Calls("game/SellRoomItem");
			HomeUi.Tap(warehouse.GetComponentInChildren<RoomWarehouseCell>(), "exchange");
			var exchange = HomeUi.Window<UiRoomWarehouseExchange>();
			HomeUi.Back();
			Assert.True(Game.RunUntil(() => exchange == null), "the back key did not close the sell window");
			Assert.Equal(sold, HomeUi.Calls("game/SellRoomItem"));
			HomeUi.Close(warehouse);
			ReturnHome();
		}

		[Fact]
		public void ALayoutSavedToASlotComesBackFromThatSlot()
		{
			OpenRoom();
			Game.Answer("game/RoomSaveList", @"{ ""res_code"": 0, ""max_slot_num"": 3, ""save_slot_list"": [ { ""save_slot"": 1, ""name"": ""First"", ""update_time"": ""2024-01-01"" } ] }");
			Press(RoomDef.eMenuButton.Edit);
			Press(RoomDef.eMenuButton.Save);
			var window = HomeUi.Window<UiRoomLoadSave>();
			var cells = window.GetComponentsInChildren<RoomLoadSaveSaveCell>();
			// Three cells are listed, numbered 1 to 3, from max_slot_num even though only slot 1
			// is saved.
			Assert.Equal(new[] { 1, 2, 3 }, cells.Select(c => c.slotNumber));
			Game.Answer("game/RoomSetSave", Layout(@"{ ""item_id"": 100001, ""loc_x"": 1, ""loc_y"": 0 }", 2, 2));
			// cells[1] is slot 2, an empty one; the right button of the following dialog goes on
			// with the save.
			HomeUi.Tap(cells[1].gameObject);
			HomeUi.Answer("DialogYesNo2Msg", "right_btn");
			var name = HomeUi.Window<DialogRoomNameInput>();
			name.GetComponentInChildren<UIInput>().value = "Den\U0001F3E0";
			Assert.Equal("Den?", HomeUi.Text(name, "input/Label"));	// what the font cannot show is cleaned as it is typed
			HomeUi.Tap(name, "right_btn");
			HomeUi.Answer("DialogConfirmation", "Ok");
			Assert.True(Game.RunUntil(() => window == null));
			// The save request carries slot 2, the cleaned name and the one placed sofa at (1, 0)
			// as single-entry lists.
			Assert.Equal(new[] { "2", "Den?", "100001", "1", "0" }, new[] { "save_slot", "room_name", "item_id_list", "loc_x_list", "loc_y_list" }.Select(p => Param("game/RoomSetSave", p)));

			Press(RoomDef.eMenuButton.FinishEdit);
			// The new list holds slot 2 as well, so its cell can be loaded from.
			Game.Answer("game/RoomSaveList", @"{ ""res_code"": 0, ""max_slot_num"": 3, ""save_slot_list"": [ { ""save_slot"": 1, ""name"": ""First"" }, { ""save_slot"": 2, ""name"": ""Den"" } ] }");
			Game.Answer("game/RoomSetLoad", Layout(@"{ ""item_id"": 100001, ""loc_x"": 1, ""loc_y"": 0 }", 2, 2));
			Press(RoomDef.eMenuButton.Load);
			window = HomeUi.Window<UiRoomLoadSave>();
			HomeUi.Tap(window.GetComponentsInChildren<RoomLoadSaveSaveCell>()[1].gameObject);
			HomeUi.Answer("DialogYesNo2Msg", "right_btn");
			Assert.True(Game.RunUntil(() => window == null));
			Assert.Equal("2", Param("game/RoomSetLoad", "save_slot"));
			// The room's current slot follows to 2 after the load.
			Assert.Equal(2, RoomData.currentSlot);
			ReturnHome();
		}

		// The share button: the room's screenshot posted to LINE (the share dialog's "no"), then the post reward asked for.
		[Fact]
		public void ASharedRoomEarnsThePostReward()
		{
			OpenRoom(postReward: 1);
			var share = RoomHome.Instance.transform.Find("share_btn");
			// The share button shows its "on" state because OpenRoom passed is_post_reward_enable
			// 1.
			Assert.True(share.Find("on").gameObject.activeSelf);
			Game.Answer("game/UserRoomPostSNS", @"{ ""res_code"": 0, ""is_reword_get"": 1, ""present_num"": 1 }");
			int calls = HomeUi.Calls("game/UserRoomPostSNS");
			// The device has LINE installed.
			AndroidJavaObject.installedApps.Add("jp.naver.line.android");
			// The package is removed in finally, so later tests do not see it installed even when
			// an assertion here fails.
			try
			{
				HomeUi.Tap(share.gameObject);
				HomeUi.Answer("DialogShareRoom", "line_btn");
				// The confirmation's message must be the localized text for a finished share to
				// this app.
				Assert.Equal(LocalizationManager.Get("DIALOG_SHARE_END_LINE"), HomeUi.Answer("DialogConfirmation", "Ok"));
			}
			finally { AndroidJavaObject.installedApps.Remove("jp.naver.line.android"); }
			// Exactly one more post call, which is what asks for the reward.
			Assert.Equal(calls + 1, HomeUi.Calls("game/UserRoomPostSNS"));
			// Once the reward is taken, the flag clears and the button turns to its "off" state.
			Assert.True(Game.RunUntil(() => !RoomData.isRewardSNSPost && share.Find("off").gameObject.activeSelf && !share.Find("on").gameObject.activeSelf));
			ReturnHome();
		}

		// The bonus of the placed items' summed parameters is the highest step whose minimum they reach (10: +3, 30: +5).
		[Theory]
		[InlineData("", 0)]
		[InlineData(@"{ ""item_id"": 200001, ""loc_x"": 0, ""loc_y"": 4 }", 3)]
		[InlineData(@"{ ""item_id"": 100001, ""loc_x"": 1, ""loc_y"": 0 }, { ""item_id"": 200001, ""loc_x"": 0, ""loc_y"": 4 }", 5)]
		public void RoomBonusIsTheStepThePlacedItemsReach(string set, int bonus)
		{
			OpenRoom(set);
			// Worked: nothing placed sums 0, below 10, so Get returns null and the ?? gives 0; the
			// clock alone sums 15, which reaches 10 for +3; sofa and clock sum 20 + 15 = 35, which
			// reaches 30 for +5.
			Assert.Equal(bonus, RoomData.ItemBonus.Get(RoomDef.eImpactGauge.PieceScore)?.impactValue ?? 0);
			ReturnHome();
		}

		// Every slot is listed; empty ones can be saved to but not loaded from.
		[Theory]
		[InlineData(RoomDef.eMenuButton.Load, new[] { true, false, false })]
		[InlineData(RoomDef.eMenuButton.Save, new[] { true, true, true })]
		public void EmptySlotsTakeSavesButNotLoads(RoomDef.eMenuButton mode, bool[] clickable)
		{
			OpenRoom();
			Game.Answer("game/RoomSaveList", @"{ ""res_code"": 0, ""max_slot_num"": 3, ""save_slot_list"": [ { ""save_slot"": 1, ""name"": ""First"" } ] }");
			// Saving is reached from edit mode, so Save presses Edit first and FinishEdit at the
			// end, while Load works straight from the room.
			if (mode == RoomDef.eMenuButton.Save) Press(RoomDef.eMenuButton.Edit);
			Press(mode);
			var window = HomeUi.Window<UiRoomLoadSave>();
			// With only slot 1 saved, Load enables just the first cell, while Save enables all
			// three.
			Assert.Equal(clickable, window.GetComponentsInChildren<RoomLoadSaveSaveCell>().Select(c => c.GetComponent<UIButton>().isEnabled));
			HomeUi.Close(window);
			if (mode == RoomDef.eMenuButton.Save) Press(RoomDef.eMenuButton.FinishEdit);
			ReturnHome();
		}

		// A refused slot list still opens the save window, without slots, and it closes back to the room.
		[Fact]
		public void RefusedSlotListStillOpensAnEmptySaveWindow()
		{
			OpenRoom();
			// A nonzero res_code refuses the slot list.
			Game.Answer("game/RoomSaveList", @"{ ""res_code"": 10, ""client_wait"": 0 }");
			Press(RoomDef.eMenuButton.Edit);
			Press(RoomDef.eMenuButton.Save);
			// The error dialog is dismissed first; the save window still opens afterwards with no
			// cells in it.
			HomeUi.Answer("DialogError", "center_btn");
			var window = HomeUi.Window<UiRoomLoadSave>();
			Assert.Empty(window.GetComponentsInChildren<RoomLoadSaveSaveCell>());
			HomeUi.Close(window);
			Press(RoomDef.eMenuButton.FinishEdit);
			ReturnHome();
		}

		// A refused room start goes back to the home once its error dialog closes, instead of leaving a room that never finishes.
		[Fact]
		public void RefusedRoomStartReturnsToTheHome()
		{
			HomeUi.Home(1, 1200, HomeUi.Chara(1, 1, 20, 0));
			Assert.True(Game.RunUntil(Game.AtHome, 3000));
			// The room start itself is refused, so no RoomSetLoad answer is needed.
			Game.Answer("game/RoomEditStart", @"{ ""res_code"": 10, ""client_wait"": 0 }");
			HomeUi.Tap(PorthosHome.Instance, "menu/room", 1);
			HomeUi.Answer("DialogError", "center_btn");
			Assert.True(Game.RunUntil(Game.AtHome, 3000), "the refused room did not return to the home");
		}

		// A 6x4 grid with 0.5 x 0.25 world cells from (-1, -0.5), as the room UI's two UIGrids lay it out.
		static RoomDef.Grid MakeGrid()
		{
			// Each UIGrid gets two children whose positions are set to the origin and the origin
			// plus one step; they are written by reflection into GridParam's private fields.
			var param = new RoomDef.GridParam();
			foreach (var (field, step) in new[] { ("m_uiGridX", new Vector3(0.5f, 0, 0)), ("m_uiGridY", new Vector3(0, 0.25f, 0)) })
			{
				var grid = new GameObject(field).AddComponent<UIGrid>();
				for (int i = 0; i < 2; i++)
					new GameObject("cell" + i).transform.parent = grid.transform;
				grid.transform.GetChild(0).position = new Vector3(-1, -0.5f, 0);
				grid.transform.GetChild(1).position = new Vector3(-1, -0.5f, 0) + step;
				typeof(RoomDef.GridParam).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(param, grid);
			}
			return new RoomDef.Grid(new RoomDef.ServerGridParam(6, 4, 1), param);
		}

		[Theory]
		[InlineData(3, 2, 3, 2)]
		[InlineData(0, 0, 0, 0)]
		[InlineData(9, -3, 5, 0)]
		public void CellPositionAndIndexAgree(int x, int y, int ix, int iy)
		{
			var grid = MakeGrid();
			var p = grid.CalcPosition(x, y);
			// Worked: (3, 2) gives (-1 + 1.5, -0.5 + 0.5) = (0.5, 0); (9, -3) is held to the last
			// column and first row, (5, 0), at (1.5, -0.5).
			Assert.Equal(new Vector2(-1 + 0.5f * ix, -0.5f + 0.25f * iy), p);
			// The offset of (0.2, 0.1) stays inside the 0.5 x 0.25 cell, so the index maps back to
			// the same cell.
			var back = grid.CalcGridIndex(p + new Vector2(0.2f, 0.1f));
			Assert.Equal(ix, back.x);
			Assert.Equal(iy, back.y);
		}

		[Theory]
		[InlineData(2, 1, 1, 1, false)]
		[InlineData(0, 0, 2, 2, false)]
		[InlineData(3, 1, 2, 2, true)]
		[InlineData(1, 3, 2, 1, true)]
		public void ItemsDoNotOverlapOnTheGrid(int ox, int oy, int sx, int sy, bool free)
		{
			var grid = MakeGrid();
			// Fills cells x 1..2 and y 1..2. So (2, 1) 1x1 is inside, (0, 0) 2x2 reaches (1, 1),
			// (3, 1) 2x2 starts past x 2, and (1, 3) 2x1 sits above y 2.
			grid.SetFill(1, 1, 2, 2, true);
			Assert.Equal(free, grid.IsDisposable(ox, oy, sx, sy));
			grid.SetFill(1, 1, 2, 2, false);
			// After the fill is cleared, every case is free again.
			Assert.True(grid.IsDisposable(ox, oy, sx, sy));
		}
	}
}
