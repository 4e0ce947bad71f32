/*
 * Each test builds a home payload from HomeUi.Home and HomeUi.Chara, reloads it, opens the
 * character list prefab and taps into a CharaInfoWindow. Each server reply is set with Game.Answer
 * before the tap that sends its request. The dialogs that follow are then answered by window name
 * and button. Checks read both the window labels and the client state in PorthosComm after each
 * answer.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// The character list from the home, a character's info, title role, skill up and level cap.
	public class CharacterTests
	{
		[Fact]
		public void ListShowsCastsAndInfoChangesThem()
		{
			// Characters 1 and 2 go in as casts, the second at level 7 of 20. The checks below
			// expect character 3 to appear only as the single HomeCastOff entry.
			var home = HomeUi.Home(3, 100, HomeUi.Chara(1, 10, 20, 50), HomeUi.Chara(2, 7, 20, 0));
			HomeUi.Reload(home);
			var list = HomeUi.Open<HomeCharactersList>("Prefabs/UI/Home/HomeCharactersList");
			var on = list.GetComponentsInChildren<HomeCastOn>();
			// Sorted so the check does not depend on the order in which the HomeCastOn components
			// are found among the children.
			Assert.Equal(new[] { 1, 2 }, on.Select(c => c.m_data.character_id).OrderBy(i => i));
			Assert.Equal(3, list.GetComponentsInChildren<HomeCastOff>().Single().m_characterID);
			Assert.Equal("7", on.First(c => c.m_data.character_id == 2).m_level.text);

			// The second cast's info; make it the title role.
			Game.Answer("game/SetUseCharacter", "{\"res_code\":0,\"user_data\":" + home["user_data"].ToJsonString().Replace("\"use_character_id\":1", "\"use_character_id\":2") + "}");
			// The SetUseCharacter answer set just above is the home's user_data with
			// use_character_id changed from 1 to 2 by text replacement. It only changes if the
			// serialized JSON holds exactly that text. This tap opens that cast's info.
			HomeUi.Tap(on.First(c => c.m_data.character_id == 2).gameObject);
			var info = HomeUi.Window<CharaInfoWindow>();
			Assert.Equal("Cast2", HomeUi.Text(info, "name"));
			Assert.Equal("7/20", HomeUi.Text(info, "exp/level"));
			HomeUi.Tap(info, "title_role_btn");
			HomeUi.Answer("DialogConfirmation", "Ok");
			Assert.Equal(2, PorthosComm.userData.use_character_id);
			Assert.True(list.GetComponentsInChildren<HomeCastOn>().Single(c => c.m_isTitleRole).m_data.character_id == 2);

			// Skill up with a ticket.
			Game.Answer("game/SkillUpCharacter", "{\"res_code\":0,\"old_skill_lv\":1,\"old_skill_exp\":0,\"skill_lv\":2,\"skill_exp\":0,\"skill\":{\"lv\":2,\"max_lv\":5,\"exp\":0,\"need_exp\":20},\"skill_old\":{\"lv\":1,\"max_lv\":5,\"exp\":0,\"need_exp\":10},\"skill_exp_base_list\":[],\"skill_up_ticket_num\":1}");
			// The queued SkillUpCharacter answer raises the skill from level 1 to 2 of 5 and
			// leaves one ticket; the checks after the dialogs read both back.
			HomeUi.Tap(info, "skill/up/button");
			HomeUi.Answer("DialogYesNo", "right_btn");
			HomeUi.Answer("DialogConfirmation", "Ok");
			Assert.Equal("2/5", HomeUi.Text(info, "skill/level"));
			Assert.Equal(1, PorthosComm.skillUpTicket);
			HomeUi.Answer("DialogConfirmation", "Ok");
			HomeUi.Close(info, list);
		}

		// The level cap: enough coin unlocks it through the server; too few coin only says how many are needed.
		[Theory]
		[InlineData(50, true)]
		[InlineData(500, false)]
		public void LevelCapUnlocksOnlyWithEnoughCoin(int needCoin, bool unlocks)
		{
			var home = HomeUi.Home(1, 100, HomeUi.Chara(1, 20, 20, needCoin));
			HomeUi.Reload(home);
			// The unlock answer returns this character still at level 20 with the cap raised to
			// 30, which the success branch reads back as 20/30.
			var raised = HomeUi.Chara(1, 20, 30, 0);
			Game.Answer("game/UnlockCharaLevelCap", "{\"res_code\":0,\"user_data\":" + home["user_data"].ToJsonString() + ",\"characters\":[" + raised.ToJsonString() + "],\"enable_character_id_list\":[1]}");
			// Counted first so the last check sees only the unlock calls this test sends: one more
			// when it unlocks, none otherwise.
			int before = HomeUi.Calls("game/UnlockCharaLevelCap");
			var list = HomeUi.Open<HomeCharactersList>("Prefabs/UI/Home/HomeCharactersList");
			HomeUi.Tap(list.GetComponentInChildren<HomeCastOn>().gameObject);
			var info = HomeUi.Window<CharaInfoWindow>();
			Assert.True(info.transform.Find("exp/lock").gameObject.activeSelf);
			HomeUi.Tap(info, "exp/lock");
			if (unlocks)
			{
				HomeUi.Answer("Dialog_itemuse", "right_btn");
				HomeUi.Answer("DialogConfirmation", "Ok");
				Assert.Equal("20/30", HomeUi.Text(info, "exp/level"));
				Assert.False(info.transform.Find("exp/lock").gameObject.activeSelf);
			}
			else
			{
				HomeUi.Answer("DialogConfirmation", "Ok");
				HomeUi.Answer("DialogYesNo", "left_btn");	// the shop is not wanted
				Assert.Equal("20/20", HomeUi.Text(info, "exp/level"));
			}
			Assert.Equal(before + (unlocks ? 1 : 0), HomeUi.Calls("game/UnlockCharaLevelCap"));
			HomeUi.Close(info, list);
		}
	}
}
