/*
 * Reloads the home with one character, answers the MissionList request with a single cleared daily
 * mission, then opens the mission top, its daily list and that mission's cell. It checks the
 * detail dialog's three texts, its two sprites, its clear flag, the daily bonus and the clear
 * mark, and closes the dialog, the list and the top in that order.
 */
using System.Linq;
using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// A mission cell of the mission list opens the mission's detail dialog (UiDialogFactory.OpenOrder).
	public class MissionDetailTests
	{
		[Fact]
		public void MissionCellOpensItsDetail()
		{
			HomeUi.Reload(HomeUi.Home(1, 0, HomeUi.Chara(1, 1, 20, 0)));
			// Both value and clear_value are 3, and is_clear and is_complete are 1, so the mission
			// is cleared. prize_num 1500 and remain_time_milli 7200000 feed the labels checked
			// below.
			Game.Answer("game/MissionList", "{\"res_code\":0,\"regular_mission_list\":[],\"daily_mission_list\":[{\"id\":1,\"event_type\":0,\"title\":\"Play\",\"message\":\"Play 3 rounds\","
				+ "\"count_type\":1,\"level\":1,\"is_lock\":0,\"is_clear\":1,\"is_complete\":1,\"value\":3,\"clear_value\":3,\"character_id\":1,\"remain_time_milli\":7200000,\"prize_type\":600,"
				+ "\"prize_id\":0,\"prize_num\":1500,\"sale_flg\":1,\"poster_id\":0}],\"limited_mission_list\":[],\"poster_list\":[],\"regular_mission_clear_num\":0,\"limited_mission_clear_num\":0,"
				+ "\"daily_mission_sale_flg\":1,\"critic_event\":{\"enable\":0,\"event_type\":0,\"name\":\"\",\"end_tm\":\"\"},\"limited_mission_end_tm\":\"\",\"is_new_limited_mission\":0}");
			var top = HomeUi.Open<HomeMissionTop>("Prefabs/UI/Home/HomeMissionTop");
			HomeUi.Tap(top, "daily");
			var list = HomeUi.Window<HomeMissionList>();
			HomeUi.Tap(list.GetComponentInChildren<HomeOrderCell>().gameObject);
			var d = HomeUi.Window<HomeOrderDialog>();
			// 7200000 ms is 2 hours, so the remain text is formatted with 2. 1500 is expected as
			// "1,500", with a thousands separator.
			Assert.Equal(new[] { "Play 3 rounds", string.Format(LocalizationManager.Get("MISSION_REWARD_AMOUNT"), "1,500"), string.Format(Localization.Get("MISSION_REMAIN_HOURS"), 2) },
				new[] { "Message", "prize/label", "remain/label" }.Select(p => HomeUi.Text(d, p)));
			Assert.Equal(new[] { "icon_mission_daily", "money_icon" }, new[] { "type", "prize" }.Select(p => d.transform.Find(p).GetComponent<UISprite>().spriteName));
			Assert.True(d.MissionClear);
			Assert.True(d.transform.Find("bonus").gameObject.activeSelf);		// the daily bonus
			Assert.False(d.transform.Find("clear/mark").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"));	// the clear mark played
			// The dialog is answered before the list and the top are closed, innermost window
			// first.
			HomeUi.Answer("DialogOrder", "Ok");
			HomeUi.Close(list, top);
		}
	}
}
