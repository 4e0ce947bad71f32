// After a round the home comes back with the result chain (HomeResultManager): its windows, then the result's
// pop-ups in the code's order, from what GameClear answered.
using System.Linq;
using System.Text.Json.Nodes;
using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	public class ResultTests
	{
		// GameClear's answer with the full user data: a high score of 12,345 (new or not), player rank 1 -> 2 or the same,
		// the weekly friend ranking from 3rd to 1st or kept.
		static string GameClear(bool highScore, bool levelUp, bool rankUp)
		{
			var res = JsonNode.Parse(@"{ ""res_code"": 0, ""client_wait"": 0, ""error_msg"": """", ""stamina"": {},
				""score"": { ""update_high_score"": " + (highScore ? 1 : 0) + @", ""score"": 12345, ""high_score"": 12345 }, ""coin"": { ""coin"": 40 },
				""player_rank"": { ""before_rank"": 1, ""before_exp"": 0, ""before_need_exp"": 100, ""after_rank"": " + (levelUp ? 2 : 1) + @", ""after_exp"": 0, ""after_need_exp"": 100 },
				""play_data_now"": {}, ""play_data_average"": {}, ""play_data_max"": {}, ""character_level_list"": [],
				""clear_regular_mission_list"": [], ""clear_daily_mission_list"": [], ""clear_limited_mission_list"": [], ""clear_beginner_mission_list"": [],
				""weekly_ranking"": { ""high_score"": 12345, ""before_score"": 900, ""before_ranking"": 3, ""now_ranking"": " + (rankUp ? 1 : 3) + @", ""user_index"": 0, ""before_index"": 2,
					""ranking_tbl_user_id"": [ 1, 7, 8 ], ""ranking_tbl_score"": [ 12345, 5000, 1000 ], ""ranking_tbl_ranking"": [ 1, 2, 3 ],
					""ranking_tbl_name"": [ ""Player"", ""Ann"", ""Bob"" ], ""ranking_tbl_use_character_id"": [ 1, 1, 1 ], ""ranking_tbl_set_award_id"": [ 0, 0, 0 ],
					""ranking_tbl_time_till_present"": [ 0, 0, 0 ] },
				""first_mission_clear_flg_list"": [], ""first_mission_clear_now_flg_list"": [] }").AsObject();
			res["user_data"] = HomeUi.ShippedHome()["user_data"].DeepClone();
			return res.ToJsonString();
		}

		static GameObject Shown(string prefab)
		{
			GameObject w = null;
			Assert.True(Game.RunUntil(() => (w = GameObject.Find(prefab + "(Clone)")) != null && w.GetComponent<Framework.UiWindow>().Opened, 1800), prefab + " did not open");
			return w;
		}

		// Closed with its return button once the player can press it.
		static void Close(GameObject w)
		{
			Assert.True(Game.RunUntil(() => w.transform.Find("return_btn").GetComponent<UIButton>().isEnabled, 1800), w.name + " kept its buttons off");
			HomeUi.Tap(w.transform.Find("return_btn").gameObject);
			Assert.True(Game.RunUntil(() => w == null, 600), w.name + " did not close");
		}

		// A round (of an event) ended by its timer with this GameClear answer; the chain's first window (the exp) closed.
		static void Play(bool highScore, bool levelUp, bool rankUp) { Play(GameClear(highScore, levelUp, rankUp)); }

		static void Play(string gameClear, int eventType = 0)
		{
			Round.Start(Round.GameStart(eventType));
			Game.Answer("game/GameClear", gameClear);
			UiGameTimer.Timer = 0.5f;
			Close(Shown("HomeExpGet"));
		}

		[Fact]
		public void AfterARoundTheResultShowsThenTheHighScoreThenTheRankUp()
		{
			Play(true, false, true);
			var result = Shown("HomeResult");
			var high = Shown("HomeHighScoreLevelUp");
			Assert.Equal("12,345", HomeUi.Text(result.transform, "high_score"));
			Assert.Equal("12,345", HomeUi.Text(high.transform, "root/grid/high_score/score"));
			Assert.Null(high.transform.Find("root/grid/level_up"));
			Assert.Null(GameObject.Find("WindowRankingUp(Clone)"));
			Close(high);
			var rank = Shown("WindowRankingUp");
			Assert.True(Game.RunUntil(() => rank.GetComponentsInChildren<HomeRankingUpCell>().Any(c => HomeUi.Text(c, "name") == "Player" && HomeUi.Text(c, "rank") == "1"), 600));
			Close(rank);
			Close(result);
			Assert.True(Game.RunUntil(() => !HomeResultManager.Exists && Game.AtHome(), 1800), "the home did not come back");
		}

		// A pop-up comes only for a figure that changed: the high-score/level-up window shows just the parts that changed,
		// the rank-up only when the weekly rank rose; with neither, the result alone.
		[Theory]
		[InlineData(false, true, false)]
		[InlineData(false, false, true)]
		[InlineData(false, false, false)]
		public void OnlyTheFiguresThatChangedGetAPopUp(bool highScore, bool levelUp, bool rankUp)
		{
			Play(highScore, levelUp, rankUp);
			var result = Shown("HomeResult");
			if (highScore || levelUp)
			{
				var w = Shown("HomeHighScoreLevelUp");
				Assert.Equal(new[] { highScore, levelUp }, new[] { "high_score", "level_up" }.Select(p => w.transform.Find("root/grid/" + p) != null));
				if (levelUp) Assert.Equal("Lv.2", HomeUi.Text(w.transform, "root/grid/level_up/after"));
				Close(w);
			}
			if (rankUp) Close(Shown("WindowRankingUp"));
			Close(result);
			Assert.Null(GameObject.Find("HomeHighScoreLevelUp(Clone)"));
			Assert.Null(GameObject.Find("WindowRankingUp(Clone)"));
			Assert.True(Game.RunUntil(() => !HomeResultManager.Exists && Game.AtHome(), 1800), "the home did not come back");
		}

		static JsonObject Cleared(params (string field, string json)[] fields)
		{
			var res = JsonNode.Parse(GameClear(false, false, false)).AsObject();
			foreach (var f in fields) res[f.field] = JsonNode.Parse(f.json);
			return res;
		}

		static string Mission(int id, string title) => "{\"id\":" + id + ",\"event_type\":0,\"title\":\"" + title + "\",\"message\":\"\",\"count_type\":1,\"level\":1,\"is_lock\":0,"
			+ "\"is_clear\":1,\"is_complete\":1,\"value\":3,\"clear_value\":3,\"character_id\":1,\"remain_time_milli\":7200000,\"prize_type\":600,\"prize_id\":0,\"prize_num\":10,\"sale_flg\":0,\"poster_id\":0}";

		// The home with this event (of the first round's result on), started again.
		static JsonObject EventHome(JsonNode eventBase)
		{
			var home = HomeUi.Home(1, 500, HomeUi.Chara(1, 1, 20, 0));
			home["event_base"] = eventBase;
			HomeUi.Restart(home);
			return home;
		}

		// The result closed back to the home; an event's home is then started again without its event.
		static void BackHome(GameObject result, JsonObject home = null)
		{
			Close(result);
			Assert.True(Game.RunUntil(() => !HomeResultManager.Exists && Game.AtHome(), 1800), "the home did not come back");
			if (home == null) return;
			home["event_base"] = HomeUi.ShippedHome()["event_base"].DeepClone();
			HomeUi.Restart(home);
		}

		// A daily and a limited mission cleared: a window each after the result, the limited one listing its missions; back at
		// the home, the gacha guide GameClear asked for leads to the gacha list.
		[Fact]
		public void ClearedDailyAndLimitedMissionsGetTheirWindowsThenTheGachaGuide()
		{
			var clear = Cleared(("clear_daily_mission_list", "[" + Mission(1, "Play") + "]"), ("clear_limited_mission_list", "[" + Mission(2, "Erase 100") + "," + Mission(3, "Combo 20") + "]"),
				("gacha_push_flg", "1"));
			Game.Answer("game/GachaBanner", "{\"res_code\":0,\"gacha_list\":[],\"banner_list\":[]}");
			Play(clear.ToJsonString());
			var result = Shown("HomeResult");
			Close(Shown("HomeDailyMissionClear"));
			var limited = Shown("HomeOrdersResult");
			Assert.Equal(new[] { "Erase 100", "Combo 20" }, limited.GetComponentsInChildren<HomeOrderCell>().Select(c => c.RefData.title));
			Assert.NotNull(limited.transform.Find("root/Cracker(Clone)"));
			Close(limited);
			Close(result);
			HomeUi.Answer("GachaGuide", "right_btn");
			HomeUi.Close(HomeUi.Window<HomeGachaSelector>());
			Assert.True(Game.RunUntil(() => !HomeResultManager.Exists && Game.AtHome(), 1800), "the home did not come back");
		}

		// A collection event's round with boxes found: the boxes open with the objects in them, the event's box fills, and a
		// completed round shows its banner and rewards.
		[Fact]
		public void CollectionRoundOpensItsBoxesThenTheCollectionThenTheCompletion()
		{
			var home = EventHome(HomeUi.CollectionEventBase(1));
			var status = "{\"now_round\":1,\"round_max\":3,\"round_clear\":1,\"all_complete\":0,\"text_reword\":\"Gift\",\"collection_max\":3,\"have_collection_list\":[2],"
				+ "\"prize_list\":[{\"prize_type\":600,\"prize_id\":0,\"prize_num\":300},{\"prize_type\":700,\"prize_id\":0,\"prize_num\":5}],\"ranking_enable\":1,"
				+ "\"my_ranking\":{\"rank\":3,\"user_id\":1,\"chara\":1,\"name\":\"Me\",\"point\":40}}";
			var drop = "{\"text_drop\":\"Found!\",\"drop_list\":[1,3],\"bonus_list\":[2]}";
			Play(Cleared(("collection_event_drop", "{\"is_enable\":1,\"drop_data\":" + drop + ",\"status\":" + status + ",\"event_base\":" + home["event_base"].ToJsonString()
				+ ",\"drop_data_list\":[" + drop + "],\"status_list\":[" + status + "]}")).ToJsonString(), 1);
			var result = Shown("HomeResult");
			var get = Shown("HomeEventCollectionGet");
			Assert.Equal("Found!", HomeUi.Text(get.transform, "talk"));
			Assert.Equal(new[] { "Obj01(Clone)", "Obj03(Clone)", "Obj02(Clone)" }, get.GetComponentsInChildren<HomeEventCollectionGet_Item>().Select(i => i.m_attachNode.GetChild(0).name));
			Assert.True(Game.RunUntil(() => get.transform.Find("return_btn").GetComponent<UIButton>().isEnabled, 1800), "the boxes did not open");
			Assert.All(get.GetComponentsInChildren<HomeEventCollectionGet_Item>(), i => Assert.False(i.m_animator.GetCurrentAnimatorStateInfo(0).IsName("Hidden") || i.m_animator.GetCurrentAnimatorStateInfo(0).IsName("Appear")));
			Close(get);
			var list = Shown("HomeEventCollectionList");
			Assert.Equal("Box01(Clone)", list.GetComponentInChildren<HomeEventCollectionBox>().name);
			Close(list);
			var complete = Shown("HomeEventCollectionComplete");
			Assert.NotNull(complete.transform.Find("root/banner/CompleteBanner(Clone)"));
			Assert.Equal(new[] { "300", "5" }, new[] { "left", "right" }.Select(p => HomeUi.Text(complete.transform, "root/" + p + "/HomeEventCollectionCompleteReward(Clone)/number")));
			Close(complete);
			BackHome(result, home);
		}

		// A travel event's round, from the stage select, that clears its stage, its area and the last area and wins medal boxes:
		// the travel result fills the missions' gauges, then the area clear, the all clear and the medal boxes, and the result
		// can be left once they are closed.
		[Fact]
		public void TravelRoundShowsItsResultThenTheClearsAndTheMedalBoxes()
		{
			var home = EventHome(HomeUi.TravelEventBase());
			Game.Answer("game/PreEventStart", "{\"res_code\":0,\"travel_area_list\":[" + TravelEventTests.Area(1, 1) + "],\"travel_stage_list\":[" + TravelEventTests.Stage(1, 1, 1)
				+ "],\"ranking_enable\":0}");
			Game.Answer("game/PreGameStart", "{\"res_code\":0,\"puzzle_item_list\":[],\"daily_mission_list\":[],\"limited_mission_list\":[],\"boost_data\":{\"enable\":0,\"remain_time\":0}}");
			Game.Answer("game/GameStart", Round.GameStart(3).ToJsonString());
			Game.Answer("game/ExitMedalBox", "{\"res_code\":0}");
			var stage = JsonNode.Parse(TravelEventTests.Stage(1, 1, 1)).AsObject();
			stage["old_value"] = 40; stage["value"] = 100; stage["is_clear"] = 1; stage["is_clear_now"] = 1;
			stage["sub_mission_list"][1]["value"] = 10; stage["sub_mission_list"][1]["is_clear"] = 1; stage["sub_mission_list"][1]["is_clear_now"] = 1;
			var area = JsonNode.Parse(TravelEventTests.Area(1, 1)).AsObject();
			area["is_clear_now"] = 1; area["area_clear_message"] = "Area 1 done"; area["prize_data_list"] = JsonNode.Parse("[{\"prize_type\":600,\"prize_id\":0,\"prize_num\":1000}]");
			Game.Answer("game/GameClear", Cleared(("travel_event_base", home["event_base"].ToJsonString()), ("travel_stage_data", stage.ToJsonString()), ("travel_area_data", area.ToJsonString()),
				("is_all_area_clear_now", "1"), ("travel_medal_box_list", "[" + string.Join(",", new[] { 1, 2, 3 }.Select(b => "{\"play_id\":5,\"box_id\":" + b + ",\"base_medal_num\":5,"
				+ "\"medal_num\":5,\"open_flg\":0,\"open_now_flg\":0}")) + "]")).ToJsonString());
			HomeUi.Tap(PorthosHome.Instance, "play/event");
			var select = HomeUi.Window<HomeTravelEventStageSelect>();
			HomeUi.Tap(select.GetComponentInChildren<UiTravelEventStageCell>().gameObject);
			HomeUi.Tap(HomeUi.Window<HomeTravelEventSelectItem>(), "start", 1);
			Assert.True(Game.RunUntil(() => SceneManager.IsCurrentScene("puzzle") && SingletonBase<PuzzleSequence>.Instance != null && PuzzleCursor.isControllable, 2400), "the event's round did not start");
			Assert.Equal(HomeUi.TravelEventId.ToString(), Game.Server.Requests.Last(c => c.Path.EndsWith("game/GameStart.do")).Params["event_id"]);
			UiGameTimer.Timer = 0.5f;
			Close(Shown("HomeExpGet"));
			var result = Shown("HomeResult");
			var travel = Shown("HomeTravelEventResult");
			Assert.False(travel.GetComponent<HomeTravelEventResult>().isReturnButtonEnabled);
			var area_clear = Shown("HomeTravelEventAreaClear");		// once the gauges are full
			Assert.Equal(new[] { 1f, 1f }, new[] { "main", "sub/2" }.Select(p => travel.transform.Find(p + "/front").GetComponent<UIProgressBar>().value));
			Assert.True(travel.transform.Find("cell/TravelEventStageCell(Clone)/stars/2").gameObject.activeSelf);		// the sub mission cleared now
			Assert.Equal(LocalizationManager.Get("EVENT_TRAVEL_RESULT_HOO_STAGE_CLEAR"), HomeUi.Text(travel.transform, "hoo/message"));
			Assert.Equal(new[] { "Area 1 done", "1,000" }, new[] { "root/message", "root/prizes/1/num" }.Select(p => HomeUi.Text(area_clear.transform, p)));
			Assert.NotNull(area_clear.transform.Find("root/cell/AreaClearCell(Clone)"));
			Assert.False(area_clear.transform.Find("root/prizes/2").gameObject.activeSelf);
			Close(area_clear);
			var all_clear = Shown("HomeTravelEventAllClear");
			Assert.NotNull(all_clear.transform.Find("root/cell/AllClearCell(Clone)"));
			Close(all_clear);
			var medals = Shown("HomeTravelEventMedalGet");		// left once a box is opened
			Game.Answer("game/OpenMedalBox", "{\"res_code\":0,\"user_data\":" + home["user_data"].ToJsonString() + ",\"need_cp_open_box\":0,\"get_medal_num\":5,\"travel_medal_box_list\":["
				+ string.Join(",", new[] { 1, 2, 3 }.Select(b => "{\"play_id\":5,\"box_id\":" + b + ",\"base_medal_num\":5,\"medal_num\":5,\"open_flg\":" + (b == 1 ? 1 : 0) + ",\"open_now_flg\":" + (b == 1 ? 1 : 0) + "}")) + "]}");
			var box = medals.GetComponentsInChildren<HomeTravelEventMedalGet_Item>().First(i => i.boxId == 1);
			Assert.True(Game.RunUntil(() => box.m_button.isEnabled, 1800), "the boxes were not offered");
			HomeUi.Tap(box.gameObject, 120);
			Close(medals);
			Assert.Equal("5", Game.Server.Requests.Last(c => c.Path.EndsWith("game/ExitMedalBox.do")).Params["play_id"]);
			Close(travel);
			BackHome(result, home);
		}

		// A travel stage with fewer sub missions than the travel result has rows: the result still opens and closes.
		[Fact]
		public void TravelResultOpensForAStageWithTwoSubMissions()
		{
			var home = EventHome(HomeUi.TravelEventBase());
			var stage = JsonNode.Parse(TravelEventTests.Stage(1, 1, 1)).AsObject();
			stage["sub_mission_list"].AsArray().RemoveAt(2);
			Play(Cleared(("travel_event_base", home["event_base"].ToJsonString()), ("travel_stage_data", stage.ToJsonString()), ("travel_area_data", TravelEventTests.Area(1, 1))).ToJsonString(), 3);
			var result = Shown("HomeResult");
			Close(Shown("HomeTravelEventResult"));
			BackHome(result, home);
		}

		// A pre-release event's round that clears its round: the completion, then, with the event complete, the new cast's scout.
		[Fact]
		public void PrereleaseRoundShowsTheCompletionThenTheScout()
		{
			var ev = HomeUi.ShippedHome()["event_base"].AsObject();
			ev["event_type"] = 2; ev["event_id"] = 21; ev["is_enable"] = 1; ev["new_character_id"] = 1; ev["is_complete"] = 1;
			var home = EventHome(ev.DeepClone());
			Play(Cleared(("pre_release_event_result", "{\"event_base\":" + ev.ToJsonString() + ",\"round\":4,\"is_clear\":1}")).ToJsonString(), 2);
			var result = Shown("HomeResult");
			var completion = Shown("HomeEventPrereleaseCompletion");
			Assert.Equal(string.Format(LocalizationManager.Get("EVENT_PRERELEASE_COMPLETION_MSG_CLEAR"), LocalizationManager.Get("EVENT_PRERELEASE_COMPLETION_PROGRESS_COSTUME")),
				HomeUi.Text(completion.transform, "root/clear"));
			Assert.False(completion.transform.Find("root/next").gameObject.activeSelf);		// nothing left after the last round
			Close(completion);
			var scout = Shown("HomeEventPrereleaseScout");
			Assert.Equal(new[] { "Cast1", "Tale1" }, new[] { "name", "story" }.Select(p => HomeUi.Text(scout.transform, p)));
			Assert.Equal(1, scout.transform.Find("cast").childCount);		// the new cast's model
			Close(scout);
			BackHome(result, home);
		}

		// The result's retry: the item selection again when the hearts the home data has after the round allow one, no-life otherwise;
		// either opens once, not opened, closed and opened again.
		[Theory]
		[InlineData(3, typeof(HomeSelectItem))]
		[InlineData(0, typeof(HomeNoLife))]
		public void RetryOffersTheItemsOrNoLife(int hearts, System.Type window)
		{
			var home = HomeUi.Home(1, 0, HomeUi.Chara(1, 1, 20, 0));
			home["stamina"]["stamina"] = hearts;
			home["stamina"]["recovery_rest_time"] = 300000;
			Game.Answer("game/Home", home.ToJsonString());
			Play(GameClear(false, false, false));
			var result = Shown("HomeResult");
			Assert.True(Game.RunUntil(() => result.transform.Find("retry").GetComponent<UIButton>().isEnabled, 1800));
			HomeUi.Tap(result.transform, "retry", 1);
			var opened = new System.Collections.Generic.HashSet<Object>();
			Game.RunUntil(() => { opened.UnionWith(Object.FindObjectsOfType(window)); return false; }, 400);
			var next = (UiWindow)Assert.Single(opened);
			Assert.True(next.Opened, window.Name + " did not open");
			Assert.True(Game.RunUntil(() => result == null && !HomeResultManager.Exists));
			HomeUi.Close(next);
			Assert.True(Game.RunUntil(Game.AtHome, 3000), "the home did not come back");
			HomeUi.Restart(HomeUi.ShippedHome());
		}

		// A round that clears a limited mission and brings a new cast, completes the critic's missions, clears a beginner
		// mission, first reaches a story's review stage and clears a first mission: a window each, in the chain's order.
		[Fact]
		public void MissionsNewCastReviewStageAndFirstMissionGetTheirWindowsInOrder()
		{
			var clear = Cleared(("clear_limited_mission_list", "[" + Mission(2, "Erase 100") + "]"), ("new_character_id_list", "[1]"),
				("critic_event_complete", "{\"is_complete\":1,\"award_id\":0,\"text_award\":\"\",\"text_mission\":\"\",\"prize_list\":[]}"),
				("clear_beginner_mission_list", "[" + Mission(4, "Play once") + "]"), ("is_first_start_review_stage", "1"),
				("review_stage_info", "{\"character_id\":1,\"character_name\":\"Cast1\",\"fairytale_name\":\"Tale1\"}"), ("first_mission_clear_now_flg_list", "[0,1,0]"));
			Play(clear.ToJsonString());
			var result = Shown("HomeResult");
			Close(Shown("HomeOrdersResult"));
			var cast = Shown("HomeNewCastGet");
			Assert.Equal(new[] { "Cast1", "Tale1" }, new[] { "name", "story" }.Select(p => HomeUi.Text(cast.transform, p)));
			Assert.Equal(1, cast.transform.Find("cast").childCount);		// the new cast's model
			Close(cast);
			Close(Shown("HomeAllCriticMissionClear"));
			Close(Shown("HomeBeginnerMissionClear"));
			var story = Shown("HomeStoryClear");
			Assert.Equal(new[] { "Tale1", "Cast1" }, new[] { "fairytale", "character" }.Select(p => HomeUi.Text(story.transform, p)));
			Close(story);
			Close(Shown("HomeFirstInformation"));
			BackHome(result);
		}

		// A round from the party's square (its play callback after the invitation button): an invitation round ends the result
		// with the found gift, or its miss; another square round's result is followed by the message of what was sent.
		[Theory]
		[InlineData(1, 1, "HomeResultInvitationSuccess")]
		[InlineData(1, 0, "HomeResultInvitationFailure")]
		[InlineData(2, 0, "HomeHirobaResult")]
		public void SquareRoundEndsWithTheInvitationsGiftOrTheSentMessage(int rule, int success, string window)
		{
			Game.Start();
			bool agreed = NoahPartyManager.Instance.HasAgreedAgreement();
			HomeUi.Tap(PorthosHome.Instance, "play/invitation");
			if (!agreed) HomeUi.Answer("DialogPartyIntroduction", "right_btn");		// the party's introduction, the first time
			NoahUnity.NoahParty.Instance.playCallback(new System.Collections.Hashtable { ["hiroba_id"] = "5", ["rule_id"] = "3" });
			Game.Answer("game/GameStart", Round.GameStart().ToJsonString());
			HomeUi.Tap(HomeUi.Window<HomeSelectItem>(), "start", 1);
			Assert.True(Game.RunUntil(() => SceneManager.IsCurrentScene("puzzle") && SingletonBase<PuzzleSequence>.Instance != null && PuzzleCursor.isControllable, 2400), "the round did not start");
			Assert.Equal("5", Game.Server.Requests.Last(c => c.Path.EndsWith("game/GameStart.do")).Params["hiroba_id"]);
			Game.Answer("game/GameClear", Cleared(("hiroba_play_result", "{\"rule_category\":" + rule + ",\"text\":\"Sent to Ann\",\"target_score\":9000,\"target_user_name\":\"Ann\","
				+ "\"is_success\":" + success + ",\"prize_data\":{\"prize_type\":600,\"prize_id\":0,\"prize_num\":1500}}")).ToJsonString());
			UiGameTimer.Timer = 0.5f;
			var result = Shown("HomeResult");
			Assert.False(result.transform.Find("retry").gameObject.activeSelf);
			if (rule == 2) Close(result);
			var w = Shown(window);
			if (rule == 2) Assert.Equal("Sent to Ann", HomeUi.Text(w.transform, "message"));
			else Assert.Equal(new[] { "Ann", "9,000", "12,345" }, new[] { "friend/name", "friend/score", "me/score" }.Select(p => HomeUi.Text(w.transform, p)));
			if (success == 1) Assert.Equal("1,500", HomeUi.Text(w.transform, "prize/num"));
			Close(w);
			if (rule == 1) Close(result);
			Assert.True(Game.RunUntil(() => !HomeResultManager.Exists && Game.AtHome(), 1800), "the home did not come back");
		}

		// A round that clears a poster's mission: the poster select (no way out yet) takes its panel off the cover, at once
		// on a tap or when its fade ends, shows the mission cleared, then lets the player leave.
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void PosterMissionClearedTakesItsPanelOffThePoster(bool tap)
		{
			Game.Start();
			var poster = JsonNode.Parse(PosterTests.Poster(1, 1, 1)).AsObject();
			poster["clear_mission_id_list"] = new JsonArray(2);
			Play(Cleared(("active_poster_list", "[" + poster.ToJsonString() + "]")).ToJsonString());
			var result = Shown("HomeResult");
			var select = Shown("HomeMakePosterSelect");
			var piece = select.transform.Find("poster/Cover01(Clone)/piece2").gameObject;
			Assert.True(Game.RunUntil(() => select.transform.Find("mission").gameObject.activeSelf, 600), "the cleared mission was not shown");
			Assert.Equal("（2）Score", HomeUi.Text(select.transform, "mission/message"));
			Assert.True(piece.activeSelf);
			Assert.False(select.GetComponent<HomeMakePosterSelect>().isReturnButtonEnabled);
			Assert.False(select.transform.Find("howto").gameObject.activeSelf);
			if (tap)
			{
				Input.SetMouse(Vector3.zero, true);
				Engine.Step();
				Input.SetMouse(Vector3.zero, false);
			}
			Assert.True(Game.RunUntil(() => !piece.activeSelf, tap ? 0 : 600), "the panel stayed");
			Assert.True(Game.RunUntil(() => select.transform.Find("mission/clear").gameObject.activeSelf, tap ? 0 : 2), "no clear mark");
			Close(select);
			BackHome(result);
		}

		// The level-up's notify button (shown without a new high score) invites a friend: the friends by score, one chosen,
		// sent, and the button goes once the invitation is sent.
		[Fact]
		public void HighScoreNotifyInvitesAFriend()
		{
			Play(false, true, false);
			var result = Shown("HomeResult");
			var high = Shown("HomeHighScoreLevelUp");
			Assert.True(high.transform.Find("root/notify").gameObject.activeInHierarchy);
			string friend(int id, string name) => "{\"user_id\":" + id + ",\"name\":\"" + name + "\",\"use_character_id\":1,\"last_access\":" + (id * 3600000)
				+ ",\"time_till_present\":0,\"time_till_onedari\":0,\"new_flg\":0,\"invite_id\":\"\",\"score\":" + (id * 1000) + "}";
			Game.Answer("game/FriendList", "{\"res_code\":0,\"friend_list\":[" + friend(7, "Ann") + "," + friend(8, "Bob") + "]}");
			Game.Answer("game/SendInvitation", "{\"res_code\":0}");
			HomeUi.Tap(high.transform, "root/notify");
			var invitation = Shown("HomeInvitation");
			Assert.Equal("1", Game.Server.Requests.Last(c => c.Path.EndsWith("game/FriendList.do")).Params["need_score"]);
			var cells = invitation.GetComponentsInChildren<HomeInvitationCell>();
			Assert.Equal(new[] { "Ann 7,000", "Bob 8,000" }, cells.Select(c => HomeUi.Text(c, "name") + " " + HomeUi.Text(c, "score")));
			Assert.False(invitation.transform.Find("send_btn").GetComponent<UIButton>().isEnabled);
			HomeUi.Tap(cells[1], "check");
			Assert.False(cells[0].transform.Find("check").GetComponent<Collider>().enabled);		// one friend at a time
			HomeUi.Tap(invitation.transform, "send_btn");
			HomeUi.Answer("DialogConfirmation", "Ok");
			Assert.Equal("8", Game.Server.Requests.Last(c => c.Path.EndsWith("game/SendInvitation.do")).Params["target_user_id"]);
			Assert.True(Game.RunUntil(() => invitation == null, 600), "the invitation did not close");
			Assert.False(high.transform.Find("root/notify").gameObject.activeSelf);
			Close(high);
			BackHome(result);
		}

		// A refused friend list still opens the invitation, with no friend to pick, and it closes back to the level-up.
		[Fact]
		public void RefusedFriendListStillOpensAnEmptyInvitation()
		{
			Play(false, true, false);
			var result = Shown("HomeResult");
			var high = Shown("HomeHighScoreLevelUp");
			Game.Answer("game/FriendList", "{\"res_code\":10,\"client_wait\":0}");
			HomeUi.Tap(high.transform, "root/notify");
			HomeUi.Answer("DialogError", "center_btn");
			var invitation = Shown("HomeInvitation");
			Assert.True(invitation.transform.Find("no_friend").gameObject.activeSelf);
			Assert.False(invitation.transform.Find("send_btn").GetComponent<UIButton>().isEnabled);
			Close(invitation);
			Close(high);
			BackHome(result);
		}

		// A rise of ten places or more: the rank-up lists the top, dots, then the player's old place, which rises to the top.
		[Fact]
		public void BigRankUpSkipsTheMiddleWithDots()
		{
			var clear = Cleared(("weekly_ranking", "{\"high_score\":12345,\"before_score\":100,\"before_ranking\":12,\"now_ranking\":1,\"user_index\":0,\"before_index\":11,"
				+ "\"ranking_tbl_user_id\":[" + string.Join(",", Enumerable.Range(1, 12)) + "],\"ranking_tbl_score\":[" + string.Join(",", Enumerable.Range(0, 12).Select(i => 12345 - i * 100)) + "],"
				+ "\"ranking_tbl_ranking\":[" + string.Join(",", Enumerable.Range(1, 12)) + "],\"ranking_tbl_name\":[" + string.Join(",", Enumerable.Range(1, 12).Select(i => "\"" + (i == 1 ? "Player" : "U" + i) + "\"")) + "],"
				+ "\"ranking_tbl_use_character_id\":[" + string.Join(",", Enumerable.Repeat(1, 12)) + "],\"ranking_tbl_set_award_id\":[" + string.Join(",", Enumerable.Repeat(0, 12)) + "],"
				+ "\"ranking_tbl_time_till_present\":[" + string.Join(",", Enumerable.Repeat(0, 12)) + "]}"));
			Play(clear.ToJsonString());
			var result = Shown("HomeResult");
			var rank = Shown("WindowRankingUp");
			var grid = rank.transform.Find("root/grid");
			Assert.Equal("HomeRankingUpDots(Clone)", grid.GetChild(7).name);
			Assert.True(Game.RunUntil(() => rank.GetComponentsInChildren<HomeRankingUpCell>().Any(c => HomeUi.Text(c, "name") == "Player" && HomeUi.Text(c, "rank") == "1"), 600));
			Close(rank);
			BackHome(result);
		}
	}
}
