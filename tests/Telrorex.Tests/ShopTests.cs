using System.Linq;
using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// The coin/stamina shop (game/ShopList, game/ShopBuy), the point shop and the dia shop with its age check
	// and the in-app purchase, which the billing stand-in refuses.
	public class ShopTests
	{
		/// <summary>
		/// Only the two prize_type 600 rows (1000 and 6000) are listed in the coin shop.
		/// </summary>
		const string ShopList = "{\"res_code\":0,\"banner_list\":[],\"shop_product_list\":["
			+ "{\"product_id\":11,\"price_cp\":10,\"prize_type\":600,\"prize_id\":0,\"prize_num\":1000,\"prize_base_num\":1000,\"prize_bonus_num\":0,\"sale_flg\":0,\"bonus_percent\":0,\"sales_msg\":\"\"},"
			+ "{\"product_id\":12,\"price_cp\":50,\"prize_type\":600,\"prize_id\":0,\"prize_num\":6000,\"prize_base_num\":5000,\"prize_bonus_num\":1000,\"sale_flg\":1,\"bonus_percent\":0,\"sales_msg\":\"\"},"
			+ "{\"product_id\":21,\"price_cp\":10,\"prize_type\":400,\"prize_id\":0,\"prize_num\":5,\"prize_base_num\":5,\"prize_bonus_num\":0,\"sale_flg\":0,\"bonus_percent\":0,\"sales_msg\":\"\"}]}";
		const string CpList = "{\"res_code\":0,\"disable_cp_buy\":0,\"banner_list\":[],\"product_list\":["
			+ "{\"product_id\":\"dia.100\",\"platform_id\":2,\"store\":2,\"price\":120,\"add_cp_total\":100,\"add_cp_buy\":100,\"add_cp_free\":0,\"bonus_percent\":0,\"sale_flg\":0,\"sales_msg\":\"\"},"
			+ "{\"product_id\":\"dia.600\",\"platform_id\":2,\"store\":2,\"price\":600,\"add_cp_total\":600,\"add_cp_buy\":500,\"add_cp_free\":100,\"bonus_percent\":0,\"sale_flg\":0,\"sales_msg\":\"\"}]}";

		[Fact]
		public void CoinShopFromTheStatusBarBuysTheSecondItem()
		{
			Home();
			Game.Answer("game/ShopList", ShopList);
			Game.Answer("game/ShopBuy", UserData(cp: 50, coin: 6000));
			// Set so the 50-dia price is affordable. The totals asserted below come from ShopBuy's
			// answer, not from a subtraction in the client.
			PorthosComm.userData.cp = 100;
			var shop = Open<HomeShopMoney>("OnPush_ShopCoin");
			var items = shop.GetComponentsInChildren<HomeShopMoneyItem>();
			Assert.Equal(new[] { "1000", "6000" }, items.Select(i => i.m_labelProduct.text));
			Assert.Equal("50", items[1].m_labelCost.text);
			items[1].gameObject.SendMessage("OnClick");
			// The purchase question comes first, then the completion notice.
			Answer<Telrorex.DialogPrize>(true);
			Answer<Framework.UiDialog>(true, "DialogConfirmation");
			Assert.Equal("12", Game.Server.Requests.Last(c => c.Path.EndsWith("game/ShopBuy.do")).Params["product_id"]);
			Assert.Equal(6000, PorthosComm.userData.coin);
			Assert.Equal(50, PorthosComm.userData.cp);
			Close(shop);
		}

		// The first dia purchase asks the birth month (AgeConfirmation, then the AgeInput drum) and registers it; the server
		// answers whether the player may buy. An under-age answer ends it there; otherwise the store (the billing stand-in)
		// refuses the payment, so nothing is completed and no dia is granted.
		[Theory]
		[InlineData(1990, 1, true)]
		[InlineData(2012, 0, false)]
		public void DiaPurchaseChecksAgeAndTheStoreRefusesIt(int year, int registered, bool asksStore)
		{
			Home();
			Game.Answer("iap/CpProductList", CpList);
			Game.Answer("iap/UserAgeCheckRegist", "{\"res_code\":0,\"registered\":0,\"message\":\"age?\"}");
			Game.Answer("iap/UserAgeChangeExec", "{\"res_code\":0,\"registered\":" + registered + ",\"limit\":0}");
			Game.Answer("iap/StartIapPurchaseGoogle", "{\"res_code\":0,\"need_parental_confirm\":0,\"item_id\":\"dia.600\",\"uniq_id\":\"u1\"}");
			// Cleared so the age question is asked. It is set again only when the server answers
			// registered 1.
			HomeStatics.Instance.m_alreadyCheckAge = false;
			// Counts taken before the tap, so calls from earlier tests do not matter.
			int cp = PorthosComm.userData.cp, starts = Count("iap/StartIapPurchaseGoogle.do");
			var shop = Open<HomeShopMoney>("OnPush_ShopMoney");
			var items = shop.GetComponentsInChildren<HomeShopMoneyItem>();
			Assert.Equal(new[] { "100", "600" }, items.Select(i => i.m_labelProduct.text));
			items[1].gameObject.SendMessage("OnClick");
			Answer<AgeConfirmation>(true);
			var input = Opened<AgeInput>();
			var drum = input.transform.Find("year/wrap");
			// Only the year drum is moved; the month is left as the drum opens, which the
			// year/month check expects to be 1.
			drum.GetComponent<UICenterOnChild>().CenterOn(drum.GetComponentsInChildren<AgeDrumContent>().First(c => c.value == year).transform);
			Answer<AgeInput>(true);
			Answer<Framework.UiDialog>(true, "DialogConfirmation");
			var exec = Game.Server.Requests.Last(c => c.Path.EndsWith("iap/UserAgeChangeExec.do"));
			Assert.Equal(year + "/1", exec.Params["year"] + "/" + exec.Params["month"]);
			Assert.Equal(registered == 1, HomeStatics.Instance.m_alreadyCheckAge);
			if (asksStore)
			{
				Answer<DialogPrize>(true);
				Assert.True(Game.RunUntil(() => Count("iap/StartIapPurchaseGoogle.do") > starts && !InAppPurchaseControl.Instance.IsWaitingForPurchase()));
			}
			// Runs 30 more steps with no exit condition, so a late start or completion call would
			// still be counted.
			Game.RunUntil(() => false, 30);
			Assert.Equal(asksStore ? starts + 1 : starts, Count("iap/StartIapPurchaseGoogle.do"));
			Assert.Equal(0, Count("iap/CompleteIapPurchaseGoogle.do"));
			Assert.Null(Object.FindObjectOfType<DialogPrize>());
			Assert.Equal(cp, PorthosComm.userData.cp);
			Close(shop);
		}

		// A paid purchase (only a test can make the store stand-in pay) is completed by the server, which grants the dia;
		// the success delegate gets the granted dia and their destination.
		[Fact]
		public void PaidPurchaseIsCompletedAndReportsTheGrantedDia()
		{
			Home();
			Game.Answer("iap/CpProductList", CpList);
			Game.Answer("iap/StartIapPurchaseGoogle", "{\"res_code\":0,\"need_parental_confirm\":0,\"item_id\":\"dia.100\",\"uniq_id\":\"u2\"}");
			Game.Answer("iap/CompleteIapPurchaseGoogle", "{\"res_code\":0,\"error_msg\":\"\",\"stat\":0,\"cp_destination\":2,\"cp\":100,\"cp_buy\":100,\"cp_free\":0}");
			HomeStatics.Instance.m_alreadyCheckAge = true;
			// Cast to the Porthos control to reach its success delegate.
			var control = (Telrorex.Network.InAppPurchaseControlPorthos)InAppPurchaseControl.Instance;
			string granted = null;
			Telrorex.Network.InAppPurchaseControlPorthos.SuccessDelegate seen = (t, c, d) => granted = t.Value.productID + " " + c + " " + d;
			var shop = Open<HomeShopMoney>("OnPush_ShopMoney");
			control.PurchaseSuccessDelegate += seen;
			try
			{
				// Reset in finally, together with the delegate, so later purchases go back to
				// being refused.
				InAppPurchase.TestNextPurchaseSucceeds = true;
				shop.GetComponentsInChildren<HomeShopMoneyItem>()[0].gameObject.SendMessage("OnClick");
				Answer<DialogPrize>(true);
				Answer<Framework.UiDialog>(true, "DialogConfirmation");
			}
			finally { control.PurchaseSuccessDelegate -= seen; InAppPurchase.TestNextPurchaseSucceeds = false; }
			// Product id, the dia granted (cp), and cp_destination, all taken from the completion
			// answer.
			Assert.Equal("dia.100 100 2", granted);
			Assert.Equal(100, PorthosComm.userData.cp);
			// A completed purchase leaves no transaction behind to be finished later.
			Assert.Empty(InAppPurchase.GetUnfinishedTransactions());
			Close(shop);
		}

		// The point shop (opened by the home's shop button): a cell asks for confirmation and buys with
		// the points when there are enough; when there are not, the dialog only tells so and nothing is bought.
		[Theory]
		[InlineData(500, true)]
		[InlineData(100, false)]
		public void PointShopBuysOnlyWithEnoughPoints(int points, bool buys)
		{
			Home();
			string Item(int id, string name, int price) => "{\"shop_item_id\":" + id + ",\"item_name\":\"" + name + "\",\"price\":" + price
				+ ",\"new_item_flg\":0,\"prize_data\":{\"prize_type\":500,\"prize_id\":1,\"prize_num\":1}}";
			const string banner = "\"banner_data\":{\"path\":\"\",\"type\":0,\"action\":0,\"param\":\"\"}";
			Game.Answer("game/PointShopItemList", "{\"res_code\":0,\"current_point\":" + points + ",\"point_shop_help_url\":\"\"," + banner
				+ ",\"shop_item_list\":[" + Item(1, "Clock", 100) + "," + Item(2, "Bomb", 300) + "]}");
			// current_point after the buy is the points minus the Bomb's price of 300.
			Game.Answer("game/PointShopItemBuy", "{\"res_code\":0,\"current_point\":" + (points - 300) + ",\"present_num\":1," + banner
				+ ",\"buy_item_data\":" + Item(2, "Bomb", 300) + ",\"shop_item_list\":[" + Item(1, "Clock", 100) + "," + Item(2, "Bomb", 300) + "]}");
			int bought = Count("game/PointShopItemBuy.do");
			HomeUi.Tap(PorthosHome.Instance, "menu/shop");
			var shop = Opened<HomeShopPoints>();
			var cells = shop.GetComponentsInChildren<HomeShopPointsCell>();
			Assert.Equal(new[] { "Clock", "Bomb" }, cells.Select(c => c.m_itemNameLabel.text));
			Assert.Equal(points.ToString("#,0"), shop.m_pointsLabel.text);
			// cells[1] is the Bomb at 300: 500 points is enough, 100 is not.
			cells[1].gameObject.SendMessage("OnClick");
			Assert.Single(Object.FindObjectsOfType<DialogShopPoints>());		// one tap, one question
			Answer<DialogShopPoints>(true);
			// A completion notice follows only a real purchase.
			if (buys) Answer<Framework.UiDialog>(true, "DialogConfirmation");
			Game.RunUntil(() => false, 30);
			Assert.Equal(buys ? bought + 1 : bought, Count("game/PointShopItemBuy.do"));
			// Formatted with "#,0": 500 shows "200" after the buy, and 100 stays "100".
			Assert.Equal((buys ? points - 300 : points).ToString("#,0"), shop.m_pointsLabel.text);
			Close(shop);
		}

		// Each money shop of the status bar shows one of its two return buttons, and closes with it or with the back key.
		[Theory]
		[InlineData("OnPush_ShopCoin", "return_btn02", false)]
		[InlineData("OnPush_ShopCoin", "return_btn02", true)]
		[InlineData("OnPush_ShopMoney", "return_btn02", false)]
		[InlineData("OnPush_ShopMoney", "return_btn02", true)]
		[InlineData("OnPush_ShopHeart", "return_btn01", false)]
		[InlineData("OnPush_ShopHeart", "return_btn01", true)]
		public void MoneyShopsCloseWithTheShownReturnButtonOrTheBackKey(string push, string shown, bool backKey)
		{
			Home();
			Game.Answer("game/ShopList", ShopList);
			Game.Answer("iap/CpProductList", CpList);
			var shop = Open<HomeShopMoney>(push);
			// GetComponentsInChildren skips inactive objects, so Single proves exactly one return
			// button is shown. Its parent tells which one.
			var back = shop.GetComponentsInChildren<UIButton>().Single(b => b.name == "return_btn");
			Assert.Equal(shown, back.transform.parent.name);
			if (backKey) HomeUi.Back();
			else UICamera.Notify(back.gameObject, "OnClick", null);
			Assert.True(Game.RunUntil(() => shop == null && Game.AtHome()), shop.name + " did not close back to the home");
		}

		// The coin shop's legal button shows the notice the server keeps, in a window of its own on the shop's panel (found
		// by the shop's layer), above the shop: its return button or the back key closes it first, then the shop.
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void CoinShopsLegalButtonShowsTheServersNotice(bool backKey)
		{
			Home();
			Game.Answer("game/ShopList", ShopList);
			Game.Answer("common/ActOnSpecifiedCommercialTransactions", "{\"res_code\":0,\"act_on_specified_commercial_transactions\":\"Seller: Telrorex\"}");
			var shop = Open<HomeShopMoney>("OnPush_ShopCoin");
			Click("OnPushLegalButton", shop);
			var legal = Opened<HomeWindowLegal>();
			Assert.Equal("Seller: Telrorex", HomeUi.Text(legal, "message"));
			// Same parent as the shop, so the notice sits on the shop's panel.
			Assert.Same(shop.transform.parent, legal.transform.parent);
			if (!backKey)
			{
				HomeUi.Close(legal);
				Close(shop);
				return;
			}
			// The first back key closes only the notice; the shop stays until the second.
			HomeUi.Back();
			Assert.True(Game.RunUntil(() => legal == null), "the back key did not close the notice");
			Assert.NotNull(shop);
			HomeUi.Back();
			Assert.True(Game.RunUntil(() => shop == null && Game.AtHome()), "the back key did not close the shop");
		}

		/// <summary>
		/// The full suffix, ".do" included, must be given.
		/// </summary>
		static int Count(string call) { return Game.Server.Requests.Count(c => c.Path.EndsWith(call)); }

		// game/ShopBuy's answer: the whole user record (the shipped one) with these dia and coins.
		static string UserData(int cp, int coin)
		{
			var home = HomeUi.ShippedHome();
			var user = home["user_data"];
			user["cp"] = cp; user["cp_free"] = cp; user["cp_buy"] = 0; user["coin"] = coin; user["coin_free"] = coin; user["coin_buy"] = 0;
			// A JsonNode can have only one parent, so nodes still attached to the shipped home are
			// cloned before they go into the new object.
			return new System.Text.Json.Nodes.JsonObject { ["res_code"] = 0, ["user_data"] = user.DeepClone(), ["stamina"] = home["stamina"].DeepClone() }.ToJsonString();
		}

		internal static void Home()
		{
			Game.Start();
			Assert.True(Game.RunUntil(Game.AtHome, 6000), "the boot did not reach the home");
		}

		// Closes a shop with its (shown) return button; the home stays under it.
		static void Close(UiWindow shop)
		{
			// Only active buttons are searched, so this is the return button the shop shows.
			var back = shop.GetComponentsInChildren<UIButton>().First(b => b.name == "return_btn");
			HomeUi.Tap(back.gameObject);
			Assert.True(Game.RunUntil(() => shop == null && Game.AtHome()), shop.name + " did not close back to the home");
		}

		// Clicks the (first live) button whose onClick calls the method, under the root if one is given.
		internal static void Click(string method, Component root = null)
		{
			var button = Button(method, root);
			Assert.True(button != null, "no button calls " + method);
			button.gameObject.SendMessage("OnClick");
		}

		static UIButton Button(string method, Component root)
		{
			// The method name is private in EventDelegate, so buttons are matched through
			// reflection on the method their onClick calls.
			var name = typeof(EventDelegate).GetField("mMethodName", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			var buttons = root != null ? root.GetComponentsInChildren<UIButton>() : Object.FindObjectsOfType<UIButton>();
			// Null when no button calls the method; Click turns that into a failed assertion.
			return buttons.FirstOrDefault(b => b.onClick.Any(d => (string)name.GetValue(d) == method));
		}

		// Clicks the button that calls the method and waits for a new T to open.
		internal static T Open<T>(string method) where T : UiBehaviour
		{
			// Snapshot of the T already present, so an older window is not taken for the new one.
			var before = Object.FindObjectsOfType<T>();
			Click(method);
			T window = null;
			Assert.True(Game.RunUntil(() => (window = Object.FindObjectsOfType<T>().FirstOrDefault(w => !before.Contains(w))) != null && window.Opened), typeof(T).Name + " did not open");
			return window;
		}

		internal static T Opened<T>() where T : UiBehaviour
		{
			T window = null;
			Assert.True(Game.RunUntil(() => (window = Object.FindObjectOfType<T>()) != null && window.Opened), typeof(T).Name + " did not open");
			return window;
		}

		// Waits for the dialog (by type, or by prefab name) and presses Yes / No (or its only button).
		internal static T Answer<T>(bool yes, string name = null) where T : UiBehaviour
		{
			T dialog = null;
			Assert.True(Game.RunUntil(() => (dialog = Object.FindObjectsOfType<T>().FirstOrDefault(d => name == null || d.name.StartsWith(name))) != null && dialog.Opened),
				(name ?? typeof(T).Name) + " did not open");
			(Button(yes ? "OnSelectYes" : "OnSelectNo", dialog) ?? Button("OnSelectConfirmation", dialog)).gameObject.SendMessage("OnClick");
			// Closed means destroyed or just no longer active; either counts.
			Assert.True(Game.RunUntil(() => dialog == null || !dialog.gameObject.activeInHierarchy), (name ?? typeof(T).Name) + " did not close");
			return dialog;
		}
	}
}
