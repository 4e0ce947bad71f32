// Job 12: the puzzle tutorial as a new player meets it (no account yet): title, terms, registration, first login with
// no tutorial flag set, Hoo's balloons, the first cast's choice, the gacha that greets the cast, then the challenges.
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	public class TutorialTests
	{
		static JsonObject Shipped(string call) { return JsonNode.Parse(File.ReadAllText(Path.Combine(Engine.ProjectRoot, "stubs/GameServer/data", call + ".json"))).AsObject(); }

		// The game's way back to its start (after a fatal network error) with no account on the device goes to the
		// tutorial's first play; the player registers and the tutorial steps on from the server's answers.
		[Fact]
		public void ANewPlayerRegistersThenHooTalksAndTheFirstCastIsChosen()
		{
			Game.Start();
			Assert.True(Game.HomeReached && LoginManager.accountID == "");
			var home = HomeUi.ShippedHome();
			home["user_data"]["tutorial_flag"] = 0;
			home["user_data"]["tutorial_chara_id"] = 0;
			Game.Answer("game/Home", home.ToJsonString());
			var login = Shipped("game/Login");
			login["tutorial_chara_list"] = new JsonArray(1, 1);
			Game.Answer("game/Login", login.ToJsonString());
			Game.Answer("common/UserAgreement", "{\"res_code\":0,\"user_agreement_list\":[{\"title\":\"A\",\"text\":\"terms A\"}]}");
			Game.Answer("game/RegistAccount", "{\"res_code\":0,\"account_id\":\"new1\"}");
			home["user_data"]["tutorial_chara_id"] = 1;
			Game.Answer("game/SelectTutorialCharacter", "{\"res_code\":0,\"user_data\":" + home["user_data"].ToJsonString() + "}");

			PorthosComm.Instance.ChangeStartSequence();
			UiTutorialStartButton start = null;
			Assert.True(Game.RunUntil(() => (start = Object.FindObjectOfType<UiTutorialStartButton>()) != null, 600));
			Assert.True(SceneManager.IsCurrentScene("puzzle_tutorial"));
			HomeUi.Tap(start.gameObject);
			HomeUi.Answer("DialogKiyaku", "Yes");
			Assert.True(Game.RunUntil(() => LoginManager.isLoggedIn, 1200));
			Assert.Equal("new1", LoginManager.accountID);

			// after the loading balloon, Hoo's balloon: each tap shows the next line, the last one closes it
			DialogTutorialHooBalloon hoo = null;
			Assert.True(Game.RunUntil(() => (hoo = Object.FindObjectOfType<DialogTutorialHooBalloon>()) != null && hoo.Opened && hoo.currentKey.StartsWith("SELECT_1ST"), 1200));
			Assert.False(PorthosComm.networkData.CheckTutorialFlag(Network.GameDef.eTUTORIAL_FLAG_TYPE.PUZZLE_2MATCH));
			foreach (var key in new[] { "SELECT_1ST_CAST_TUTORIAL_BEFORE_01", "SELECT_1ST_CAST_TUTORIAL_BEFORE_02", "SELECT_1ST_CAST_TUTORIAL_BEFORE_03" })
			{
				Assert.Equal(key, hoo.currentKey);
				HomeUi.Tap(hoo.gameObject);
			}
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
			Input.SetKey(KeyCode.Mouse0, true);
			Engine.Step();
			Input.SetKey(KeyCode.Mouse0, false);
			Assert.True(Game.RunUntil(() => (hoo = Object.FindObjectOfType<DialogTutorialHooBalloon>()) != null && hoo.Opened, 600));
			Assert.Equal("SELECT_1ST_CAST_TUTORIAL_AFTER_01", hoo.currentKey);
			Assert.Equal(PorthosComm.GetCharacterBase(1).name, HomeUi.Text(Object.FindObjectOfType<HomeGachaEffectInformation>(), "skill/name"));

			// the tutorial starts on the server and the challenge-select dialog opens on its first page
			Game.Answer("game/TutorialGameStart", "{\"res_code\":0}");
			Game.Answer("game/TutorialStart", "{\"res_code\":0,\"user_data\":" + home["user_data"].ToJsonString() + ",\"piece_chara_list\":[1,2,3,4,5],\"prize_data_list\":[{\"prize_type\":1,\"prize_id\":0,\"prize_num\":100}],\"prize_tutorial_id_list\":[1]}");
			HomeUi.Tap(hoo.gameObject);
			var select = HomeUi.Window<DialogTutorialSelect>();
			Assert.Equal("1/8", HomeUi.Text(select, "PageLabel"));
			Assert.True(select.transform.Find("Prize/Coin").gameObject.activeSelf);	// the server's prize for the first challenge
			Assert.Equal(1, HomeUi.Calls("game/TutorialStart"));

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
			Assert.Equal(1, HomeUi.Calls("game/TutorialGameStart"));
			var pair = PuzzleRiver.GetTouchablePieceList().Where(p => p.kindId == 5).OrderBy(p => p.transform.position.x).Take(2).ToArray();
			Round.Drag(pair);
			Assert.Equal(1, UiCombo.Count);
			Assert.True(Game.RunUntil(() => HomeUi.Calls("game/Tutorial") == 1, 600));
			Assert.Equal("1", Game.Server.Requests.Last(r => r.Path.EndsWith("game/Tutorial.do")).Params["tutorial_flag"]);
			select = HomeUi.Window<DialogTutorialSelect>();
			Assert.True(Game.RunUntil(() => select.transform.Find("ClearMark").gameObject.activeSelf, 300));
			Assert.False(select.transform.Find("Prize").gameObject.activeSelf);
		}
	}
}
