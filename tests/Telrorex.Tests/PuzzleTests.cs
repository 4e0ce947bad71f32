// The puzzle round as the home's play button starts it (GameStart, then the "puzzle" scene), fed with touches like a player.
using System.Linq;
using System.Text.Json.Nodes;
using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	public class PuzzleTests
	{
		[Fact]
		public void RoundFlowsAndDraggingThreeOfAKindErasesThemForScore()
		{
			Round.Start();
			var piece = PuzzleRiver.GetTouchablePieceList().First();
			float y = piece.transform.position.y;
			Game.RunUntil(() => false, 30);
			// Pieces flow downward: after the run the piece sits lower.
			Assert.True(piece.transform.position.y < y);

			var row = Round.Row();
			ulong score = UiScore.Value;
			int combo = UiCombo.Count;
			Round.Drag(row);
			Game.RunUntil(() => false, 5);
			Assert.All(row, p => Assert.DoesNotContain(p, PuzzleRiver.GetTouchablePieceList()));
			// 3 pieces of 100 points, ratio by match size and the combo counting this match, x the act's ratio
			float ratio = RuleDefinition.basic.CalcScoreRatio(3, combo + 1) * RuleDefinition.act.GetScoreRatio(PuzzleCutScene.currentAct);
			// Each piece's points are truncated before the sum: a ratio of 1.505 gives 150 a
			// piece, 450 in all, not 451.
			Assert.Equal(score + 3 * (ulong)(100 * ratio), UiScore.Value);
		}

		[Fact]
		public void DraggingOntoAnotherKindIsAMiss()
		{
			Round.Start();
			var row = Round.Row();
			// Kinds of 10000 and up are special pieces (TimePlus is 10001); the nearest piece of
			// another kind keeps the drag short.
			var other = PuzzleRiver.GetTouchablePieceList().Where(p => p.kindId < 10000 && p.kindId != row[0].kindId)
				.OrderBy(p => (p.transform.position - row[0].transform.position).sqrMagnitude).First();
			Round.Drag(row[0], other);
			Game.RunUntil(() => false, 5);
			// The dragged piece is used up; the piece of the other kind stays.
			Assert.DoesNotContain(row[0], PuzzleRiver.GetTouchablePieceList());
			Assert.Contains(other, PuzzleRiver.GetTouchablePieceList());
		}

		// The round plays its fairytale's BGM (shipped master data: puzzle_w1) and its sounds from the cue sheets of the
		// shipped asset list: the BGM's own, and the round's SE sheets its scene's loader loads.
		[Fact]
		public void TheRoundPlaysItsBgmAndPieceSoundsFromDownloadedCueSheets()
		{
			Round.Start();
			Assert.NotNull(CriAtom.GetCueSheet("bgm_puzzle_w1"));
			Assert.NotEqual(Framework.sound.ePlayerStatus.Error, BgmManagerBase.GetStatus((int)sound.eBGM_ID.puzzle_w1));
			Assert.True(new[] { "se_puzzle", "se_skill" }.All(SoundManagerBase.IsLoaded));
			// With a single piece the drag is a touch and a lift on the same spot.
			Round.Drag(PuzzleRiver.GetTouchablePieceList().First(p => p.kindId < 10000));	// a touch on a piece: its tap sound
			var se = Object.FindObjectsOfType<Framework.sound.PlayerOfSE>().Where(p => p.IsUsing()).ToArray();
			Assert.Contains(se, p => p.cueName == sound.SE.Cues.GetParam(sound.eSE_ID.puzzle_piece_tap).Name);
			Assert.DoesNotContain(se, p => p.status == Framework.sound.ePlayerStatus.Error);
		}

		// Pieces other than the key (kind 1) send trails to the fever gauge, each adding its share on arrival; the full gauge starts fever.
		[Fact]
		public void ErasedPiecesFillTheFeverGaugeThroughTrailsAndAFullGaugeStartsFever()
		{
			Round.Start();
			float gauge = UiFeverGauge.targetFillAmount;
			Round.Drag(Round.Row(1));
			Assert.NotEmpty(Object.FindObjectsOfType<EfcMoveFeverTrail>());
			// The gauge moves only when the trails arrive, not at the erase.
			Assert.Equal(gauge, UiFeverGauge.targetFillAmount);
			Assert.True(Game.RunUntil(() => Object.FindObjectsOfType<EfcMoveFeverTrail>().Length == 0, 120));
			// Three shares of 1 / m_numberOfPiece each.
			Assert.Equal(gauge + 3f / RuleDefinition.feverGauge.m_numberOfPiece, UiFeverGauge.targetFillAmount, 3);

			// four rows more at most: twelve pieces' shares add up to just under 1, so a fifth row fills it
			float extension = PuzzleStatics.playData.m_timeExtention;
			// Stops early once fever starts; the assert below catches a gauge that never fills.
			for (int i = 0; i < 4 && !PuzzleFever.isFever; i++)
			{
				Round.Drag(Round.Row(1));
				Game.RunUntil(() => PuzzleFever.isFever, 120);
			}
			Assert.True(PuzzleFever.isFever);
			Assert.Equal(extension + RuleDefinition.fever.m_addFeverTime, PuzzleStatics.playData.m_timeExtention);
			Assert.True(Game.RunUntil(() => !PuzzleFever.isFever, 600));
			// The end of fever empties the gauge.
			Assert.Equal(0f, UiFeverGauge.targetFillAmount);
		}

		// A TimePlus special piece (as a big match makes one) goes off after its delay and adds its seconds to the timer.
		[Fact]
		public void ATimePlusPieceGoingOffAddsItsSecondsToTheTimer()
		{
			Round.Start();
			// Level 1 at the origin; the level feeds the seconds below.
			PuzzleRiver.CreateSpecialPieceReq(PieceParam.eSpecialKindID.TimePlus, 1, Vector3.zero);
			Assert.True(Game.RunUntil(() => PuzzleRiver.GetTouchablePieceList().Any(p => p.kindId == 10001), 10));
			float before = 0, after = 0;
			// The timer counts down, so a rise between two readings marks the piece going off;
			// before > 0 skips the first pass, when before is still 0.
			Assert.True(Game.RunUntil(() => { before = after; after = UiGameTimer.Timer; return before > 0 && after > before; }, 400));
			var param = RuleDefinition.piece.m_timePlusParam;
			float sec = param.m_addSpan + 1 * param.m_addSpanByLevel;
			Assert.Equal(sec, after - before, 1);
			// The effect's label is "+" followed by the seconds as a float prints them.
			Assert.True(Game.RunUntil(() => Object.FindObjectsOfType<EfcTimePlus>().Any(e => e.m_label.text == "+" + sec), 5));
		}

		// The debug dip STOP_GAME_TIMER holds the round's timer; switched off, the timer runs again.
		[Fact]
		public void TheStopGameTimerDipHoldsTheRoundsTimer()
		{
			Round.Start();
			float held;
			DipSwitchPorthos.Instance[DipSwitchPorthos.eDIP_PUZZLE.STOP_GAME_TIMER] = true;
			// The dip is switched off in finally, so a failed assert leaves no held timer for
			// later tests.
			try
			{
				held = UiGameTimer.Timer;
				Game.RunUntil(() => false, 60);
				Assert.Equal(held, UiGameTimer.Timer);
			}
			finally { DipSwitchPorthos.Instance[DipSwitchPorthos.eDIP_PUZZLE.STOP_GAME_TIMER] = false; }
			Game.RunUntil(() => false, 60);
			Assert.True(UiGameTimer.Timer < held);
		}

		[Theory]
		[InlineData(2, 0, 1.0f)]
		[InlineData(3, 0, 1.5f)]
		[InlineData(5, 0, 2.5f)]
		[InlineData(2, 4, 1.4f)]
		[InlineData(4, 2, 2.4f)]
		public void ScoreRatioGrowsWithMatchAndCombo(int match, int combo, float expected)
		{
			Game.Start();
			var rule = Resources.Load<RuleDefinition>("ScriptableObjects/Puzzle/RuleDefinition");
			// The rule asset is loaded from Resources, so no round is needed; the ratios follow
			// its shipped values.
			Assert.Equal(expected, rule.m_basic.CalcScoreRatio(match, combo), 3);
		}
	}

	// The round as a player reaches and plays it (shared with the skill and end-of-round tests).
	static class Round
	{
		// What the server answers to GameStart: the home's full user data and the round's settings (of an event's round).
		public static JsonObject GameStart(int eventType = 0)
		{
			Game.Start();
			var res = JsonNode.Parse(@"{ ""res_code"": 0, ""client_wait"": 0, ""error_msg"": """", ""stamina"": {},
				""chara_score_data"": [ { ""character_id"": 1, ""score"": 100, ""max_score"": 100, ""sprite_id"": 1 }, { ""character_id"": 2, ""score"": 100, ""max_score"": 100, ""sprite_id"": 2 },
					{ ""character_id"": 3, ""score"": 100, ""max_score"": 100, ""sprite_id"": 3 }, { ""character_id"": 4, ""score"": 100, ""max_score"": 100, ""sprite_id"": 4 },
					{ ""character_id"": 5, ""score"": 100, ""max_score"": 100, ""sprite_id"": 5 } ],
				""game_extension"": { ""weekly_high_score"": 0, ""extension_score"": 0, ""extension_cp"": 0 }, ""last_bonus_roulette_list"": [ 100, 200 ],
				""stage_def"": ""StageDef_001"", ""sp_list"": [ 10001, 10002, 10003 ], ""use_item_id_array"": [], ""event_type"": " + eventType + @", ""puzzle_play_id"": 1 }").AsObject();
			// A copy, as a JsonNode that has a parent cannot join another object.
			res["user_data"] = HomeUi.ShippedHome()["user_data"].DeepClone();
			res["user_data"]["use_character_id"] = PorthosComm.userData.use_character_id;   // the player's active cast stays so
			return res;
		}

		// The player's way into a round: the home's play button, the item selection's start (PreGameStart, GameStart,
		// then the "puzzle" scene); returns at "GO", when the pieces start to flow and the cursor takes touches.
		public static void Start(JsonObject gameStart = null)
		{
			Game.Start();
			// A round already taking touches is reused, so tests may share one.
			if (SingletonBase<PuzzleSequence>.Instance != null && PuzzleCursor.isControllable) return;
			Assert.True(Game.HomeReached, "the boot did not reach the home");
			// Queued before the taps, as the item selection's start sends GameStart.
			Game.Answer("game/GameStart", (gameStart ?? GameStart()).ToJsonString());
			HomeUi.Tap(PorthosHome.Instance, "play/start");
			HomeUi.Tap(HomeUi.Window<HomeSelectItem>(), "start", 1);
			Assert.True(Game.RunUntil(() => SceneManager.IsCurrentScene("puzzle") && SingletonBase<PuzzleSequence>.Instance != null, 600));
			// Not yet controllable at the scene's start; the cursor takes touches only from GO.
			Assert.False(PuzzleCursor.isControllable);
			Assert.True(Game.RunUntil(() => PuzzleCursor.isControllable, 1800));
		}

		public static Vector2 Screen(Vector3 world) { return UICamera.mainCamera.WorldToScreenPoint(world); }

		// Drags finger 1 from the first piece to where the others were when it began (a joined piece moves with the finger), then lifts it.
		public static void Drag(params PuzzlePiece[] pieces)
		{
			// Screen positions are taken before the drag, as the pieces keep moving.
			var at = pieces.Select(p => Screen(p.transform.position)).ToArray();
			Input.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Began, position = at[0] });
			Engine.Step();
			foreach (var pos in at.Skip(1))
				for (int i = 0; i < 6; i++)
				{
					Input.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Moved, position = pos });
					Engine.Step();
				}
			Input.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Ended, position = at.Last() });
			Engine.Step();
			// No touch is left over for later frames.
			Input.SetTouches();
		}

		// A row of three pieces of one kind that all lie inside the play area.
		public static PuzzlePiece[] Row(int notKind = 0)
		{
			PuzzlePiece[] row = null;
			// Kinds below 10000 other than notKind, inside y from -0.5 to 0.6; the first kind with
			// three pieces gives its three leftmost. Waits up to 600 for one.
			Game.RunUntil(() => (row = PuzzleRiver.GetTouchablePieceList().Where(p => p.kindId < 10000 && p.kindId != notKind && p.transform.position.y < 0.6f && p.transform.position.y > -0.5f)
				.GroupBy(p => p.kindId).Select(g => g.OrderBy(p => p.transform.position.x).ToArray()).FirstOrDefault(g => g.Length >= 3)?.Take(3).ToArray()) != null, 600);
			Assert.NotNull(row);
			return row;
		}
	}
}
