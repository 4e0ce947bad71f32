// The items offered by PreGameStart in the play button's item selection (HomeSelectItem): shown with their
// prices, chosen against the player's coins, sent with GameStart and used in the round.
using System.Linq;
using System.Text.Json.Nodes;
using Framework;
using Xunit;

namespace Telrorex.Tests
{
	public class ItemTests
	{
		// PreGameStart offering time plus (300 coins), SP match (a free ticket) and score up (1,000 coins).
		static string PreGameStart()
		{
			// The shipped answer is used with only its item list replaced.
			var res = JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(UnityEngine.Engine.ProjectRoot, "stubs/GameServer/data/game/PreGameStart.json"))).AsObject();
			res["puzzle_item_list"] = JsonNode.Parse(@"[
				{ ""base_puzzle_item_id"": 1, ""puzzle_item_id"": 101, ""price"": 300, ""default_price"": 300, ""sale_flg"": 0, ""have_free_ticket_num"": 0, ""name"": ""Time plus"", ""description"": ""+5 seconds"" },
				{ ""base_puzzle_item_id"": 3, ""puzzle_item_id"": 103, ""price"": 500, ""default_price"": 500, ""sale_flg"": 0, ""have_free_ticket_num"": 2, ""name"": ""SP match"", ""description"": ""special pieces sooner"" },
				{ ""base_puzzle_item_id"": 4, ""puzzle_item_id"": 104, ""price"": 1000, ""default_price"": 1200, ""sale_flg"": 1, ""have_free_ticket_num"": 0, ""name"": ""Score up"", ""description"": ""more score"" } ]");
			return res.ToJsonString();
		}

		// With 1,200 coins: time plus (300) is taken, then score up (1,000) is refused with the lack-of-coins dialog, its
		// toggle falls back off; the free SP match costs nothing. GameStart carries the two chosen, and the round starts with
		// time plus's seconds.
		[Fact]
		public void ChosenItemsGoWithGameStartAndOneThePlayerCantPayForIsRefused()
		{
			Game.Start();
			Assert.True(Game.RunUntil(Game.AtHome, 6000), "the boot did not reach the home");
			Game.Answer("game/PreGameStart", PreGameStart());
			Game.Answer("game/GameStart", Round.GameStart().ToJsonString());
			HomeUi.Tap(PorthosHome.Instance, "play/start");
			var select = HomeUi.Window<HomeSelectItem>();
			// SP match shows its free ticket count of 2, not a price. The prices carry thousands
			// separators.
			Assert.Equal(new[] { "300", "2", "1,000" }, new[] { "time_plus", "sp_match", "score_up" }.Select(i => HomeUi.Text(select, "items/" + i + "/number")));
			Assert.Equal("ticket_item_icon", select.transform.Find("items/sp_match/price").GetComponent<UISprite>().spriteName);
			Assert.True(select.transform.Find("items/score_up/sale").gameObject.activeSelf);

			HomeUi.Tap(select, "items/time_plus");
			Assert.Equal("Time plus", HomeUi.Text(select, "item/name"));
			// The coins shown drop to 1,200 − 300 = 900.
			Assert.Equal(900, select.CoinOwn);
			HomeUi.Tap(select, "items/score_up");
			// At 1,000 coins, score up exceeds the 900 left. Its toggle stays off and no coins are
			// taken.
			Assert.False(select.transform.Find("items/score_up").GetComponent<UIToggle>().value);
			Assert.Equal(900, select.CoinOwn);
			// The lack-of-coins dialog is dismissed with left_btn.
			HomeUi.Answer("DialogYesNo", "left_btn");
			HomeUi.Tap(select, "items/sp_match");
			// A free ticket is used, so the coins stay at 900.
			Assert.Equal(900, select.CoinOwn);

			HomeUi.Tap(select, "start", 1);
			Assert.True(Game.RunUntil(() => HomeUi.Calls("game/GameStart") > 0, 600));
			var start = Game.Server.Requests.Last(r => r.Path.EndsWith("game/GameStart.do"));
			// The ids sent are the puzzle_item_id values 101 and 103, not the base ids. The
			// refused score up is absent.
			Assert.Equal(new[] { "101", "103" }, start.Params.GetValues("use_item_id_array"));
			Assert.Equal(new[] { Telrorex.Network.GameDef.ePUZZLE_ITEM.TIME_PLUS, Telrorex.Network.GameDef.ePUZZLE_ITEM.SP_MATCH }, RuleManager.Instance.m_useItemArray);
			Assert.True(Game.RunUntil(() => PuzzleSequence.Instance != null && PuzzleCursor.isControllable, 2400), "the round did not start");
			Assert.Equal(RuleDefinition.Instance.m_itemImpact.get_param(Telrorex.Network.GameDef.ePUZZLE_ITEM.TIME_PLUS).m_impact, PuzzleStatics.playData.m_timeExtention);
		}
	}
}
