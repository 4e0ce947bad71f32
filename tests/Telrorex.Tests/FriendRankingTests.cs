using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// The home's weekly friend ranking: before the party's terms are agreed, its call to join (the friend invitation);
	// after, the friends' cells with the player's own rank and the invitation's cell, and a heart sent from a friend's cell.
	public class FriendRankingTests
	{
		[Fact]
		public void WeeklyRankingListsTheFriendsOnceThePartyIsJoined()
		{
			var home = HomeUi.Home(1, 0, HomeUi.Chara(1, 1, 20, 0));
			var md = JsonNode.Parse(File.ReadAllText(Path.Combine(Engine.ProjectRoot, "stubs/GameServer/data/game/GetMasterData.json"))).AsObject();
			var award = md["md_base"].AsArray().First(t => (string)t["name"] == "award")["data"].AsObject();
			// The two awards the ranking refers to: Ann's set award 3, and the two awards friend 7
			// is answered with below.
			award["award_base_list"] = JsonNode.Parse("[{\"id\":3,\"name\":\"Star\",\"file_name\":\"award003\"},{\"id\":4,\"name\":\"Moon\",\"file_name\":\"award004\"}]");
			award["mVerSV"] = "award";
			Game.Answer("game/GetMasterData", md.ToJsonString());
			HomeUi.Reload(home);
			PorthosComm.networkData.InitializeAwardBaseList();		// as the game's master data load ends
			// Row 1 (user_index) is the player. Only Ann (user 7) has an award set, and only Bob
			// has a nonzero time_till_present (3,600,000, an hour). The heart and award checks
			// below rest on these rows.
			home["weekly_ranking"] = JsonNode.Parse("{\"high_score\":900,\"before_score\":900,\"before_ranking\":2,\"now_ranking\":2,\"user_index\":1,\"before_index\":1,"
				+ "\"ranking_tbl_user_id\":[7,1,8],\"ranking_tbl_score\":[5000,900,300],\"ranking_tbl_ranking\":[1,2,3],\"ranking_tbl_name\":[\"Ann\",\"Me\",\"Bob\"],"
				+ "\"ranking_tbl_use_character_id\":[1,1,1],\"ranking_tbl_set_award_id\":[3,0,0],\"ranking_tbl_time_till_present\":[0,0,3600000]}");
			HomeUi.Restart(home);
			var ranking = PorthosHome.Instance.transform.Find("ranking");
			// Not joined yet: the party's call to join shows, with no friend cells.
			Assert.NotNull(ranking.Find("friend/HomeRankingParty(Clone)"));
			Assert.True(ranking.Find("friend_btn/no_friend").gameObject.activeSelf);
			Assert.Empty(ranking.GetComponentsInChildren<HomeFriendCell>(true));

			// Its call to join logs in to the party (agreeing to the terms) and opens the friend invitation, with the QR code's page.
			Game.Answer("game/SetPartyID", "{\"res_code\":0,\"is_account_transfer\":0}");
			// campaign_flg 0 keeps the campaign balloon hidden. The two strings are the labels
			// checked below.
			Game.Answer("game/InviteStatus", "{\"res_code\":0,\"campaign_flg\":0,\"invite_num\":2,\"invite_num_str\":\"2 invited\",\"disp_message\":\"Invite!\"}");
			HomeUi.Tap(ranking, "friend_btn");		// the ranking opens
			HomeUi.Tap(ranking.Find("friend/HomeRankingParty(Clone)").gameObject);
			var invitation = HomeUi.Window<PartyFriendInvitation>();
			Assert.True(NoahPartyManager.Instance.HasAgreedAgreement());
			var channels = invitation.GetComponentsInChildren<PartyInvitationCell>();
			// One channel cell for each ePartyIcon value, in the enum's order.
			Assert.Equal(System.Enum.GetValues(typeof(PartyDef.ePartyIcon)).Cast<PartyDef.ePartyIcon>(), channels.Select(c => c.InvitationButtonType));
			Assert.Equal(new[] { "2 invited", "Invite!" }, new[] { "baloon/label", "description/label" }.Select(p => HomeUi.Text(invitation, p)));
			Assert.False(invitation.transform.Find("baloon_campaign").gameObject.activeSelf);
			HomeUi.Tap(channels[0].gameObject);
			HomeUi.Close(HomeUi.Window<PartyFriendQRCode>(), invitation);
			// The home is rebuilt so the ranking reflects the agreed terms, and the ranking object
			// is looked up again.
			HomeUi.Restart(home);
			ranking = PorthosHome.Instance.transform.Find("ranking");
			Assert.Null(ranking.Find("friend/HomeRankingParty(Clone)"));
			// now_ranking 2.
			Assert.Equal("2", HomeUi.Text(ranking, "friend_btn/rank"));
			HomeUi.Tap(ranking, "friend_btn");		// the ranking opens
			var grid = ranking.Find("friend/scroll/grid");
			var cells = grid.GetComponentsInChildren<HomeFriendCell>();
			// Scores take a thousands separator. The player's own row shows "Player", not the
			// table's "Me".
			Assert.Equal(new[] { "1 Ann 5,000", "2 Player 900", "3 Bob 300" }, cells.Select(c => HomeUi.Text(c, "rank_base/rank") + " " + HomeUi.Text(c, "name") + " " + HomeUi.Text(c, "score")));
			Assert.Equal(new[] { true, false, true }, cells.Select(c => c.m_buttonLife.gameObject.activeSelf));	// no heart for oneself
			Assert.Equal(new[] { true, false }, new[] { cells[0], cells[2] }.Select(c => c.m_buttonLife.isEnabled));	// Bob had one within the hour
			Assert.True(cells[1].m_buttonProfile.gameObject.activeSelf);
			// The invitation's cell always comes after the friends.
			Assert.Equal("HomeRankingFriendInv(Clone)", grid.GetChild(grid.childCount - 1).name);

			Game.Answer("game/FriendPresents", "{\"res_code\":0}");
			HomeUi.Tap(cells[0].m_buttonLife.gameObject);
			HomeUi.Answer("DialogYesNo", "right_btn");
			HomeUi.Answer("Dialog_1button", "Button");
			// Ann's user ID.
			Assert.Equal("7", Game.Server.Requests.Last(c => c.Path.EndsWith("game/FriendPresents.do")).Params["friend_user_id_list"]);
			// After it is sent, the heart can't be sent again.
			Assert.False(cells[0].m_buttonLife.isEnabled);

			// A friend's award button shows the awards the friend holds.
			Assert.Equal(new[] { true, false, false }, cells.Select(c => c.m_buttonAward.gameObject.activeSelf));
			Game.Answer("game/UserAwardData", "{\"res_code\":0,\"award_list\":[{\"id\":3,\"tap_effect\":0,\"tap_param\":\"\"},{\"id\":4,\"tap_effect\":1,\"tap_param\":\"bgm_main\"}]}");
			HomeUi.Tap(cells[0].m_buttonAward.gameObject);
			var awards = HomeUi.Window<HomeAwards>();
			Assert.Equal("7", Game.Server.Requests.Last(c => c.Path.EndsWith("game/UserAwardData.do")).Params["user_id"]);
			Assert.Equal(2, awards.GetComponentsInChildren<UiAwardIcon>().Length);
			HomeUi.Close(awards);

			// The player's own cell opens the player's data.
			Game.Answer("game/UserPersonalData", "{\"res_code\":0,\"personal_data\":{\"play_count\":40,\"max_combo\":25,\"clear_mission_num\":9,\"weekly_ranking_history\":[]}}");
			HomeUi.Tap(cells[1].m_buttonProfile.gameObject);
			HomeUi.Close(HomeUi.Window<HomePersonalData>());
			// The shipped ranking is put back so the home is as shipped for the tests after this
			// one.
			home["weekly_ranking"] = HomeUi.ShippedHome()["weekly_ranking"].DeepClone();
			HomeUi.Restart(home);
		}
	}
}
