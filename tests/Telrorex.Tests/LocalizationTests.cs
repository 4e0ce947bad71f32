using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// Job 8: LocalizationManager loads the language table at start; keys give their text; popup lists take theirs.
	public class LocalizationTests
	{
		public LocalizationTests() { Game.Start(); }

		[Fact]
		public void TheLanguageTableLoadedAtStartGivesTextsAndUnknownKeysStayKeys()
		{
			Assert.Equal("japanese", LocalizationManager.language);
			Assert.True(LocalizationManager.m_is_language_set);
			Assert.NotEqual("DIALOG_YES", LocalizationManager.Get("DIALOG_YES"));
			Assert.Equal("NO_SUCH_KEY_IN_THE_TABLE", LocalizationManager.Get("NO_SUCH_KEY_IN_THE_TABLE"));
		}

		[Fact]
		public void APopupListTakesItsItemsFromTheTableAndKeepsTheSelectedPlace()
		{
			var items = LocalizationManager.Get("DIALOG_YES_NO").Split('\n');
			Assert.Equal(2, items.Length);
			var go = new GameObject("popup");
			var list = go.AddComponent<UIPopupList>();
			list.items.Add("yes");
			list.items.Add("no");
			list.value = "no";
			go.AddComponent<LocalizePopupList>().key = "DIALOG_YES_NO";
			Engine.Step();
			Assert.Equal(items, list.items.ToArray());
			Assert.Equal(items[1], list.value);
			Object.Destroy(go);
		}
	}
}
