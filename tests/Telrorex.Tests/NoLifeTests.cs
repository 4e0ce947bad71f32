using System.Linq;
using Framework;
using Xunit;

namespace Telrorex.Tests
{
	// The home's play button with fewer hearts than a round takes opens the no-life window instead of the item
	// selection: the time to a full heart count, and the heart shop.
	public class NoLifeTests
	{
		[Fact]
		public void PlayWithoutHeartsShowsNoLifeAndItsHeartShop()
		{
			var home = HomeUi.Home(1, 0, HomeUi.Chara(1, 1, 20, 0));
			// No hearts of five. The times are in milliseconds: 90000 is the 1:30 to the next
			// heart, and 600000 the ten minutes each further one takes.
			home["stamina"] = System.Text.Json.Nodes.JsonNode.Parse("{\"stamina\":0,\"stamina_recovery_max\":5,\"recovery_rest_time\":90000,\"recovery_time_max\":600000}");
			// Restarted so the home takes the edited stamina.
			HomeUi.Restart(home);
			HomeUi.Tap(PorthosHome.Instance, "play/start");
			var w = HomeUi.Window<HomeNoLife>();
			Assert.Null(UnityEngine.Object.FindObjectOfType<HomeSelectItem>());
			Assert.Equal(string.Format(LocalizationManager.Get("STAMINA_NOT_ENOUGH_RECOVER_TIME"), 10), HomeUi.Text(w, "recover"));
			Assert.Matches("^41:[0-2][0-9]$", HomeUi.Text(w, "remain"));		// 4 hearts of 10 minutes, and under 1:30 to the next one

			// Queued before the shop button is tapped, as the heart shop's list comes from this
			// answer: one product of five hearts.
			Game.Answer("game/ShopList", "{\"res_code\":0,\"banner_list\":[],\"shop_product_list\":[{\"product_id\":21,\"price_cp\":10,\"prize_type\":400,\"prize_id\":0,"
				+ "\"prize_num\":5,\"prize_base_num\":5,\"prize_bonus_num\":0,\"sale_flg\":0,\"bonus_percent\":0,\"sales_msg\":\"\"}]}");
			HomeUi.Close(w);		// the back button or the heart shop, which opens in the window's place
			HomeUi.Tap(PorthosHome.Instance, "play/start");
			w = HomeUi.Window<HomeNoLife>();
			HomeUi.Tap(w, "shop_btn");
			var shop = HomeUi.Window<HomeShopMoney>();
			Assert.True(Game.RunUntil(() => w == null));
			Assert.Equal(new[] { "5" }, shop.GetComponentsInChildren<HomeShopMoneyItem>().Select(i => i.m_labelProduct.text));
			HomeUi.Tap(shop, "return_btn01/return_btn");	// the heart shop's way back
			Assert.True(Game.RunUntil(() => shop == null));
			Assert.True(Game.RunUntil(Game.AtHome, 3000), "the home did not come back");
		}
	}
}
