// Job 19: after a round the home comes back with the result chain (HomeResultManager): its windows, then the result's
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

		// A round ended by its timer with this GameClear answer; the chain's first window (the exp) closed.
		static void Play(bool highScore, bool levelUp, bool rankUp)
		{
			Round.Start();
			Game.Answer("game/GameClear", GameClear(highScore, levelUp, rankUp));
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
	}
}
