/*
 * Help window that is ready as soon as it prepares; each button opens a web view with a localized
 * title and the common URL stored under its own key.
 */
using Framework;
//using UI;
using UnityEngine;

namespace Telrorex {
	public class PartyFriendHelp : UiWindow {
		//
		// 初期化処理
		//
		protected override void onStartPreparing()
		{
			// Nothing to load, so preparation ends at once.
			selfPrepared = true;
		}

		public void OnPartyHelpFriendList()
		{
			// The four handlers differ only in their title key and their URL key.
			UiWindowFactory.OpenWebView(LocalizationManager.Get("PARTY_HELP_GUIDE_FRIEND_LIST"), PorthosComm.networkData.GetCommonURL("party_listfriends"), "INFO_WINDOW_CLOSE_1", false);
		}

		public void OnPartyHelpSearch()
		{
			UiWindowFactory.OpenWebView(LocalizationManager.Get("PARTY_HELP_GUIDE_FRIEND_SEARCH"), PorthosComm.networkData.GetCommonURL("party_searchfriends"), "INFO_WINDOW_CLOSE_1", false);
		}

		public void OnPartyHelpInvite()
		{
			UiWindowFactory.OpenWebView(LocalizationManager.Get("PARTY_HELP_GUIDE_FRIEND_INVITE"), PorthosComm.networkData.GetCommonURL("party_invitefriends"), "INFO_WINDOW_CLOSE_1", false);
		}

		public void OnPartyHelpApproval()
		{
			UiWindowFactory.OpenWebView(LocalizationManager.Get("PARTY_HELP_GUIDE_FRIEND_APPROVAL"), PorthosComm.networkData.GetCommonURL("party_approvalfriends"), "INFO_WINDOW_CLOSE_1", false);
		}
	}
}
