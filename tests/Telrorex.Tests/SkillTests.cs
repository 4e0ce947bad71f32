// The character's skill: a full gauge, a tap on the skill button, and the skill's effect erasing pieces.
// Cast N of the shipped master data has skill N (SkillDef_NNN), one kind of effect each; casts are grouped below by the
// way their effect works.
using System;
using System.Collections.Generic;
using System.Linq;
using Framework;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Telrorex.Tests
{
	public class SkillTests
	{
		// The round as a player gets it with this cast active: the home's data names the cast, owned, as the active one,
		// then the play button. A round still on from an earlier test is left first, the way its pause menu's quit does;
		// the home then asks for its data again.
		static void PlayAs(int cast)
		{
			// Every test calls this first; a round still on from an earlier test is handled below
			// rather than by a fresh start.
			Game.Start();
			var home = HomeUi.ShippedHome();
			home["user_data"]["use_character_id"] = cast;
			// Cast 1 is taken as owned in the shipped home, so only other casts are added to the
			// owned list.
			if (cast != 1) home["characters"].AsArray().Add(HomeUi.Chara(cast, 1, 20, 0));
			if (SingletonBase<PuzzleSequence>.Instance == null) HomeUi.Reload(home);
			else
			{
				// Set before the quit, so the home's request on the way back gets this cast's
				// data.
				Game.Answer("game/Home", home.ToJsonString());
				PuzzleSequence.OnClickMenuQuitButton();
				Assert.True(Game.RunUntil(() => SingletonBase<PuzzleSequence>.Instance == null && Game.AtHome(), 3000), "the round did not go back home");
			}
			Round.Start();
			// The round must have picked up the cast from the home's data, or every check after
			// this is about the wrong skill.
			Assert.Equal(cast, PuzzleSkill.currentCharaId);
		}

		// The full gauge tapped: the cast's cut-in, then the skill's effect starts. Returns the normal pieces on the board
		// when the skill went off (the river stands still during the cut-in).
		static PuzzlePiece[] Fire()
		{
			// The shown fill follows the target over frames; wait until it reads full so the tap
			// lands on a full gauge.
			UiSkillGauge.targetFillAmount = 1f;
			Assert.True(Game.RunUntil(() => UiSkillGauge.fillAmount >= 1f, 120));
			var button = Object.FindObjectOfType<UiSkillGaugeEventTrigger>().transform.position;
			Input.SetTouches(new Touch { fingerId = 2, phase = TouchPhase.Began, position = Round.Screen(button) });
			Engine.Step();
			// The touch is held for one frame only, so it counts as a tap and does not carry into
			// later frames.
			Input.SetTouches();
			// Read before the effect starts, so callers can tell which of these pieces the skill
			// took.
			var board = Normal();
			Assert.True(Game.RunUntil(() => PuzzleSkill.IsImpact(), 300));
			Assert.Equal(0f, UiSkillGauge.targetFillAmount);
			return board;
		}

		/// <summary>
		/// Kinds from 10000 up are the special pieces; the normal ones are below that.
		/// </summary>
		static PuzzlePiece[] Normal() { return PuzzleRiver.GetTouchablePieceList().Where(p => p.kindId < 10000).ToArray(); }
		static int Erased { get { return PuzzleStatics.playData.m_erase; } }
		static int Specials() { return PuzzleRiver.GetTouchablePieceList().Count(p => p.kindId >= 10000); }
		/// <summary>
		/// Covers both a piece already marked for erasing and one already back in its pool.
		/// </summary>
		static bool Gone(PuzzlePiece p) { return !p.isTouchable || !PoolManager.IsActive(p.gameObject); }
		static bool Largest() { return Object.FindObjectsOfType<PuzzlePiece>().Any(p => p.size == PieceParam.eSize.LargeLarge && !p.isVanish && PoolManager.IsActive(p.gameObject)); }

		static void Touch(TouchPhase phase, Vector3 world)
		{
			Input.SetTouches(new Touch { fingerId = 3, phase = phase, position = Round.Screen(world) });
			Engine.Step();
			// Only an ended touch is cleared; a began or moved one is replaced by the next call.
			if (phase == TouchPhase.Ended) Input.SetTouches();
		}

		// A touch that starts at one point and moves to another within a few frames.
		static void Swipe(Vector3 from, Vector3 to)
		{
			Touch(TouchPhase.Began, from);
			// Eight equal steps, one per frame: a 0.6 swipe moves 0.075 a frame.
			for (int i = 1; i <= 8; i++) Touch(TouchPhase.Moved, Vector3.Lerp(from, to, i / 8f));
			Touch(TouchPhase.Ended, to);
		}

		// The skill button sits on the side the options set (the gauge's prefab under that anchor of the round's
		// UI), the menu button on the other, and the skill fires from the button there.
		[Fact]
		public void TheSkillButtonSitsOnTheChosenSideAndTheMenuButtonOnTheOther()
		{
			foreach (var side in new[] { RuleManager.eSkillButtonPosition.Left, RuleManager.eSkillButtonPosition.Right })
			{
				// Set before the round is started again, so its UI is laid out for this side.
				RuleManager.skillButtonPosition = side;
				PlayAs(1);
				var button = Assert.Single(Object.FindObjectsOfType<UiSkillGaugeEventTrigger>()).transform;
				var menu = Assert.Single(Object.FindObjectsOfType<UiPauseMenuButton>()).transform;
				bool left = side == RuleManager.eSkillButtonPosition.Left;
				Assert.True(button.IsChildOf(left ? UiPuzzle.Instance.m_left : UiPuzzle.Instance.m_right), side + ": the skill button is not under its anchor");
				Assert.True(menu.IsChildOf(left ? UiPuzzle.Instance.m_right : UiPuzzle.Instance.m_left), side + ": the menu button is not under the other anchor");
				// World x below 0 is the left half of the screen.
				Assert.Equal(left, button.position.x < 0f);
				Assert.Equal(left, menu.position.x > 0f);
				Assert.Same(UiSkillGauge.Instance, button.GetComponent<UiSkillGaugeEventTrigger>().m_skillGauge);
				Fire();
			}
		}

		// Character 1's skill (SkillDef_001): an apple bomb that, after its delay, erases the pieces within its radius.
		[Fact]
		public void AFullGaugeTappedFiresTheSkillAndItsAppleBombErasesThePiecesAroundIt()
		{
			PlayAs(1);
			Fire();

			// The pieces well inside and well outside the bomb's radius the frame before it goes off.
			float radius = PuzzleSkill.currentLevelParam.m_appleBombParam.m_radius;
			// Both sets are taken again every frame until the score rises, so they hold the last
			// frame before the blast. The 0.8 and 1.5 margins leave pieces near the edge, which
			// may drift, out of either set.
			PuzzlePiece[] inside = null, outside = null;
			ulong score = UiScore.Value;
			Assert.True(Game.RunUntil(() =>
			{
				// A rising score marks the blast; stop before sampling that frame.
				if (UiScore.Value > score) return true;
				var bomb = Object.FindObjectOfType<Skill001_AppleBomb>();
				if (bomb == null) return false;
				var pieces = PuzzleRiver.GetTouchablePieceList();
				inside = pieces.Where(p => (p.transform.position - bomb.transform.position).magnitude < radius * 0.8f).ToArray();
				outside = pieces.Where(p => (p.transform.position - bomb.transform.position).magnitude > radius * 1.5f).ToArray();
				return false;
			}, 120));
			Assert.NotEmpty(inside);
			Assert.All(inside, p => Assert.DoesNotContain(p, PuzzleRiver.GetTouchablePieceList()));
			Assert.All(outside, p => Assert.Contains(p, PuzzleRiver.GetTouchablePieceList()));
			Assert.Equal(1, PuzzleStatics.playData.m_useSkill);
		}

		// Skills that pick pieces on the board when they go off (the river's own erasers, and erase-all): the pick follows
		// the kind's rule, and every picked piece is erased for score.
		[Fact]
		public void SkillsThatPickPiecesEraseTheirPickForScore()
		{
			var rules = new Dictionary<int, Action<PuzzlePiece[], PuzzlePiece[]>>
			{
				[6] = (board, pick) => Assert.Equal(board.GroupBy(p => p.kindId).Max(g => g.Count()), Assert.Single(pick.GroupBy(p => p.kindId)).Count()),   // the commonest kind
				[9] = (board, pick) => Assert.Equal(System.Math.Min(5, board.Length), pick.Length),   // so many at random
				[18] = (board, pick) => Assert.Equal(board.Where(p => p.kindId != 1).OrderBy(p => p.GetInstanceID()), pick.OrderBy(p => p.GetInstanceID())),   // all but the key
				[21] = (board, pick) => Assert.Single(pick.GroupBy(p => p.kindId)),   // one kind
				[26] = (board, pick) => Assert.Equal(board.Length, pick.Length),   // all
			};
			foreach (var rule in rules)
			{
				PlayAs(rule.Key);
				int erased = Erased;
				ulong score = UiScore.Value;
				var board = Fire();
				// Pieces already gone as the effect starts are the skill's pick.
				var pick = board.Where(Gone).ToArray();
				Assert.True(pick.Length > 0, "cast " + rule.Key + " picked nothing");
				rule.Value(board, pick);
				Assert.True(Game.RunUntil(() => Erased >= erased + pick.Length, 120), "cast " + rule.Key + " did not erase its pick");
				// The wait asks for at least the pick and this asks for exactly it: the skill
				// erases nothing beyond its pick.
				Assert.Equal(erased + pick.Length, Erased);
				Assert.True(UiScore.Value > score);
			}
		}

		// Skills whose effect objects go out from set places and erase the pieces they reach as they move or pull:
		// each is out while the skill lasts, erases pieces, and is back in its pool when the skill is over.
		[Fact]
		public void SkillObjectsSentOutEraseThePiecesTheyReachAndGoAway()
		{
			var movers = new (int cast, Type type, int count)[]
			{
				(10, typeof(SkillExplodeAutoBomb), 1), (12, typeof(SkillAbsorption), 1), (14, typeof(SkillEraseSweep), 3),
				(15, typeof(SkillEraseSweep), 6), (17, typeof(SkillMagnetByEffect), 1), (25, typeof(SkillEraseByUniquePinballAuto), 1),
			};
			foreach (var (cast, type, count) in movers)
			{
				PlayAs(cast);
				int erased = Erased;
				Fire();
				Assert.Equal(count, Object.FindObjectsOfType(type).Length);
				Assert.True(Game.RunUntil(() => Erased > erased, 300), "cast " + cast + " erased nothing");
				// The objects must be gone and back in their pool only after the skill has ended,
				// not merely hidden during it.
				Assert.True(Game.RunUntil(() => !PuzzleSkill.IsImpact() && Object.FindObjectsOfType(type).Length == 0, 900), "cast " + cast + "'s objects stayed");
			}
		}

		// Skills that set an animated effect on some pieces, whose animation events then change or erase those pieces.
		[Fact]
		public void SkillsThatMarkPiecesChangeOrEraseThemOnTheirAnimationsEvents()
		{
			var kinds = new Dictionary<int, Func<PuzzlePiece[], Func<bool>>>
			{
				// each picked piece splits into four micro pieces of its kind
				[3] = pick => () => PuzzleRiver.GetTouchablePieceList().Count(p => p.size == PieceParam.eSize.Micro) == 4 * pick.Length,
				// the picked piece grows to the largest size, then goes off with the pieces around it
				[11] = pick => { bool grown = false; return () => (grown |= Largest()) && !Largest(); },
				// notes take the picked pieces away
				[20] = pick => () => pick.All(p => !PoolManager.IsActive(p.gameObject)),
				// each picked piece is erased for score
				[24] = pick => { int erased = Erased; return () => Erased == erased + pick.Length; },
				// each picked piece turns into a special piece
				[28] = pick => { int sp = Specials(); return () => Specials() == sp + pick.Length; },
			};
			foreach (var kind in kinds)
			{
				PlayAs(kind.Key);
				ulong score = UiScore.Value;
				var board = Fire();
				var pick = board.Where(Gone).ToArray();
				Assert.NotEmpty(pick);
				// The check is built here, after the tap, so the counts it captures start from the
				// board the skill picked from.
				Assert.True(Game.RunUntil(kind.Value(pick), 180), "cast " + kind.Key + "'s effect did not come");
			}

			// Special pieces added where the skill says.
			PlayAs(7);
			Fire();
			// Each set position becomes a point with z 0, and a special piece must lie within 0.1
			// of it.
			var at = PuzzleSkill.currentLevelParam.m_addSpecialPieceParam.m_createPosArray.Select(p => (Vector3)p.V2).ToArray();
			Assert.True(Game.RunUntil(() => at.All(a => PuzzleRiver.GetTouchablePieceList().Any(p => p.kindId >= 10000 && (p.transform.position - a).magnitude < 0.1f)), 120));
		}

		// Skills whose effect is a board-wide object (the skill's board prefab) driven by its animation events and colliders:
		// it is there while the skill lasts, erases pieces, and goes when the skill is over.
		[Fact]
		public void BoardEffectsErasePiecesWhileTheSkillLasts()
		{
			var boards = new (int cast, Type type)[]
			{
				(16, typeof(Skill018_Clock)), (29, typeof(SkillBackFlowPiece_AnimEvent)), (30, typeof(SkillCreateSweepObjectAuto_Board)),
				(31, typeof(SkillEraseByWaveAndDisposeMicroPiece_AnimEvent)), (35, typeof(Skill077_RabbitTrap_AnimEvent)), (36, typeof(Skill072_Flute_AnimEvent)),
			};
			foreach (var (cast, type) in boards)
			{
				PlayAs(cast);
				int erased = Erased;
				Fire();
				Assert.Single(Object.FindObjectsOfType(type));
				Assert.True(Game.RunUntil(() => Erased > erased, 300), "cast " + cast + " erased nothing");
				Assert.True(Game.RunUntil(() => !PuzzleSkill.IsImpact() && Object.FindObjectsOfType(type).Length == 0, 900), "cast " + cast + "'s board stayed");
			}
		}

		// Skills that change what the player's own touches and matches do, through the cursor and the river's rules.
		[Fact]
		public void SkillsChangeWhatThePlayersTouchesAndMatchesDo()
		{
			// A touch alone erases the piece and those next to it (pieces flow in a grid of 0.3).
			PlayAs(5);
			Fire();
			// 0.31 takes in the four pieces one grid step away. Diagonal ones, at about 0.42 (0.3
			// × √2), are left out.
			Func<PuzzlePiece, PuzzlePiece[]> next = q => PuzzleRiver.GetTouchablePieceList().Where(p => p != q && (p.transform.position - q.transform.position).magnitude < 0.31f).ToArray();
			var piece = Round.Row()[1];
			var near = next(piece);
			Assert.NotEmpty(near);
			int erased = Erased;
			Touch(TouchPhase.Began, piece.transform.position);
			Touch(TouchPhase.Ended, piece.transform.position);
			Assert.True(Gone(piece), "the touched piece stayed");
			Assert.All(near, p => Assert.True(Gone(p)));
			// Special neighbours are gone too but not counted. For example, 3 normal neighbours
			// and 1 special one add 1 + 3 = 4.
			Assert.Equal(erased + 1 + near.Count(p => p.kindId < 10000), Erased);

			// A match also erases the pieces next to the matched ones.
			PlayAs(13);
			Fire();
			var row = Round.Row();
			erased = Erased;
			Round.Drag(row);
			// More than the row itself means pieces around it went as well.
			Assert.True(Erased > erased + row.Length, "the match took nothing around it");

			// Micro pieces matched blow up the pieces around them (the wave leaves five micro pieces of one kind).
			PlayAs(32);
			Fire();
			PuzzlePiece[] micro = null;
			// All five must be flowing before the drag, or the match may not take.
			Assert.True(Game.RunUntil(() => (micro = Normal().Where(p => p.size == PieceParam.eSize.Micro).ToArray()).Length == 5 && micro.All(p => !p.isNotFlow), 120), "no five micro pieces");
			var pair = micro.OrderBy(p => p.transform.position.y).ThenBy(p => p.transform.position.x).Take(2).ToArray();   // the lower row's left two
			erased = Erased;
			Round.Drag(pair);
			// Within 10 frames, at least four pieces beyond the pair must be erased.
			Assert.True(Game.RunUntil(() => Erased >= erased + 4, 10), "the matched micro pieces blew up nothing");

			// Two of a kind make a special piece (five without the skill).
			PlayAs(34);
			Fire();
			row = Round.Row();
			int sp = Specials();
			// Only the first two pieces of the row are dragged.
			Round.Drag(row[0], row[1]);
			Assert.True(Game.RunUntil(() => Specials() > sp, 60), "two of a kind made no special piece");
		}

		// Skill objects that take the player's touches themselves: dragged, traced over, or tapped.
		[Fact]
		public void SkillObjectsTakeThePlayersTouches()
		{
			// An object dragged fast erases the pieces it passes over, and goes when the skill ends.
			PlayAs(19);
			Fire();
			var drag = Object.FindObjectOfType<SkillEraseByDraggableObject>();
			var from = drag.transform.position;
			int erased = Erased;
			// Two grid steps down in eight frames, fast enough to count as a fast drag.
			Swipe(from, from + new Vector3(0f, -0.6f, 0f));
			Assert.NotEqual(from, drag.transform.position);
			Assert.True(Erased > erased);
			Assert.True(Game.RunUntil(() => !PoolManager.IsActive(drag.gameObject), 600));

			// A finger traced over the board erases the pieces under it.
			PlayAs(27);
			Fire();
			// These pieces sit on the swipe's line and inside its -0.45 to 0.45 span, so each one
			// is passed over.
			var line = PuzzleRiver.GetTouchablePieceList().Where(p => Mathf.Abs(p.transform.position.y) < 0.05f && Mathf.Abs(p.transform.position.x) < 0.35f).ToArray();
			erased = Erased;
			Swipe(new Vector3(-0.45f, 0f, 0f), new Vector3(0.45f, 0f, 0f));
			Assert.True(Erased > erased);
			Assert.All(line, p => Assert.True(Gone(p)));

			// One of two caskets tapped: the skill ends and special pieces come out of that casket.
			PlayAs(33);
			Fire();
			var left = Object.FindObjectOfType<Skill068_SelectCasket>().m_leftCollider2D.transform.position;
			Touch(TouchPhase.Began, left);
			Touch(TouchPhase.Ended, left);
			// The skill must end at the tap itself, not some frames later.
			Assert.False(PuzzleSkill.IsImpact());
			Assert.True(Game.RunUntil(() => PuzzleRiver.GetTouchablePieceList().Count(p => p.kindId >= 10000 && (p.transform.position - left).magnitude < 0.1f) == 2, 60));
		}

		// Skills with no effect object that change the round's rules while they last.
		[Fact]
		public void SkillsChangeTheRoundsRulesWhileTheyLast()
		{
			// Fever at once.
			PlayAs(2);
			Assert.False(PuzzleFever.isFever);
			Fire();
			Assert.True(Game.RunUntil(() => PuzzleFever.isFever, 120));

			// Fewer kinds of pieces: the others are replaced by the kinds kept.
			PlayAs(4);
			Fire();
			// Upper bound for example: 5 active kinds allow up to 3, and 3 active kinds still
			// allow up to 2.
			Assert.InRange(Normal().Select(p => p.kindId).Distinct().Count(), 1, System.Math.Max(PuzzleStatics.activePieceKindHashSet.Count - 2, 2));

			// Every piece large.
			PlayAs(8);
			// A middle-sized piece made before the skill must be gone afterwards, not just left
			// smaller than the rest.
			var small = PuzzleRiver.CreatePiece(2, PieceParam.eSize.Middle, new Vector3(0f, 0.3f, 0f));
			Fire();
			Assert.False(PoolManager.IsActive(small.gameObject));
			Assert.All(Normal(), p => Assert.Equal(PieceParam.eSize.Large, p.size));

			// No control for a time (a fixed one, or the level's).
			foreach (int cast in new[] { 22, 23 })
			{
				PlayAs(cast);
				Fire();
				int erased = Erased;
				Round.Drag(Round.Row());
				// During the skill a drag erases nothing.
				Assert.Equal(erased, Erased);
				Assert.True(Game.RunUntil(() => !PuzzleSkill.IsImpact(), 300));
				Game.RunUntil(() => false, 30);
				Round.Drag(Round.Row());
				// After the skill, the same drag must erase within 10 frames.
				Assert.True(Game.RunUntil(() => Erased > erased, 10), "cast " + cast + " kept the control off");
			}
		}
	}
}
