// The puzzle tutorial as a new player meets it (no account yet): title, terms, registration, first login with
// no tutorial flag set, Hoo's balloons, the first cast's choice, the gacha that greets the cast, then the challenges in
// turn (each shown by Hoo and the guided finger, then played), the high-score round and the home's welcome.
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Framework;
using Telrorex.Network;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	public class TutorialTests
	{
		/// <summary>
		/// This reads a stub server's shipped answer for the call, as an object to edit before
		/// answering.
		/// </summary>
		static JsonObject Shipped(string call) { return JsonNode.Parse(File.ReadAllText(Path.Combine(Engine.ProjectRoot, "stubs/GameServer/data", call + ".json"))).AsObject(); }

		// The game's way back to its start (after a fatal network error) with no account on the device goes to the
		// tutorial's first play; the player registers and the tutorial steps on from the server's answers.
		[Fact]
		public void ANewPlayerRegistersChoosesTheFirstCastClearsEachChallengeAndLandsAtTheHome()
		{
			Game.Start();
			Assert.True(Game.HomeReached && LoginManager.accountID == "");
			// The counts are taken now, and later checks compare against them. Calls made before
			// this test are already in them.
			int starts = HomeUi.Calls("game/TutorialStart"), challenges = HomeUi.Calls("game/TutorialGameStart"), flags = HomeUi.Calls("game/Tutorial");
			var home = HomeUi.ShippedHome();
			// A zero flag means no challenge is cleared yet, and a zero chara id means no first
			// cast is chosen yet.
			home["user_data"]["tutorial_flag"] = 0;
			home["user_data"]["tutorial_chara_id"] = 0;
			Game.Answer("game/Home", home.ToJsonString());
			var login = Shipped("game/Login");
			login["tutorial_chara_list"] = new JsonArray(1, 1);
			Game.Answer("game/Login", login.ToJsonString());
			Game.Answer("common/UserAgreement", "{\"res_code\":0,\"user_agreement_list\":[{\"title\":\"A\",\"text\":\"terms A\"}]}");
			Game.Answer("game/RegistAccount", "{\"res_code\":0,\"account_id\":\"new1\"}");
			// The Home answer was already turned into a string above, so this change only reaches
			// the answers built from here on.
			home["user_data"]["tutorial_chara_id"] = 1;
			Game.Answer("game/SelectTutorialCharacter", "{\"res_code\":0,\"user_data\":" + home["user_data"].ToJsonString() + "}");

			PorthosComm.Instance.ChangeStartSequence();
			UiTutorialStartButton start = null;
			Assert.True(Game.RunUntil(() => (start = Object.FindObjectOfType<UiTutorialStartButton>()) != null, 600));
			Assert.True(SceneManager.IsCurrentScene("puzzle_tutorial"));
			HomeUi.Tap(start.gameObject);
			// Accepting the terms leads to RegistAccount, whose account_id "new1" the login then
			// uses.
			HomeUi.Answer("DialogKiyaku", "Yes");
			Assert.True(Game.RunUntil(() => LoginManager.isLoggedIn, 1200));
			Assert.Equal("new1", LoginManager.accountID);

			// after the loading balloon, Hoo's balloon: each tap shows the next line, the last one closes it
			DialogTutorialHooBalloon hoo = null;
			// A loading balloon comes first, so this waits for the first SELECT_1ST line rather
			// than for any balloon.
			Assert.True(Game.RunUntil(() => (hoo = Object.FindObjectOfType<DialogTutorialHooBalloon>()) != null && hoo.Opened && hoo.currentKey.StartsWith("SELECT_1ST"), 1200));
			// The 2-match flag is not set, because tutorial_flag was answered as 0.
			Assert.False(PorthosComm.networkData.CheckTutorialFlag(Network.GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_2MATCH));
			foreach (var key in new[] { "SELECT_1ST_CAST_TUTORIAL_BEFORE_01", "SELECT_1ST_CAST_TUTORIAL_BEFORE_02", "SELECT_1ST_CAST_TUTORIAL_BEFORE_03" })
			{
				Assert.Equal(key, hoo.currentKey);
				HomeUi.Tap(hoo.gameObject);
			}
			// Unity's equality makes the destroyed balloon compare equal to null.
			Assert.True(Game.RunUntil(() => hoo == null, 300));

			var cast = HomeUi.Window<UiSelectFirstCast>();
			HomeUi.Tap(cast, "Cast1");
			HomeUi.Answer("DialogYesNo", "right_btn");
			Assert.True(Game.RunUntil(() => cast == null, 600));
			Assert.Equal("1", Game.Server.Requests.Last(r => r.Path.EndsWith("game/SelectTutorialCharacter.do")).Params["character_id"]);
			Assert.Equal(1, PorthosComm.networkData.userData.tutorial_chara_id);

			// the gacha greets the cast: its book waits for a tap, then the cast's information shows and Hoo speaks again
			HomeGachaStage stage = null;
			Assert.True(Game.RunUntil(() => (stage = Object.FindObjectOfType<HomeGachaStage>()) != null && stage.IsWaitingForInput, 600));
			// A press and a release one frame apart is the tap the gacha's book waits for.
			Input.SetKey(KeyCode.Mouse0, true);
			Engine.Step();
			Input.SetKey(KeyCode.Mouse0, false);
			Assert.True(Game.RunUntil(() => (hoo = Object.FindObjectOfType<DialogTutorialHooBalloon>()) != null && hoo.Opened, 600));
			Assert.Equal("SELECT_1ST_CAST_TUTORIAL_AFTER_01", hoo.currentKey);
			Assert.Equal(PorthosComm.GetCharacterBase(1).name, HomeUi.Text(Object.FindObjectOfType<HomeGachaEffectInformation>(), "skill/name"));

			// the tutorial starts on the server and the challenge-select dialog opens on its first page
			Game.Answer("game/TutorialGameStart", "{\"res_code\":0}");
			// prize_tutorial_id_list [1] is what shows the coin prize on the first page. Both
			// answers are queued before the tap on Hoo sends them.
			Game.Answer("game/TutorialStart", "{\"res_code\":0,\"user_data\":" + home["user_data"].ToJsonString() + ",\"piece_chara_list\":[1,2,3,4,5],\"prize_data_list\":[{\"prize_type\":1,\"prize_id\":0,\"prize_num\":100}],\"prize_tutorial_id_list\":[1]}");
			HomeUi.Tap(hoo.gameObject);
			var select = HomeUi.Window<DialogTutorialSelect>();
			// The dialog has 8 pages, one per challenge. The high-score round is the last one.
			Assert.Equal("1/8", HomeUi.Text(select, "PageLabel"));
			Assert.True(select.transform.Find("Prize/Coin").gameObject.activeSelf);	// the server's prize for the first challenge
			Assert.Equal(starts + 1, HomeUi.Calls("game/TutorialStart"));

			// the first challenge: Hoo explains, the pieces come, then READY-GO hands the cursor to the player
			HomeUi.Tap(select, "Challenge");
			foreach (var key in new[] { "TUTORIAL_PUZZLE_MOVIE_001_TALK_001", "TUTORIAL_PUZZLE_MOVIE_001_TALK_002", "TUTORIAL_PUZZLE_MOVIE_001_TALK_003" })
			{
				Assert.True(Game.RunUntil(() => (hoo = Object.FindObjectOfType<DialogTutorialHooBalloon>()) != null && hoo.Opened && hoo.currentKey == key, 600), key);
				HomeUi.Tap(hoo.gameObject);
			}
			Assert.True(Game.RunUntil(() => PuzzleCursor.isControllable, 1200));

			// the guided 2-match: the player joins two pieces of a kind; the challenge is cleared and its flag goes to the server
			home["user_data"]["tutorial_flag"] = 1L << (int)Network.GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_2MATCH;
			Game.Answer("game/Tutorial", "{\"res_code\":0,\"present_num\":0,\"user_data\":" + home["user_data"].ToJsonString() + "}");
			Assert.Equal(challenges + 1, HomeUi.Calls("game/TutorialGameStart"));
			// These are two pieces of kind 5, the leftmost first.
			var pair = PuzzleRiver.GetTouchablePieceList().Where(p => p.kindId == 5).OrderBy(p => p.transform.position.x).Take(2).ToArray();
			Round.Drag(pair);
			Assert.Equal(1, UiCombo.Count);
			Assert.True(Game.RunUntil(() => HomeUi.Calls("game/Tutorial") == flags + 1, 600));
			Assert.Equal("1", Game.Server.Requests.Last(r => r.Path.EndsWith("game/Tutorial.do")).Params["tutorial_flag"]);
			select = HomeUi.Window<DialogTutorialSelect>();
			Assert.True(Game.RunUntil(() => select.transform.Find("ClearMark").gameObject.activeSelf, 300));
			// The prize is hidden once the challenge is cleared.
			Assert.False(select.transform.Find("Prize").gameObject.activeSelf);

			// the next challenges, each on the page the stamped dialog turns to
			select = Challenge(select, home, GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_5MATCH, "TUTORIAL_PUZZLE_MOVIE_002_", Play);
			// the special pieces: the time-plus part's turn waits for the player (the 5-match's pinball does not count for it)
			PuzzlePiece[] shown = null;
			// The closure runs its check only on the player's first turn. It then plays as usual.
			select = Challenge(select, home, GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_SP_PEICE, "TUTORIAL_PUZZLE_003_", () =>
			{
				if (shown == null)
				{
					shown = PuzzleRiver.GetTouchablePieceList().ToArray();
					// This waits 180 frames without a move. The board must stay the same and the
					// magnet's talk must not come, because the time-plus turn waits for the
					// player.
					Game.RunUntil(() => false, 180);
					Assert.Equal(shown, PuzzleRiver.GetTouchablePieceList());
					Assert.NotEqual("TUTORIAL_PUZZLE_003_TALK_MAGNET_001", Object.FindObjectOfType<DialogTutorialHooBalloon>()?.currentKey);
				}
				Play();
			});
			// s_setOff records the kind of each special piece set off, in order.
			Assert.Equal(new[] { 10003, 10001, 10002, 10003 }, s_setOff.ToArray());	// the 5-match's pinball, then the three kinds in turn
			select = Challenge(select, home, GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_COMBO, "TUTORIAL_PUZZLE_005_", Play);
			select = Challenge(select, home, GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_FEVER, "TUTORIAL_PUZZLE_006_", Play);
			select = Challenge(select, home, GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_CAST_SKILL, "TUTORIAL_PUZZLE_MOVIE_003_", Play);
			Assert.Equal(1, PuzzleSkill.currentCharaId);	// the chosen first cast's skill
			select = Challenge(select, home, GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_SWIPE, "TUTORIAL_PUZZLE_009_", Swipe);
			// One flag was sent for the 2-match, plus one for each of the six challenges above,
			// making 7.
			Assert.Equal(flags + 7, HomeUi.Calls("game/Tutorial"));

			// the last page: the high-score round, a real one the server knows as the tutorial's
			Assert.True(Game.RunUntil(() => HomeUi.Text(select, "PageLabel") == "8/8", 600));
			Assert.True(select.transform.Find("BeSureToPlay").gameObject.activeSelf);
			var gameStart = Round.GameStart();
			gameStart["user_data"] = home["user_data"].DeepClone();
			Game.Answer("game/GameStart", gameStart.ToJsonString());
			HomeUi.Tap(select, "Challenge");
			Talk("TUTORIAL_PUZZLE_MOVIE_004_", () => SceneManager.IsCurrentScene("puzzle") && SingletonBase<PuzzleSequence>.Instance != null && PuzzleCursor.isControllable);
			// The server is told this round is the tutorial's.
			Assert.Equal("1", Game.Server.Requests.Last(r => r.Path.EndsWith("game/GameStart.do")).Params["is_tutorial"]);
			Round.Drag(Round.Row());
			var clear = JsonNode.Parse("{\"res_code\":0,\"is_tutorial\":1,\"score\":{\"update_high_score\":1,\"score\":300,\"high_score\":300},\"coin\":{\"coin\":0},\"player_rank\":{},"
				+ "\"character_level_list\":[],\"clear_regular_mission_list\":[],\"clear_daily_mission_list\":[],\"clear_limited_mission_list\":[],\"clear_beginner_mission_list\":[],"
				+ "\"first_mission_clear_flg_list\":[],\"first_mission_clear_now_flg_list\":[]}").AsObject();
			clear["user_data"] = home["user_data"].DeepClone();
			Game.Answer("game/GameClear", clear.ToJsonString());
			Game.Answer("game/Home", home.ToJsonString());
			// Half a second left on the timer ends the round soon after the drag.
			UiGameTimer.Timer = 0.5f;

			// back home, Hoo welcomes the player and asks for a name; the tutorial's end goes to the server
			var named = home["user_data"].DeepClone();
			named["name"] = "Tester";
			Game.Answer("game/UserRename", "{\"res_code\":0,\"user_data\":" + named.ToJsonString() + "}");
			// The high-score bit is added to the earlier ones. A plain assignment would drop the
			// challenges' bits.
			home["user_data"]["tutorial_flag"] = (long)home["user_data"]["tutorial_flag"] | 1L << (int)GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_HIGH_SCORE;
			Game.Answer("game/Tutorial", "{\"res_code\":0,\"present_num\":0,\"user_data\":" + home["user_data"].ToJsonString() + "}");
			Talk("TUTORIAL_HOME_GAME_1_", () => Object.FindObjectOfType<UIPlayerNameInput>()?.Opened == true);
			var input = Object.FindObjectOfType<UIPlayerNameInput>();
			input.m_inputField.value = "Tester";
			// This lets two frames pass before the button is tapped.
			Game.RunUntil(() => false, 2);
			HomeUi.Tap(input, "TutorialButton");
			HomeUi.Tap(HomeUi.Window<UIPlayerNameOK>(), "OK");
			// The eighth flag sent is the high score's. The gacha's flag follows as the ninth.
			Talk("TUTORIAL_HOME_GAME_2_", () => HomeUi.Calls("game/Tutorial") == flags + 8);
			// The request names the high-score challenge by its number, 8.
			Assert.Equal("8", Game.Server.Requests.Last(r => r.Path.EndsWith("game/Tutorial.do")).Params["tutorial_flag"]);
			Assert.Equal("Tester", PorthosComm.userData.name);

			// the tutorial's home window, the gacha, with Hoo's word on it; closed, the player is at the home
			Game.Answer("game/GachaBanner", "{\"res_code\":0,\"gacha_list\":[],\"banner_list\":[],\"gacha_badge_normal\":0,\"gacha_badge_event\":0}");
			Talk("TUTORIAL_HOME_GACHA_1_", () => HomeUi.Calls("game/Tutorial") == flags + 9);	// its own flag, the home's gacha
			HomeUi.Close(HomeUi.Window<HomeGachaSelector>());
			Assert.True(Game.RunUntil(Game.AtHome, 1200));
			Assert.True(PorthosComm.networkData.CheckTutorialFlagChallengeAll() && PorthosComm.networkData.CheckTutorialFlag(GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_HIGH_SCORE));
		}

		// A player past the tutorial replays it from the menu's How to play: the dialog (with its back button) opens on the
		// first page; a challenge left by the pause menu's quit, or lost when its time runs out, comes back to its page with
		// nothing sent; the back key leaves the tutorial for the home, where the menu opens again.
		[Fact]
		public void HowToPlayFromTheMenuGivesAChallengeLeftOrLostBackToItsPageThenTheMenu()
		{
			Game.Start();
			Assert.True(Game.RunUntil(Game.AtHome, 3600), "the home did not settle");
			int flags = HomeUi.Calls("game/Tutorial");
			// Empty prize lists mean no page shows a prize.
			Game.Answer("game/TutorialStart", "{\"res_code\":0,\"user_data\":" + HomeUi.ShippedHome()["user_data"].ToJsonString() + ",\"piece_chara_list\":[1,2,3,4,5],\"prize_data_list\":[],\"prize_tutorial_id_list\":[]}");
			Game.Answer("game/TutorialGameStart", "{\"res_code\":0}");
			var menu = HomeUi.Open<HomeMenuTopList>("Prefabs/Home/MenuTop");
			menu.GetComponentsInChildren<HomeMenuTopCell>().First(c => c.MenuButtonType == HomeMenuTopList.eMenuButton.HowToPlay).SendMessage("OnClick");
			var select = HomeUi.Window<DialogTutorialSelect>();
			Assert.Equal("1/8", HomeUi.Text(select, "PageLabel"));
			// The player is past the tutorial, so the first page is already stamped, and the back
			// button is offered.
			Assert.True(select.transform.Find("Back").gameObject.activeSelf && select.transform.Find("ClearMark").gameObject.activeSelf);
			HomeUi.Tap(select, "Next");
			Assert.Equal("2/8", HomeUi.Text(select, "PageLabel"));

			HomeUi.Tap(select, "Challenge");
			// isFakeControl is true while the guided example moves the cursor. The wait ends only
			// when the player has it.
			Talk("TUTORIAL_PUZZLE_MOVIE_002_", () => PuzzleCursor.isControllable && !PuzzleCursor.isFakeControl);
			HomeUi.Tap(Object.FindObjectOfType<UiPauseMenuButton>().gameObject);
			Assert.True(PauseManager.isPaused);
			HomeUi.Tap(UiPauseMenu.Instance.m_menuRoot.transform, "Normal/Quit");
			select = HomeUi.Window<DialogTutorialSelect>();
			Assert.Equal("2/8", HomeUi.Text(select, "PageLabel"));
			// Quitting from the pause menu also lifts the pause.
			Assert.False(PauseManager.isPaused);

			HomeUi.Tap(select, "Challenge");
			Talk("TUTORIAL_PUZZLE_MOVIE_002_", () => PuzzleCursor.isControllable && !PuzzleCursor.isFakeControl);
			// The round is lost when the timer reaches 0 and the cursor is taken back.
			Assert.True(Game.RunUntil(() => UiGameTimer.Timer <= 0f && !PuzzleCursor.isControllable, 2000));
			select = HomeUi.Window<DialogTutorialSelect>();
			Assert.Equal("2/8", HomeUi.Text(select, "PageLabel"));
			// Neither leaving nor losing sends a Tutorial flag.
			Assert.Equal(flags, HomeUi.Calls("game/Tutorial"));

			HomeUi.Back();
			// Leaving the tutorial ends its manager as well as its dialog.
			Assert.True(Game.RunUntil(() => select == null && SingletonBase<PuzzleTutorialManager>.Instance == null, 600));
			HomeUi.Close(HomeUi.Window<HomeMenuTopList>());
			Assert.True(Game.RunUntil(Game.AtHome, 600));
		}

		// One challenge from the select dialog's page: the server's next answer to Tutorial sets its flag; Challenge, Hoo's
		// lines (of the challenge's own keys) tapped through and the guided examples watched; at each of the player's turns
		// (READY-GO) the player's move. Cleared, its flag goes to the server and the dialog comes back stamped on the next page.
		static DialogTutorialSelect Challenge(DialogTutorialSelect select, JsonObject home, GameDef.eTUTORIAL_FLAG_TYPE flag, string talk, System.Action move)
		{
			// The flag's number is both its page and its bit. A flag of 3, for example, is page
			// "3/8" and bit 1L << 3 = 8.
			int page = (int)flag;
			Assert.True(Game.RunUntil(() => HomeUi.Text(select, "PageLabel") == page + "/8", 600), "no page " + page);
			Assert.True(select.transform.Find("Challenge").gameObject.activeSelf && !select.transform.Find("ClearMark").gameObject.activeSelf);
			// The answer is queued before the tap. Its user_data keeps every earlier bit and adds
			// this one.
			home["user_data"]["tutorial_flag"] = (long)home["user_data"]["tutorial_flag"] | 1L << page;
			Game.Answer("game/Tutorial", "{\"res_code\":0,\"present_num\":0,\"user_data\":" + home["user_data"].ToJsonString() + "}");
			// Counted before the tap, this lets Talk stop on this challenge's own Tutorial
			// request.
			int sent = HomeUi.Calls("game/Tutorial");
			HomeUi.Tap(select, "Challenge");
			Talk(talk, () => HomeUi.Calls("game/Tutorial") > sent, move);
			Assert.Equal(page.ToString(), Game.Server.Requests.Last(r => r.Path.EndsWith("game/Tutorial.do")).Params["tutorial_flag"]);
			select = HomeUi.Window<DialogTutorialSelect>();
			Assert.True(Game.RunUntil(() => select.transform.Find("ClearMark").gameObject.activeSelf, 300));
			return select;
		}

		// Until done: each of Hoo's balloons (all of this talk's keys) tapped through; on the player's turn, the move.
		static void Talk(string keys, System.Func<bool> done, System.Action move = null)
		{
			// Each pass either taps a balloon, makes the move, or steps one frame. After 6000
			// frames the test fails.
			for (int frame = 0; !done(); frame++)
			{
				Assert.True(frame < 6000, "stuck after Hoo's " + keys);
				var hoo = Object.FindObjectOfType<DialogTutorialHooBalloon>();
				if (hoo != null && hoo.Opened)
				{
					// A balloon outside this talk's keys fails the test.
					Assert.StartsWith(keys, hoo.currentKey);
					HomeUi.Tap(hoo.gameObject, 1);
				}
				else if (move != null && PuzzleCursor.isControllable && !PuzzleCursor.isFakeControl) move();
				else Engine.Step();
			}
		}

		static readonly System.Collections.Generic.List<int> s_setOff = new System.Collections.Generic.List<int>();

		// The player's move: a special piece on the board is set off (a pinball flicked, a magnet brought near the
		// pieces and let go, a time-plus tapped), a full skill gauge is fired, else the biggest group of a kind on show
		// is joined (five at most, row by row as a finger snakes).
		static void Play()
		{
			var pieces = PuzzleRiver.GetTouchablePieceList();
			// A kind id of 10000 or more marks a special piece.
			var special = pieces.FirstOrDefault(p => p.kindId >= 10000);
			if (special != null)
			{
				var near = pieces.Where(p => p.kindId < 10000).OrderBy(p => (p.transform.position - special.transform.position).sqrMagnitude).FirstOrDefault();
				// The drag ends 0.22 short of the nearest ordinary piece, on the special's side.
				// With no ordinary piece it ends 0.2 up and to the right.
				var to = near == null ? special.transform.position + new Vector3(0.2f, 0.2f, 0) : near.transform.position + (special.transform.position - near.transform.position).normalized * 0.22f;
				s_setOff.Add(special.kindId);
				Touch(special.transform.position, to, 1);
			}
			else if (UiSkillGauge.fillAmount >= 1f)
			{
				var button = Object.FindObjectOfType<UiSkillGaugeEventTrigger>().transform.position;
				// This uses finger 2, so it never mixes with the drags of finger 1.
				Input.SetTouches(new Touch { fingerId = 2, phase = TouchPhase.Began, position = Round.Screen(button) });
				Engine.Step();
				Input.SetTouches();
			}
			else
			{
				// Only pieces with |y| under 0.8 count as on show.
				var group = pieces.Where(p => p.kindId < 10000 && Mathf.Abs(p.transform.position.y) < 0.8f).GroupBy(p => p.kindId).OrderByDescending(g => g.Count()).FirstOrDefault();
				// With no pair of a kind, one frame is stepped so Talk can go on.
				if (group == null || group.Count() < 2) { Engine.Step(); return; }
				// Rows are keyed by y rounded to tenths and taken top first. Each row runs left to
				// right or right to left in turn, and at most five pieces are joined.
				Round.Drag(group.GroupBy(p => Mathf.Round(p.transform.position.y * 10)).OrderByDescending(row => row.Key)
					.SelectMany((row, i) => i % 2 == 0 ? row.OrderBy(p => p.transform.position.x) : row.OrderByDescending(p => p.transform.position.x)).Take(5).ToArray());
			}
		}

		// A swipe down the free lane left of the middle, away from the pieces.
		static void Swipe() { Touch(new Vector3(-0.2f, 0.4f, 0), new Vector3(-0.2f, -0.4f, 0), 16); }

		// Finger 1 down at from, drawn to to in a frame's steps, lifted.
		static void Touch(Vector3 from, Vector3 to, int steps)
		{
			Input.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Began, position = Round.Screen(from) });
			Engine.Step();
			// The last step has i = steps, so the finger ends exactly at to.
			for (int i = 1; i <= steps; i++)
			{
				Input.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Moved, position = Round.Screen(Vector3.Lerp(from, to, i / (float)steps)) });
				Engine.Step();
			}
			Input.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Ended, position = Round.Screen(to) });
			Engine.Step();
			// Passing no touches clears them, so the next frame starts with no finger down.
			Input.SetTouches();
		}
	}
}
