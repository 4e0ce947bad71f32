/*
 * Drives the home's ranking screens through the UI helpers and checks what they show and send.
 * Each test queues canned server answers with Game.Answer before the tap that makes the request,
 * then reads the window's labels and the last matching request's parameters from
 * Game.Server.Requests. Home and Restart rebuild the home with a fixed cast ranking, and the
 * reset-reward test restarts the home so its start-up pop-ups run. The event tests leave the home
 * with the shipped event again.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// The cast ranking from the home's ranking button; the ranking-reset rewards at the home's start; the event ranking
	// from the collection event's window.
	public class RankingTests
	{
		/// <summary>
		/// A JSON object left open on purpose: Home appends an optional fix_ranking_list and the
		/// closing brace. The first icon's cast is character 3, and the two entries with rank -1
		/// show as "--位".
		/// </summary>
		const string CastRanking = "{\"term_str\":\"4/1-4/7\",\"ranking_character_id_list\":[3,1,2,1,1],\"status\":1,\"banner_data\":{\"path\":\"\",\"type\":0,\"action\":0,\"param\":\"\"}," +
			"\"now_ranking_list\":[{\"character_id\":3,\"rank\":1},{\"character_id\":1,\"rank\":2},{\"character_id\":2,\"rank\":3},{\"character_id\":1,\"rank\":-1},{\"character_id\":1,\"rank\":-1}]";

		/// <summary>
		/// Builds home data with this cast ranking and reloads the home with it without restarting.
		/// A non-null fix becomes fix_ranking_list, the per-cast reset rewards read by the reset
		/// test.
		/// </summary>
		static JsonObject Home(string fix = null)
		{
			var home = HomeUi.Home(3, 0, HomeUi.Chara(1, 1, 20, 0));
			home["cast_ranking"] = JsonNode.Parse(CastRanking + (fix == null ? "" : ",\"fix_ranking_list\":" + fix) + "}");
			HomeUi.Reload(home);
			return home;
		}

		// The home started again (as after a round) with this home data.
		static void Restart(JsonObject home)
		{
			Game.Answer("game/Home", home.ToJsonString());
			// Captured before ChangeHome so the wait below can tell the destroyed old home, which
			// Unity compares equal to null, from the new one.
			var old = PorthosHome.Instance;
			HomeManager.ChangeHome(Telrorex.Home.eStartup.Home);
			Assert.True(Game.RunUntil(() => old == null && PorthosHome.Instance != null, 3000), "the home did not restart");
		}

		/// <summary>
		/// One ranking row as JSON; name goes in unescaped, so it must not contain quotes.
		/// </summary>
		static string User(int rank, int id, string name, long point) { return "{\"rank\":" + rank + ",\"user_id\":" + id + ",\"chara\":1,\"name\":\"" + name + "\",\"point\":" + point + "}"; }

		/// <summary>
		/// Each cell of a tab's grid read as "rank name score", e.g. "1 Ann 123,456", with the
		/// score grouped by thousands.
		/// </summary>
		static string[] Cells(Component list, string tab) { return list.transform.Find(tab + "/scroll/grid").GetComponentsInChildren<HomeCastRankingCell>().Select(c => HomeUi.Text(c, "rank") + " " + HomeUi.Text(c, "name") + " " + HomeUi.Text(c, "score")).ToArray(); }

		/// <summary>
		/// The named parameter of the most recent CastRankingInfo request, read while holding the
		/// request list's lock.
		/// </summary>
		static string Sent(string param) { lock (Game.Server.Requests) return Game.Server.Requests.Last(c => c.Path.EndsWith("game/CastRankingInfo.do")).Params[param]; }

		[Fact]
		public void CastRankingOpensFromTheHomeWithTopAndOwnTabs()
		{
			Restart(Home());
			Assert.True(Game.RunUntil(Game.AtHome, 3000));
			var home = PorthosHome.Instance;
			HomeUi.Tap(home, "ranking/cast_btn");
			Assert.True(home.transform.Find("ranking/cast/normal").gameObject.activeInHierarchy);
			// Slot 4 holds an entry with rank -1, which the home shows as "--位" instead of a
			// number.
			Assert.Equal(new[] { "1位", "--位" }, new[] { HomeUi.Text(home, "ranking/cast/1/rank"), HomeUi.Text(home, "ranking/cast/4/rank") });

			int me = PorthosComm.userData.user_id;
			// Queued before the tap so the request the tap sends gets this answer.
			Game.Answer("game/CastRankingInfo", "{\"res_code\":0,\"event_ranking_list\":[" + User(1, 901, "Ann", 123456) + "," + User(2, 902, "Bob", 99000) + "],\"my_ranking\":" + User(57, me, "Me", 1200) + "}");
			HomeUi.Tap(home, "ranking/cast/1");		// the first icon's cast (character 3)
			var list = HomeUi.Window<HomeCastRankingList>();
			// Opening from an icon asks for the top list (my_ranking 0); the "my" tab later asks
			// with my_ranking 1.
			Assert.Equal(new[] { "3", "0" }, new[] { Sent("character_id"), Sent("my_ranking") });
			Assert.Equal(new[] { "1 Ann 123,456", "2 Bob 99,000" }, Cells(list, "top100"));
			Assert.Equal("57位", HomeUi.Text(list, "my_rank"));

			Game.Answer("game/CastRankingInfo", "{\"res_code\":0,\"event_ranking_list\":[" + User(56, 903, "Cy", 1300) + "," + User(57, me, "Me", 1200) + "],\"my_ranking\":" + User(57, me, "Me", 1200) + "}");
			HomeUi.Tap(list, "my_btn");
			Assert.Equal("1", Sent("my_ranking"));
			Assert.False(list.transform.Find("top100").gameObject.activeSelf);
			Assert.Equal(new[] { "56 Cy 1,300", "57 Me 1,200" }, Cells(list, "my"));
			// Only the tab that is not shown can be tapped, so after switching my_btn is off and
			// top100_btn is on.
			Assert.False(list.transform.Find("my_btn").GetComponent<UIButton>().isEnabled);
			Assert.True(list.transform.Find("top100_btn").GetComponent<UIButton>().isEnabled);
			HomeUi.Close(list);

			HomeUi.Tap(home, "ranking/cast_btn");	// the same button folds the ranking away
			// _num marks that no ranking kind is open.
			Assert.Equal(PorthosHome.eRankingKind._num, home.rankingKind);
		}

		// A refused ranking still opens the window (empty), its tabs tappable.
		[Fact]
		public void RefusedCastRankingStillOpensWithItsTabs()
		{
			Restart(Home());
			Assert.True(Game.RunUntil(Game.AtHome, 3000));
			var home = PorthosHome.Instance;
			HomeUi.Tap(home, "ranking/cast_btn");
			// res_code 10 is refused, which brings up an error dialog that must be answered before
			// the window appears.
			Game.Answer("game/CastRankingInfo", "{\"res_code\":10,\"client_wait\":0}");
			HomeUi.Tap(home, "ranking/cast/1");
			HomeUi.Answer("DialogError", "center_btn");
			var list = HomeUi.Window<HomeCastRankingList>();
			// Even with no data, both tabs can still be tapped.
			Assert.Equal(new[] { true, true }, new[] { "top100_btn", "my_btn" }.Select(b => list.transform.Find(b).GetComponent<UIButton>().isEnabled));
			HomeUi.Close(list);
			HomeUi.Tap(home, "ranking/cast_btn");
		}

		// The reset rewards shown at the home's start: the rank reward (world and/or cast), the high-score reward, then the
		// cast ranking's news; each only when the home data carries it.
		[Theory]
		[InlineData(true, false, false)]
		[InlineData(false, true, false)]
		[InlineData(false, false, true)]
		public void RankingResetShowsOnlyTheRewardsEarned(bool world, bool cast, bool highScore)
		{
			// The two cast rewards fill rows 1 and 2; row 3 has no entry, so it stays hidden.
			var home = Home(cast ? "[{\"character_id\":3,\"rank\":1,\"score\":500,\"prize\":{\"prize_type\":1,\"prize_id\":0,\"prize_num\":300}},{\"character_id\":1,\"rank\":2,\"score\":400,\"prize\":{\"prize_type\":1,\"prize_id\":0,\"prize_num\":200}}]" : null);
			// reset 0 and bonus_high_score 0 turn off the world and high-score rewards, leaving
			// only the pop-ups that the InlineData flag enables.
			home["weekly_ranking_reset"] = JsonNode.Parse("{\"reset\":" + (world ? 1 : 0) + ",\"ranking\":3,\"score\":12345,\"reward_type\":1,\"reward_sub\":0,\"reward_num\":50," +
				"\"bonus_high_score\":" + (highScore ? 20000 : 0) + ",\"bonus_type\":1,\"bonus_sub\":0,\"bonus_num\":70}");
			Restart(home);

			// The rank bonus window covers both world and cast rewards and comes before the
			// high-score window, so it is closed first.
			if (world || cast)
			{
				var rank = HomeUi.Window<HomeRankingResetRankBonus>();
				Assert.Equal(world, rank.transform.Find("world").gameObject.activeSelf);
				Assert.Equal(cast, rank.transform.Find("cast").gameObject.activeSelf);
				if (world) Assert.Equal(new[] { "3", "12,345", "50" }, new[] { "world/rank/num", "world/score", "world/prize/num" }.Select(p => HomeUi.Text(rank, p)));
				if (cast)
				{
					Assert.Equal(new[] { true, true, false }, new[] { "1", "2", "3" }.Select(i => rank.transform.Find("cast/" + i).gameObject.activeSelf));
					Assert.Equal(new[] { "1", "300", "2", "200" }, new[] { "cast/1/rank/num", "cast/1/prize/num", "cast/2/rank/num", "cast/2/prize/num" }.Select(p => HomeUi.Text(rank, p)));
				}
				HomeUi.Close(rank);
			}
			if (highScore)
			{
				var score = HomeUi.Window<HomeRankingResetScoreBonus>();
				Assert.Equal(new[] { "20,000", "70" }, new[] { HomeUi.Text(score, "score"), HomeUi.Text(score, "prize/num") });
				HomeUi.Close(score);
			}
			// The cast news comes in every case. It names character 3, the first entry of
			// ranking_character_id_list, as Cast3 and Tale3.
			var info = HomeUi.Window<HomeCastRankingCastInfo>();
			Assert.Equal(new[] { "Cast3", "Tale3" }, new[] { HomeUi.Text(info, "cast/1/name"), HomeUi.Text(info, "cast/1/story") });
			// By now the rank bonus window must be gone and not behind the news.
			Assert.Null(Object.FindObjectOfType<HomeRankingResetRankBonus>());
			HomeUi.Close(info);
			Assert.True(Game.RunUntil(() => !HomeRankingResetManager.Exists && Game.AtHome(), 3000));
			// Reloads the home data without weekly_ranking_reset and fix_ranking_list, so the
			// rewards are not carried in the reloaded data.
			Home();		// the home data without rewards again
		}

		/// <summary>
		/// Like Cells, but reads the point label, which has the "個" suffix.
		/// </summary>
		static string[] EventCells(Component list, string tab) { return list.transform.Find(tab + "/scroll/grid").GetComponentsInChildren<HomeEventRankingCell>().Select(c => HomeUi.Text(c, "rank") + " " + HomeUi.Text(c, "name") + " " + HomeUi.Text(c, "point")).ToArray(); }

		/// <summary>
		/// Reads from the EventRankingInfo requests, not the cast ranking's.
		/// </summary>
		static string SentEvent(string param) { lock (Game.Server.Requests) return Game.Server.Requests.Last(c => c.Path.EndsWith("game/EventRankingInfo.do")).Params[param]; }

		[Fact]
		public void EventRankingFromTheCollectionEventSwitchesTabs()
		{
			var home = HomeUi.Home(1, 0, HomeUi.Chara(1, 1, 20, 0));
			home["event_base"] = HomeUi.CollectionEventBase(1);
			HomeUi.Restart(home);
			int me = PorthosComm.userData.user_id;
			// ranking_enable 1 turns on the collection list's ranking button; my_ranking gives the
			// player's place, rank 57.
			Game.Answer("game/CollectionEventInfo", "{\"res_code\":0,\"collection_event_info\":{\"is_enable\":1,\"event_base\":" + home["event_base"].ToJsonString() +
				",\"status\":{\"now_round\":1,\"round_max\":3,\"round_clear\":0,\"all_complete\":0,\"text_reword\":\"Gift\",\"collection_max\":3,\"have_collection_list\":[]," +
				"\"prize_list\":[{\"prize_type\":2,\"prize_id\":0,\"prize_num\":300}],\"ranking_enable\":1,\"my_ranking\":" + User(57, me, "Me", 1200) + "}}}");
			HomeUi.Tap(PorthosHome.Instance, "play/event");
			var coll = HomeUi.Window<HomeEventCollectionList>();

			Game.Answer("game/EventRankingInfo", "{\"res_code\":0,\"event_ranking_list\":[" + User(1, 901, "Ann", 123456) + "," + User(2, 902, "Bob", 99000) + "],\"my_ranking\":" + User(57, me, "Me", 1200) + "}");
			HomeUi.Tap(coll, "ranking_btn");
			var list = HomeUi.Window<HomeEventRanking2Tab>();
			// The request carries the collection event's id and asks for the top list first
			// (my_ranking 0).
			Assert.Equal(new[] { HomeUi.CollectionEventId.ToString(), "0" }, new[] { SentEvent("event_id"), SentEvent("my_ranking") });
			Assert.Equal(new[] { "1 Ann 123,456個", "2 Bob 99,000個" }, EventCells(list, "top100"));
			// The player's own rank appears in the header label as "現在57位".
			Assert.Equal("現在57位", HomeUi.Text(list, "label"));
			Assert.Equal(new[] { false, true }, new[] { "top100_btn", "my_btn" }.Select(b => list.transform.Find(b).GetComponent<UIButton>().isEnabled));

			Game.Answer("game/EventRankingInfo", "{\"res_code\":0,\"event_ranking_list\":[" + User(56, 903, "Cy", 1300) + "," + User(57, me, "Me", 1200) + "],\"my_ranking\":" + User(57, me, "Me", 1200) + "}");
			HomeUi.Tap(list, "my_btn");
			Assert.Equal("1", SentEvent("my_ranking"));
			Assert.Equal(new[] { false, true }, new[] { "top100", "my" }.Select(t => list.transform.Find(t).gameObject.activeSelf));
			Assert.Equal(new[] { "56 Cy 1,300個", "57 Me 1,200個" }, EventCells(list, "my"));
			// The player's own row, here the grid's last cell, gets a different base sprite.
			Assert.Equal("ranking_cell_base_me", list.transform.Find("my/scroll/grid").GetComponentsInChildren<HomeEventRankingCell>().Last().GetComponent<UISprite>().spriteName);
			Assert.Equal(new[] { true, false }, new[] { "top100_btn", "my_btn" }.Select(b => list.transform.Find(b).GetComponent<UIButton>().isEnabled));
			HomeUi.Close(list, coll);
			// Puts the shipped event back and restarts, so the home no longer carries this test's
			// collection event.
			home["event_base"] = HomeUi.ShippedHome()["event_base"].DeepClone();
			HomeUi.Restart(home);
		}

		// A refused event ranking still opens the window, empty.
		[Fact]
		public void RefusedEventRankingStillOpensTheWindow()
		{
			var home = HomeUi.Home(1, 0, HomeUi.Chara(1, 1, 20, 0));
			home["event_base"] = HomeUi.CollectionEventBase(1);
			HomeUi.Restart(home);
			Game.Answer("game/CollectionEventInfo", "{\"res_code\":0,\"collection_event_info\":{\"is_enable\":1,\"event_base\":" + home["event_base"].ToJsonString() +
				",\"status\":{\"now_round\":1,\"round_max\":3,\"round_clear\":0,\"all_complete\":0,\"text_reword\":\"Gift\",\"collection_max\":3,\"have_collection_list\":[]," +
				"\"prize_list\":[{\"prize_type\":2,\"prize_id\":0,\"prize_num\":300}],\"ranking_enable\":1,\"my_ranking\":" + User(57, PorthosComm.userData.user_id, "Me", 1200) + "}}}");
			HomeUi.Tap(PorthosHome.Instance, "play/event");
			var coll = HomeUi.Window<HomeEventCollectionList>();
			// A refused answer, so the window opens with an empty top-100 grid once the error
			// dialog is dismissed.
			Game.Answer("game/EventRankingInfo", "{\"res_code\":10,\"client_wait\":0}");
			HomeUi.Tap(coll, "ranking_btn");
			HomeUi.Answer("DialogError", "center_btn");
			var list = HomeUi.Window<HomeEventRanking2Tab>();
			Assert.Empty(EventCells(list, "top100"));
			HomeUi.Close(list, coll);
			home["event_base"] = HomeUi.ShippedHome()["event_base"].DeepClone();
			HomeUi.Restart(home);
		}
	}
}
