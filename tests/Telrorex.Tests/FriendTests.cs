/*
 * Friend-menu tests that each begin with MenuTop, which starts the game, waits for the home and
 * taps its party button to open the menu top. Each step queues the server's canned answer with
 * Game.Answer before the tap that makes the call. It then checks the sent parameters in
 * Game.Server.Requests and the counts from HomeUi.Calls. User rows come from Friend, so the ids,
 * names and invite IDs in the asserts follow from its format.
 */
using System.Linq;
using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// Friends from the home's friend button (after the Noah party login): the menu top, the friend list, the
	// search and friend request, and the approvals accepted or denied.
	public class FriendTests
	{
		/// <summary>
		/// One user row as the friend calls return it; only id 12 gets new_flg 1, and the invite ID
		/// is INV plus the id, so Friend(12, "Bob", 500) gives invite_id INV12 with the new flag
		/// set.
		/// </summary>
		static string Friend(int id, string name, long score) => "{\"user_id\":" + id + ",\"name\":\"" + name + "\",\"use_character_id\":1,\"last_access\":7200000,"
			+ "\"time_till_present\":0,\"time_till_onedari\":0,\"new_flg\":" + (id == 12 ? 1 : 0) + ",\"invite_id\":\"INV" + id + "\",\"score\":" + score + "}";

		static PartyFriendMenuTop MenuTop()
		{
			Game.Start();
			Assert.True(Game.RunUntil(Game.AtHome, 3600), "the home did not settle");
			// Both answers are queued before the party button is tapped; the menu top's two
			// waiting requests are the count the approval test sees drop to 1.
			Game.Answer("game/SetPartyID", "{\"res_code\":0,\"is_account_transfer\":0}");
			Game.Answer("game/FriendMenuTop", "{\"res_code\":0,\"new_friend_num\":1,\"party_friend_request_num\":2,\"banner_list\":[]}");
			HomeUi.Tap(PorthosHome.Instance, "menu/party");
			return HomeUi.Window<PartyFriendMenuTop>();
		}

		[Fact]
		public void FriendButtonOpensTheMenuTopAndTheFriendList()
		{
			var top = MenuTop();
			// A new_friend_num of 1 turns on the friend list's notice, and the approval label is
			// formatted with party_friend_request_num, 2.
			Assert.True(top.m_noticeFriendListObj.activeSelf);
			Assert.Equal(string.Format(LocalizationManager.Get("PARTY_HAS_NEW_FRIEND_REQUESTS"), 2), top.m_friendApprovalLabel.text);

			Game.Answer("game/FriendList", "{\"res_code\":0,\"friend_list\":[" + Friend(11, "Alice", 300) + "," + Friend(12, "Bob", 500) + "," + Friend(13, "Carol", 100) + "]}");
			HomeUi.Tap(top, "grid/list");
			var list = HomeUi.Window<PartyFriendList>();
			var cells = list.m_grid.GetComponentsInChildren<PartyFriendListCell>();
			Assert.Equal(new[] { "Alice", "Bob", "Carol" }, cells.Select(c => c.Name));
			// Only Bob, id 12, carries new_flg, so only the middle cell shows the new icon.
			Assert.Equal(new[] { false, true, false }, cells.Select(c => c.m_newIcon.gameObject.activeSelf));
			Assert.Equal(string.Format(LocalizationManager.Get("PARTY_FRIEND_LIST_COUNT"), 3, 200), list.m_totalLabel.text);
			// Opening the list clears the menu top's new-friend notice.
			Assert.False(top.m_noticeFriendListObj.activeSelf);

			// A friend's cell opens the profile from game/UserPersonalData.
			Game.Answer("game/UserPersonalData", "{\"res_code\":0,\"personal_data\":{\"player_level\":7,\"leader_character_id\":1,\"leader_character_level\":12,"
				+ "\"invite_id\":\"INV12\",\"high_score\":123456,\"play_count\":40,\"max_combo\":25,\"have_character_num\":3,\"clear_mission_num\":9}}");
			// cells[1] is Bob, so the profile call is sent with target_user_id 12.
			HomeUi.Tap(cells[1].gameObject);
			var detail = HomeUi.Window<PartyFriendDetail>();
			Assert.Equal("12", Game.Server.Requests.Last(r => r.Path.EndsWith("game/UserPersonalData.do")).Params["target_user_id"]);
			// The high score 123456 is shown with group separators and the level with the Lv.
			// prefix.
			Assert.Equal(new[] { "Bob", "Lv.7", "INV12", "123,456" }, new[] { "name", "level", "invite_id", "stats/high_score" }.Select(p => HomeUi.Text(detail, p)));
			Game.Answer("game/UserAwardData", "{\"res_code\":0,\"award_list\":[]}");
			HomeUi.Tap(detail, "award_btn");		// Bob's awards (none yet)
			var awards = HomeUi.Window<HomeAwards>();
			Assert.Equal("12", Game.Server.Requests.Last(r => r.Path.EndsWith("game/UserAwardData.do")).Params["user_id"]);
			HomeUi.Close(awards, detail, list, top);
		}

		// A refused profile call still opens the friend's detail (empty), and it closes back to the list.
		[Fact]
		public void RefusedFriendProfileStillOpensTheDetail()
		{
			var top = MenuTop();
			Game.Answer("game/FriendList", "{\"res_code\":0,\"friend_list\":[" + Friend(11, "Alice", 300) + "]}");
			HomeUi.Tap(top, "grid/list");
			var list = HomeUi.Window<PartyFriendList>();
			// A res_code of 10 with client_wait 0 brings up DialogError; its center button is
			// answered before the detail window is looked for.
			Game.Answer("game/UserPersonalData", "{\"res_code\":10,\"client_wait\":0}");
			HomeUi.Tap(list.m_grid.GetComponentInChildren<PartyFriendListCell>().gameObject);
			HomeUi.Answer("DialogError", "center_btn");
			HomeUi.Close(HomeUi.Window<PartyFriendDetail>(), list, top);
		}

		// The search: an empty field is refused (the input dialog stays, the search button stays off, nothing is sent);
		// an invite ID that finds a user opens the results, and the checked user gets a friend request.
		[Fact]
		public void EmptySearchIsRefusedAndAFoundUserGetsARequest()
		{
			var top = MenuTop();
			// The recommended list fills the search window as it opens (Dave), and the search
			// answer holds Erin, id 21.
			Game.Answer("game/RecommendedUserList", "{\"res_code\":0,\"user_list\":[" + Friend(31, "Dave", 10) + "]}");
			Game.Answer("game/FriendSearch", "{\"res_code\":0,\"user_list\":[" + Friend(21, "Erin", 700) + "]}");
			Game.Answer("game/PartyFriendRequest", "{\"res_code\":0}");
			HomeUi.Tap(top, "grid/search");
			var search = HomeUi.Window<PartyFriendSearchRequest>();
			Assert.Equal("Dave", search.m_grid.GetComponentInChildren<HomeInvitationCell>().Name);
			int searches = HomeUi.Calls("game/FriendSearch");
			// With the field still empty the search button is tapped and stays disabled.
			HomeUi.Tap(search, "search_btn");
			Assert.False(search.m_searchButton.isEnabled);
			HomeUi.Tap(search, "search_field");
			var input = HomeUi.Window<PartySearchInput>();
			// OK on an empty input leaves the dialog unconfirmed and sends no search, so the
			// FriendSearch count keeps its earlier value.
			HomeUi.Tap(input, "ok_btn");
			Assert.False(input.confirmed);
			Assert.Equal(searches, HomeUi.Calls("game/FriendSearch"));

			input.m_inputField.value = "INV21";
			// The confirm button is not waited on directly; frames are run until it turns on after
			// the value is set.
			Assert.True(Game.RunUntil(() => input.m_confirmButtonMenu.isEnabled));
			HomeUi.Tap(input, "ok_btn");
			var results = HomeUi.Window<PartyFriendSearchResult>();
			Assert.Equal("INV21", Game.Server.Requests.Last(r => r.Path.EndsWith("game/FriendSearch.do")).Params["search_val"]);
			var cell = results.m_grid.GetComponentInChildren<PartyFriendSearchResultCell>();
			Assert.Equal(new[] { "Erin", "INV21" }, new[] { cell.Name, cell.m_inviteIDLabel.text });
			// The checked cell's user is the one requested: after the yes of DialogYesNo, the
			// confirmation text is checked and user_ids carries 21.
			HomeUi.Tap(cell, "check");
			HomeUi.Tap(results, "list/request_btn");
			HomeUi.Answer("DialogYesNo", "right_btn");
			Assert.Equal(LocalizationManager.Get("FRIEND_REQ_DLG_REQUESTED"), HomeUi.Answer("DialogConfirmation", "Ok"));
			Assert.Equal("21", Game.Server.Requests.Last(r => r.Path.EndsWith("game/PartyFriendRequest.do")).Params["user_ids"]);
			HomeUi.Close(results, search, top);
		}

		// A waiting request accepted or denied sends its call with the user's ID; the cell goes and the menu top's count drops.
		[Theory]
		[InlineData("accept_btn", "FriendRequestAccept", "PARTY_APPROVAL_FINISHED")]
		[InlineData("deny_btn", "FriendRequestDeny", "PARTY_REJECT_FINISHED")]
		public void ApprovalAcceptedOrDeniedSendsItsCall(string button, string call, string message)
		{
			var top = MenuTop();
			// Only the call under test gets an answer; both counts are taken so the asserts prove
			// exactly one of the two calls went out.
			Game.Answer("game/FriendWaitApprovalList", "{\"res_code\":0,\"user_list\":[" + Friend(41, "Fay", 1) + "," + Friend(42, "Gus", 2) + "]}");
			Game.Answer("game/" + call, "{\"res_code\":0}");
			HomeUi.Tap(top, "grid/approval");
			var approvals = HomeUi.Window<PartyFriendApprovalList>();
			var cells = approvals.m_grid.GetComponentsInChildren<PartyFriendApprovalCell>();
			Assert.Equal(new[] { "Fay", "Gus" }, cells.Select(c => c.Name));
			int accepts = HomeUi.Calls("game/FriendRequestAccept"), denies = HomeUi.Calls("game/FriendRequestDeny");
			// cells[1] is Gus, so target_user_id is 42, Fay is the only cell left, and the menu
			// top's request count falls from 2 to 1.
			HomeUi.Tap(cells[1], button);
			HomeUi.Answer("DialogYesNo", "right_btn");
			Assert.Equal(LocalizationManager.Get(message), HomeUi.Answer("Dialog_1button", "Button"));
			Assert.Equal("42", Game.Server.Requests.Last(r => r.Path.EndsWith("game/" + call + ".do")).Params["target_user_id"]);
			Assert.Equal(accepts + (call == "FriendRequestAccept" ? 1 : 0), HomeUi.Calls("game/FriendRequestAccept"));
			Assert.Equal(denies + (call == "FriendRequestDeny" ? 1 : 0), HomeUi.Calls("game/FriendRequestDeny"));
			Assert.Equal(new[] { "Fay" }, approvals.m_grid.GetComponentsInChildren<PartyFriendApprovalCell>().Select(c => c.Name));
			Assert.Equal(1, top.FriendRequestNum);
			HomeUi.Close(approvals, top);
		}
	}
}
