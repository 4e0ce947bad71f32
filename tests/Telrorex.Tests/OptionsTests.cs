/*
 * Drives the home's menu and its windows in the running game. Server answers are scripted with
 * Game.Answer, and what the client sent is read from Game.Server.Requests, counted from a mark
 * taken before the action. Opened waits for a window by its object name. Close waits until the
 * home is idle before leaving with the return button or the back key. SentOptions picks out the
 * OptionSet payload. The tests cover volumes reaching the sound manager and PlayerPrefs, the
 * option string's format, partial options from the server, renaming, the user info dialog and
 * paging through the terms.
 */
using System.Collections;
using System.Linq;
using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// Options (volumes, OptionSet), rename, user info, terms of use.
	public class OptionsTests
	{
		/// <summary>
		/// Polls by object name. The assignment inside the condition keeps the last component
		/// found, and the result must also report Prepared. Otherwise the test fails with the name
		/// in its message.
		/// </summary>
		internal static T Opened<T>(string name) where T : UiBehaviour
		{
			T ui = null;
			Assert.True(Game.RunUntil(() => (ui = GameObject.Find(name)?.GetComponent<T>()) != null && ui.Prepared), name + " did not open");
			return ui;
		}

		/// <summary>
		/// Sends OnClick to the child at path. A wrong path makes Find return null, so .gameObject
		/// throws.
		/// </summary>
		internal static void Click(Component ui, string path) { ui.transform.Find(path).gameObject.SendMessage("OnClick"); }

		// The world settled at the home, as the player reaches these screens.
		static void Home() { Game.Start(); Assert.True(Game.RunUntil(Game.AtHome, 3600), "the home did not settle"); }

		// Closes the window with its return button or with the device's back key, once the home takes commands again.
		static void Close(UiWindow window, bool backKey = false)
		{
			// The tap or key press is issued only once no home command is running and the window
			// reports itself opened.
			Assert.True(Game.RunUntil(() => !HomeManager.Instance.isCommandExecuting && window.Opened));
			if (backKey) HomeUi.Back();
			else HomeUi.Tap(window.returnButton.gameObject);
			// Unity's overloaded == reports a destroyed object as null, so this waits for the
			// window's destruction.
			Assert.True(Game.RunUntil(() => window == null), window.name + " did not close");
		}

		// The menu, opened by the home's menu button.
		static HomeMenuTopList OpenMenu()
		{
			Home();
			return HomeUi.Open<HomeMenuTopList>("Prefabs/Home/MenuTop");
		}

		static void ClickMenu(HomeMenuTopList menu, HomeMenuTopList.eMenuButton button)
		{
			menu.GetComponentsInChildren<HomeMenuTopCell>().First(c => c.MenuButtonType == button).SendMessage("OnClick");
		}

		/// <summary>
		/// before is the request count taken before the action, so OptionSet requests sent earlier
		/// are skipped. Returns the p parameter of the last one sent since then.
		/// </summary>
		static string SentOptions(int before)
		{
			Assert.True(Game.RunUntil(() => Game.Server.Requests.Skip(before).Any(c => c.Path.EndsWith("game/OptionSet.do"))));
			return Game.Server.Requests.Skip(before).Last(c => c.Path.EndsWith("game/OptionSet.do")).Params["p"];
		}

		[Fact]
		public void VolumeChangedInOptionsIsSentAndKept()
		{
			var menu = OpenMenu();
			ClickMenu(menu, HomeMenuTopList.eMenuButton.Config);
			var config = Opened<HomeConfig>("Config(Clone)");
			Assert.All(config.GetComponentsInChildren<UISlider>(), s => Assert.NotNull(s.GetComponent<Collider>()));	// each slider takes a drag
			config.transform.Find("BGM").GetComponent<UISlider>().value = 0.3f;
			// The label shows the slider in tenths: 0.3 shows as "3".
			Assert.Equal("3", config.transform.Find("BGM/Label").GetComponent<UILabel>().text);
			int before = Game.Server.Requests.Count;
			Close(config);
			// The option string begins with type 1 (BGM) at 3 tenths.
			Assert.StartsWith("1,3:", SentOptions(before));
			Assert.Equal(0.3f, SoundManagerBase.GetKindVolume(Framework.sound.eKind.BGM), 3);
			Assert.Equal(0.3f, PlayerPrefs.GetFloat(SoundManagerBase.KEY_VOLUME_BGM), 3);
			Close(menu);
		}

		// Each window the menu opens, then the menu itself, closes with its return button and with the back key.
		[Theory]
		[InlineData(HomeMenuTopList.eMenuButton.Config, typeof(HomeConfig), false)]
		[InlineData(HomeMenuTopList.eMenuButton.Config, typeof(HomeConfig), true)]
		[InlineData(HomeMenuTopList.eMenuButton.PurchaseInfo, typeof(HomeWindowLegal), false)]
		[InlineData(HomeMenuTopList.eMenuButton.PurchaseInfo, typeof(HomeWindowLegal), true)]
		[InlineData(HomeMenuTopList.eMenuButton.Help, typeof(WindowWebView), false)]
		[InlineData(HomeMenuTopList.eMenuButton.Help, typeof(WindowWebView), true)]
		[InlineData(HomeMenuTopList.eMenuButton.NameChange, typeof(UIPlayerNameInput), false)]
		[InlineData(HomeMenuTopList.eMenuButton.NameChange, typeof(UIPlayerNameInput), true)]
		[InlineData(HomeMenuTopList.eMenuButton.TakeOver, typeof(PartyMoveTop), false)]
		[InlineData(HomeMenuTopList.eMenuButton.TakeOver, typeof(PartyMoveTop), true)]
		public void MenuWindowsCloseWithTheReturnButtonAndTheBackKey(HomeMenuTopList.eMenuButton button, System.Type type, bool backKey)
		{
			// All three answers are set for every row, so whichever window the button opens finds
			// its server answer.
			Game.Answer("common/ActOnSpecifiedCommercialTransactions", "{\"res_code\":0,\"act_on_specified_commercial_transactions\":\"Seller: Telrorex\"}");
			Game.Answer("game/SetPartyID", "{\"res_code\":0,\"is_account_transfer\":0}");
			Game.Answer("common/AccountTransferProfile", "{\"res_code\":0,\"takeover_id\":123456789,\"password\":\"abcd\"}");
			var menu = OpenMenu();
			ClickMenu(menu, button);
			UiWindow window = null;
			// The menu itself is the forefront window until the new one opens, so it is excluded.
			Assert.True(Game.RunUntil(() => (window = Framework.UiManager.GetForefrontUI()?.Instance as UiWindow) != null && window != menu && window.Opened), button + " opened no window");
			Assert.IsType(type, window);
			if (window is HomeWindowLegal) Assert.Equal("Seller: Telrorex", HomeUi.Text(window, "message"));
			Close(window, backKey);
			Close(menu, backKey);
			Assert.True(Game.RunUntil(Game.AtHome));
		}

		/// <summary>
		/// The payload is "type,value:" per option. Type 1 is BGM in tenths, 2 is SE in tenths, 3
		/// is the skill button position (Left sends 0, Right sends 1) and 4 is the notification
		/// flag. For example, 0.3, 0.7, Left, 1 gives "1,3:2,7:3,0:4,1:".
		/// </summary>
		[Theory]
		[InlineData(0.3f, 0.7f, RuleManager.eSkillButtonPosition.Left, 1, "1,3:2,7:3,0:4,1:")]
		[InlineData(1f, 0f, RuleManager.eSkillButtonPosition.Right, 0, "1,10:2,0:3,1:4,0:")]
		public void OptionStringCarriesEveryOption(float bgm, float se, RuleManager.eSkillButtonPosition pos, int notify, string expected)
		{
			Home();
			SoundManagerBase.SetKindVolume(Framework.sound.eKind.BGM, bgm);
			SoundManagerBase.SetKindVolume(Framework.sound.eKind.SE, se);
			RuleManager.skillButtonPosition = pos;
			PlayerPrefs.SetInt(PorthosComm.KEY_NOTIFICATION, notify);
			int before = Game.Server.Requests.Count;
			PorthosComm.Instance.StartCoroutine(PorthosComm.Instance.SetOptionValue());
			Assert.Equal(expected, SentOptions(before));
		}

		[Fact]
		public void OptionsFromServerSkipWhatTheServerOmits()
		{
			Home();
			SoundManagerBase.SetKindVolume(Framework.sound.eKind.BGM, 0.5f);
			PlayerPrefs.DeleteKey(PorthosComm.KEY_NOTIFICATION);
			Game.Answer("game/OptionGet", "{\"res_code\":0,\"param_array\":[{\"type\":2,\"val\":4}]}");
			// get_option_value is a non-public instance coroutine, so it is reached by reflection.
			// The answer carries only type 2 with val 4, so SE becomes 0.4 and BGM keeps 0.5.
			var get = (IEnumerator)typeof(PorthosComm).GetMethod("get_option_value", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(PorthosComm.Instance, null);
			bool done = false;
			PorthosComm.Instance.StartCoroutine(Then(get, () => done = true));
			Assert.True(Game.RunUntil(() => done));
			Assert.Equal(0.4f, SoundManagerBase.GetKindVolume(Framework.sound.eKind.SE), 3);
			Assert.Equal(0.5f, SoundManagerBase.GetKindVolume(Framework.sound.eKind.BGM), 3);
		}

		/// <summary>
		/// Yielding an IEnumerator inside a Unity coroutine runs it to its end before after() runs.
		/// </summary>
		static IEnumerator Then(IEnumerator first, System.Action after) { yield return first; after(); }

		[Fact]
		public void RenameRefusesEmptyAndSendsValidName()
		{
			var menu = OpenMenu();
			ClickMenu(menu, HomeMenuTopList.eMenuButton.NameChange);
			var input = Opened<UIPlayerNameInput>("UIPlayerNameInput(Clone)");
			// With an empty name, the click does not confirm and the confirm button stays
			// disabled. The two steps let the input field settle first.
			input.m_inputField.value = "";
			Game.RunUntil(() => false, 2);
			Click(input, "NameChangeButton");
			Assert.False(input.confirmed);
			Assert.False(input.m_confirmButtonMenu.isEnabled);
			var renamed = HomeUi.ShippedHome();
			renamed["user_data"]["name"] = "Tester";
			// DeepClone is needed because a System.Text.Json node can have only one parent.
			Game.Answer("game/UserRename", new System.Text.Json.Nodes.JsonObject { ["res_code"] = 0, ["user_data"] = renamed["user_data"].DeepClone() }.ToJsonString());
			input.m_inputField.value = "Tester";
			Game.RunUntil(() => false, 2);
			Click(input, "NameChangeButton");
			var ok = Opened<UIPlayerNameOK>("UIPlayerNameOK(Clone)");
			// The confirmation shows the new name inside 「」 brackets.
			Assert.Equal("「Tester」", ok.m_nameField.text);
			Click(ok, "OK");
			var done = Opened<UIPlayerNameChange>("DialogNameChangeComplete(Clone)");
			Assert.Contains("Tester", done.transform.Find("Name").GetComponent<UILabel>().text);
			// The new name is checked three ways: in the request sent, in the client's user data
			// and, after closing, on the home's status label.
			Assert.Equal("Tester", Game.Server.Requests.Last(c => c.Path.EndsWith("game/UserRename.do")).Params["new_name"]);
			Assert.Equal("Tester", PorthosComm.userData.name);
			Click(done, "OK");
			Assert.True(Game.RunUntil(() => done == null));
			Assert.Equal("Tester", HomeStatus.Instance.m_player.m_nameLabel.text);
			Close(menu);
		}

		[Fact]
		public void UserInfoShowsTheServersCloseData()
		{
			Home();
			Game.Answer("common/UserCloseData", "{\"res_code\":0,\"inquiry_id\":\"Q123\",\"name\":\"Tester\",\"cp_buy\":100,\"coin_buy\":5}");
			// The title's UserInfo button is instantiated on its own, outside the menu, and
			// destroyed at the end.
			var button = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Prefabs/Title/UserInfo"));
			button.SendMessage("OnClick");
			var info = Opened<DialogUserInfo>("DialogUserInfo(Clone)");
			Assert.EndsWith("Tester", info.transform.Find("Name").GetComponent<UILabel>().text);
			Assert.EndsWith("Q123", info.transform.Find("InquiryID").GetComponent<UILabel>().text);
			HomeUi.Close(info);
			Assert.True(Game.RunUntil(Game.AtHome));
			Object.Destroy(button);
		}

		[Fact]
		public void TermsPagesComeFromTheAgreementList()
		{
			Home();
			Game.Answer("common/UserAgreement", "{\"res_code\":0,\"user_agreement_list\":[{\"title\":\"A\",\"text\":\"terms A\"},{\"title\":\"B\",\"text\":\"terms B\"}]}");
			// The handle's Result becomes Yes only after the Yes button. The dialog is expected to
			// be destroyed by then as well.
			var handle = UiManager.CreateDialog(Resources.Load<GameObject>("Prefabs/UI/Dialog/DialogKiyaku"), UiManager.ePanel.MiddleHigh);
			var kiyaku = Opened<DialogKiyaku>("DialogKiyaku(Clone)");
			Assert.Equal("terms A", kiyaku.message);
			Click(kiyaku, "Page");
			Assert.Equal("terms B", kiyaku.message);
			Assert.Equal("A >>", kiyaku.m_labelPage.text);
			Click(kiyaku, "Yes");
			Assert.True(Game.RunUntil(() => handle.Result == UiDialogHandle.eResult.Yes && kiyaku == null));
		}
	}
}
