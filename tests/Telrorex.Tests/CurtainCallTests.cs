// The end of a round beyond the timer: the curtain call offered within reach of the weekly high score (bought
// with diamonds through game/CurtainCall, or declined), and the last bonuses for special pieces left and a full skill gauge.
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	public class CurtainCallTests
	{
		// A round whose weekly high score is 5,000 (any score reaches the curtain call: it needs 0), the curtain call
		// costing 5 diamonds, the player holding `cp`.
		static void StartWithinReach(int cp)
		{
			var start = Round.GameStart();
			// With extension_cp 5, the cost label reads "5".
			start["game_extension"] = JsonNode.Parse("{ \"weekly_high_score\": 5000, \"extension_score\": 0, \"extension_cp\": 5 }");
			start["user_data"]["cp"] = cp;
			// s_from marks where this round's requests start. It is set before Round.Start so that
			// the round's own calls are included.
			s_from = Game.Server.Requests.Count;
			Round.Start(start);
		}

		static DialogCurtainCall TimeUp()
		{
			// With half a second left, time runs out within a few frames.
			UiGameTimer.Timer = 0.5f;
			return HomeUi.Window<DialogCurtainCall>();
		}

		static int s_from;

		// The calls to game/<name> since this test's round started.
		static GameServer.GameServerStandIn.Call[] Sent(string name)
		{
			lock (Game.Server.Requests) return Game.Server.Requests.Skip(s_from).Where(r => r.Path.EndsWith("game/" + name + ".do")).ToArray();
		}

		// The GameClear sent once the round is over; the home is then started again for the next round.
		static GameServer.GameServerStandIn.Call Cleared()
		{
			var home = HomeUi.ShippedHome();
			// DeepClone is needed because a JsonNode that already has a parent cannot be added to
			// another object.
			Game.Answer("game/GameClear", new JsonObject { ["res_code"] = 0, ["user_data"] = home["user_data"].DeepClone(), ["stamina"] = home["stamina"].DeepClone() }.ToJsonString());
			Assert.True(Game.RunUntil(() => Sent("GameClear").Length > 0, 3000), "no GameClear");
			// The home is started again so the next test begins from it.
			HomeUi.Restart(home);
			return Sent("GameClear")[0];
		}

		[Fact]
		public void ACurtainCallBoughtSendsCurtainCallAndTheRoundGoesOnUntilGameClear()
		{
			StartWithinReach(10);
			Game.Answer("game/CurtainCall", "{ \"res_code\": 0, \"client_wait\": 0, \"error_msg\": \"\" }");
			var dialog = TimeUp();
			// The weekly high score 5000 shows as "5,000", next to the 10 held and 5 to pay.
			Assert.Equal(new[] { "5,000", "10", "5" }, new[] { dialog.m_weeklyHighScoreLabel.text, dialog.m_havingDiaLabel.text, dialog.m_timeExtensionDiaLabel.text });
			// The round is paused while the offer is open.
			Assert.False(PuzzleCursor.isControllable);

			HomeUi.Tap(HomeUi.ClickableButton<DialogCurtainCall>("right_btn"));
			HomeUi.Answer("DialogYesNo", "right_btn");
			Assert.True(Game.RunUntil(() => PuzzleCursor.isControllable, 1200), "the round did not go on");
			Assert.Single(Sent("CurtainCall"));
			// The timer is refilled to the curtain call's span; the one-second margin allows for
			// the frames already run.
			Assert.True(UiGameTimer.Timer > RuleDefinition.curtainCall.m_span - 1f);
			Assert.True(Game.RunUntil(() => UiGameTimer.Timer < RuleDefinition.curtainCall.m_span - 1f, 120), "the timer did not run again");

			// offered once: the second time up ends the round
			UiGameTimer.Timer = 0.5f;
			var clear = Cleared();
			Assert.Null(Object.FindObjectOfType<DialogCurtainCall>());
			Assert.Equal("1", clear.Params["time_extension_type"]);   // PuzzleStatics.PlayData.eCURTAINCALL_STAT.EXECUTE
			// The span is sent in milliseconds: a span of 10.5 s gives "10500".
			Assert.Equal(((int)(RuleDefinition.curtainCall.m_span * 1000)).ToString(), clear.Params["timeExtensionMsec"]);
		}

		// Too few diamonds: yes leads to the lack-of-diamonds dialog, whose return brings the offer back; declined (the
		// back key answers no), the round ends without game/CurtainCall.
		[Fact]
		public void WithTooFewDiamondsTheOfferComesBackAndDeclinedTheRoundEnds()
		{
			// 4 diamonds is one short of the cost of 5.
			StartWithinReach(4);
			TimeUp();
			HomeUi.Tap(HomeUi.ClickableButton<DialogCurtainCall>("right_btn"));
			HomeUi.Answer("DialogYesNo", "left_btn");
			// This waits until the offer is back and its button can be clicked.
			HomeUi.ClickableButton<DialogCurtainCall>("return_btn");
			HomeUi.Back(1);
			var clear = Cleared();
			Assert.Empty(Sent("CurtainCall"));
			Assert.Equal("2", clear.Params["time_extension_type"]);   // CANCEL
		}

		// Too few diamonds, "go to shop": the dia shop opens over the round; its return button closes it and the offer
		// comes back.
		[Fact]
		public void TheDiaShopOpenedFromTheOfferClosesBackToTheOffer()
		{
			StartWithinReach(4);
			// An empty product list is enough for the shop to open.
			Game.Answer("iap/CpProductList", "{\"res_code\":0,\"disable_cp_buy\":0,\"banner_list\":[],\"product_list\":[]}");
			TimeUp();
			HomeUi.Tap(HomeUi.ClickableButton<DialogCurtainCall>("right_btn"));
			HomeUi.Answer("DialogYesNo", "right_btn");
			var shop = ShopTests.Opened<HomeShopMoney>();
			HomeUi.Tap(shop.GetComponentsInChildren<UIButton>().Single(b => b.name == "return_btn").gameObject);
			// Unity's == gives true for a destroyed object, so this waits for the shop to be
			// destroyed.
			Assert.True(Game.RunUntil(() => shop == null, 300), "the shop did not close");
			HomeUi.ClickableButton<DialogCurtainCall>("return_btn");	// the offer again
			HomeUi.Back(1);
			Cleared();
		}

		// A special piece left on the board scores its last bonus; a full skill gauge spins the roulette for one of
		// GameStart's roulette scores; both go into the score and GameClear.
		[Fact]
		public void LeftSpecialPiecesAndAFullGaugeGiveTheLastBonuses()
		{
			// Set by hand here, because this round does not go through StartWithinReach.
			s_from = Game.Server.Requests.Count;
			Round.Start();
			PuzzleRiver.CreateSpecialPieceReq(PieceParam.eSpecialKindID.MagnetBomb, 1, Vector3.zero);
			Assert.True(Game.RunUntil(() => PuzzleRiver.GetTouchablePieceList().Any(p => p.kindId == (int)PieceParam.eSpecialKindID.MagnetBomb), 10));
			UiSkillGauge.targetFillAmount = 1f;
			Assert.True(Game.RunUntil(() => UiSkillGauge.fillAmount >= 1f, 120));
			// The special pieces are the ones with kindId 10000 or more.
			int pieces = PuzzleRiver.GetTouchablePieceList().Count(p => p.kindId >= 10000);
			Assert.True(pieces > 0);
			UiGameTimer.Timer = 0.1f;
			Assert.True(Game.RunUntil(() => !PuzzleCursor.isControllable, 60));
			// The score before either bonus.
			ulong score = UiScore.Value;

			var sp = HomeUi.Window<DialogLastBonusSP>();
			// For example, 2 pieces at 500 each give 1000.
			int bonusSp = pieces * RuleDefinition.lastBonus.m_scoreOfspecialPiece;
			Assert.True(Game.RunUntil(() => sp.m_buttonOK.isEnabled, 600));
			Assert.Equal(bonusSp.ToString("#,0"), sp.m_labelTotalScore.text);
			Assert.Equal(score + (ulong)bonusSp, UiScore.Value);
			HomeUi.Tap(sp.m_buttonOK.gameObject);

			var roulette = HomeUi.Window<DialogLastBonusSkill>();
			Assert.True(Game.RunUntil(() => roulette.m_buttonOK.isEnabled, 1800), "the roulette did not stop");
			// The roulette's part is whatever the score rose beyond the special-piece bonus.
			ulong bonusSkill = UiScore.Value - score - (ulong)bonusSp;
			Assert.Contains((int)bonusSkill, new[] { 100, 200 });
			Assert.Equal(bonusSkill.ToString("#,0"), roulette.m_labelGetScore.text);
			HomeUi.Tap(roulette.m_buttonOK.gameObject);

			var clear = Cleared();
			// score is the total, with both bonuses included.
			Assert.Equal(new[] { bonusSp.ToString(), bonusSkill.ToString(), (score + (ulong)bonusSp + bonusSkill).ToString() },
				new[] { clear.Params["lastBonusSp"], clear.Params["lastBonusRoulette"], clear.Params["score"] });
		}
	}
}
