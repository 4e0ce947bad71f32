using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// LocalizationManager loads the language table at start; keys give their text; popup lists take theirs.
	public class LocalizationTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test boots the game.
		/// </summary>
		public LocalizationTests() { Game.Start(); }

		[Fact]
		public void TheLanguageTableLoadedAtStartGivesTextsAndUnknownKeysStayKeys()
		{
			Assert.Equal("japanese", LocalizationManager.language);
			Assert.True(LocalizationManager.m_is_language_set);
			Assert.NotEqual("DIALOG_YES", LocalizationManager.Get("DIALOG_YES"));
			// An unknown key comes back as the key itself.
			Assert.Equal("NO_SUCH_KEY_IN_THE_TABLE", LocalizationManager.Get("NO_SUCH_KEY_IN_THE_TABLE"));
		}

		[Fact]
		public void APopupListTakesItsItemsFromTheTableAndKeepsTheSelectedPlace()
		{
			// The table entry holds one popup item per line, two in all.
			var items = LocalizationManager.Get("DIALOG_YES_NO").Split('\n');
			Assert.Equal(2, items.Length);
			var go = new GameObject("popup");
			var list = go.AddComponent<UIPopupList>();
			list.items.Add("yes");
			list.items.Add("no");
			// "no" is the second item. After localizing, the selection should stay at index 1.
			list.value = "no";
			go.AddComponent<LocalizePopupList>().key = "DIALOG_YES_NO";
			Engine.Step();
			Assert.Equal(items, list.items.ToArray());
			Assert.Equal(items[1], list.value);
			Object.Destroy(go);
		}

		// A formatted text from a real screen: the characters screen's level cap dialog carries the levels it unlocks
		// (CHARA_INFO_MAX_LEVEL_RESULT's [before] and [after]) or, short of coin, the coin it needs ([coin]).
		[Theory]
		[InlineData(50, "Dialog_itemuse", "right_btn", new[] { "20", "30" })]
		[InlineData(500, "DialogConfirmation", "Ok", new[] { "500" })]
		public void TheLevelCapDialogCarriesItsLevelsOrCoin(int needCoin, string dialog, string button, string[] values)
		{
			// The player has 100 coins and a cast at level 20 of 20. A 50-coin cap leads to the
			// item-use dialog with levels 20 and 30. A 500-coin cap leads to the confirmation
			// showing 500.
			var home = HomeUi.Home(1, 100, HomeUi.Chara(1, 20, 20, needCoin));
			HomeUi.Reload(home);
			Game.Answer("game/UnlockCharaLevelCap", "{\"res_code\":0,\"user_data\":" + home["user_data"].ToJsonString() + ",\"characters\":[" + HomeUi.Chara(1, 20, 30, 0).ToJsonString() + "],\"enable_character_id_list\":[1]}");
			var list = HomeUi.Open<HomeCharactersList>("Prefabs/UI/Home/HomeCharactersList");
			HomeUi.Tap(list.GetComponentInChildren<HomeCastOn>().gameObject);
			var info = HomeUi.Window<CharaInfoWindow>();
			HomeUi.Tap(info, "exp/lock");
			string message = HomeUi.Answer(dialog, button);
			foreach (var value in values) Assert.Contains(value, message);
			// No placeholder such as [coin] may be left unreplaced.
			Assert.DoesNotContain("[", message);
			// A second dialog follows. After the lack-of-coins notice it is a yes/no, declined;
			// otherwise it is a confirmation.
			HomeUi.Answer(needCoin > 100 ? "DialogYesNo" : "DialogConfirmation", needCoin > 100 ? "left_btn" : "Ok");
			HomeUi.Close(info, list);
		}
	}
}
