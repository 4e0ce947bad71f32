using System.Linq;
using Framework;
using UnityEngine;
using Xunit;

namespace Telrorex.Tests
{
	// Account transfer from the menu's TakeOver entry: this account's ID and password (over https), then another
	// account's ID and password sent with AccountTransfer2; either way the game goes back to the title.
	public class TransferTests
	{
		static T Opened<T>(string name) where T : UiBehaviour
		{
			T ui = null;
			// An instantiated prefab's object carries the "(Clone)" suffix; it also has to finish
			// opening.
			Assert.True(Game.RunUntil(() => (ui = GameObject.Find(name + "(Clone)")?.GetComponent<T>()) != null && ui.Opened), name + " did not open");
			return ui;
		}

		// The server's status decides: 0 transfers to the other account (then Noah's takeover), 1 (wrong password) is refused.
		[Theory]
		[InlineData(0, "DIALOG_ACCOUNT_TRANSFER_SUCCESS", "2")]
		[InlineData(1, "DIALOG_ACCOUNT_TRANSFER_NOT_FOUND", null)]
		public void TakeOverSendsIdAndPasswordAndGoesToTheTitle(int status, string message, string account)
		{
			Game.Start();
			Assert.True(Game.RunUntil(Game.AtHome, 3600), "the home did not settle");
			// Status 1 leaves this as "1"; status 0 replaces it with the answer's account_id "2".
			SaveContext.loginAccount = "1";	// a returning player's saved account (the boot's save has none)
			// All answers are set before the menu opens, so each request on the way gets one.
			Game.Answer("game/SetPartyID", "{\"res_code\":0,\"is_account_transfer\":0}");
			Game.Answer("common/AccountTransferProfile", "{\"res_code\":0,\"takeover_id\":123456789,\"password\":\"abcd\"}");
			Game.Answer("common/AccountTransfer2", "{\"res_code\":0,\"status\":" + status + ",\"account_id\":\"2\",\"inquiry_id\":\"\",\"party_id\":555}");
			HomeManager.PushUiReq(Resources.Load<GameObject>("Prefabs/Home/MenuTop"));
			var menu = Opened<HomeMenuTopList>("MenuTop");
			// The cell's click handler is reached by message, the way a tap reaches it.
			menu.GetComponentsInChildren<HomeMenuTopCell>().First(c => c.MenuButtonType == HomeMenuTopList.eMenuButton.TakeOver).SendMessage("OnClick");
			var top = Opened<PartyMoveTop>("PartyMoveTop");
			// The fields fill from the profile answer, so wait for them.
			Assert.True(Game.RunUntil(() => HomeUi.Text(top, "id") == "123456789"));
			Assert.Equal("abcd", HomeUi.Text(top, "password"));

			HomeUi.Tap(top, "takeover_btn");
			var dialog = Opened<PartyMoveIDInputDialog>("PartyMoveIDInputDialog");
			dialog.m_inputID.value = "987654321";
			dialog.m_inputPassword.value = "pass1";
			HomeUi.Tap(dialog, "right_btn");
			// The last transfer request is checked, so one from an earlier step is not read.
			var sent = Game.Server.Requests.Last(r => r.Path.EndsWith("common/AccountTransfer2.do")).Params;
			Assert.Equal(new[] { "987654321", "pass1" }, new[] { sent["takeover_id"], sent["password"] });
			// Answering the dialog returns its text, which must be the status's message.
			Assert.Equal(Localization.Get(message), HomeUi.Answer("DialogConfirmation", "Ok"));
			Assert.Equal(account ?? "1", SaveContext.loginAccount);

			// Back at the title; its tap logs in again to the home.
			Assert.True(Game.RunUntil(Program.TapTitle, 3000), "the title did not come back");
			Assert.True(Game.RunUntil(Game.AtHome, 3600), "the home did not come back");
		}

		// Back at the title (the home's back key, answered yes), its take-over button opens the ID and password dialog.
		[Fact]
		public void TheTitlesTakeOverButtonOpensTheIdDialog()
		{
			Game.Start();
			Assert.True(Game.RunUntil(Game.AtHome, 3600), "the home did not settle");
			HomeUi.Back();
			// The back key's yes/no dialog, answered yes, leaves the home for the title.
			HomeUi.Answer("DialogYesNo", "right_btn");
			UiGameTakeOver takeOver = null;
			Assert.True(Game.RunUntil(() => (takeOver = Object.FindObjectOfType<UiGameTakeOver>()) != null, 3000), "the title did not come back");
			HomeUi.Tap(takeOver.gameObject);
			var dialog = Opened<PartyMoveIDInputDialog>("PartyMoveIDInputDialog");
			Assert.Equal(Localization.Get("PARTY_TAKEOVER_DIALOG_TITLE"), dialog.title);
			HomeUi.Tap(dialog, "left_btn");
			// Cancelling destroys the dialog.
			Assert.True(Game.RunUntil(() => dialog == null));
			Assert.True(Game.RunUntil(Program.TapTitle, 3000), "the title's start button did not come back");
			Assert.True(Game.RunUntil(Game.AtHome, 3600), "the home did not come back");
		}
	}
}
