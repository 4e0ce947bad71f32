using Framework;
//using Framework.UI;
using NoahUnity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Telrorex
{
	/// <summary>
	/// Singleton reached through SingletonBase; the static properties below read state through
	/// SingletonBase&lt;NoahPartyManager&gt;.Instance.
	/// </summary>
	public class NoahPartyManager : SingletonBase<NoahPartyManager>
	{
        //以下UIよりコール
        // 招待URLを取得
        public string qrCodeURL { get { return m_qr_code_url; } }
        public string inviteImageURL { get { return m_invite_image_url; } }
        //Noahログイン(User情報のセットを含む)
        public static bool isLoggedIn { get { return SingletonBase<NoahPartyManager>.Instance.m_is_noah_logged_in == true; } }
        /// <summary>
        /// String form of the party ID loaded from settings or the profile; it is "0" when nothing
        /// has been stored.
        /// </summary>
        public static string noahID { get { return SingletonBase<NoahPartyManager>.Instance.m_party_id.ToString(); } }
        public bool HasAgreedAgreement() { return m_has_agreed_agreement; }
        public bool IsRegisteredAccount() { return m_is_registered_account; }
        public bool IsNameSyncComplete() { return m_name_sync_complete; }
        public string inviteID() { return m_invite_id; }
        public string inviteUrl() { return m_invite_url; }

        // Noah接続可能かどうか
        public static bool isNoahReady
        {
            get
            {
                // The null check comes first so IsReady is never called on a missing instance, and
                // the network context must also report the SDK as online.
                return NoahParty.Instance != null && NetworkContext.isNoahOnline && NoahParty.Instance.IsReady();
            }
        }

        public static bool isNoahLibExist
        {
            get
            {
                // A null or empty SDK version is read as the native library being absent, and
                // Coroutine_NoahSignin then returns without trying to sign in.
                return !string.IsNullOrEmpty(NoahUnity.NoahParty.Instance.GetSDKVersion());
            }
        }

        private const string v_code_key = "party_v_code";
        /// <summary>
        /// Persisted value written by CheckURLScheme from the `v` parameter of an auth URL; it
        /// reads as an empty string when nothing has been saved.
        /// </summary>
        private static string vCode
        {
            get
            {
                return SystemFunction.LoadString(v_code_key, string.Empty);
            }
            set
            {
                SystemFunction.SaveString(v_code_key, value);
            }
        }

        private string m_nickname = string.Empty;
        /// <summary>
        /// Zero means no party ID is known; ProfileCallBack overwrites it with the server's value.
        /// </summary>
        private long m_party_id = 0;
        private string m_invite_id = string.Empty;
        private string m_invite_url = string.Empty;
        
        private bool m_is_registered_account = false;
        private bool m_is_registered_phoone_number = false;
        private bool m_has_agreed_agreement = false;
        private bool m_name_sync_complete = false;

        /// <summary>
        /// One flag shared by the sign-in, nickname and terms waits, cleared by their callbacks and
        /// by ProfileCallBack, so only one of these waits may be in progress at a time.
        /// </summary>
        private bool m_is_noah_communicating = false;
        private bool m_is_noah_logged_in = false;
        private bool m_is_open_party_view = false;
        private bool m_party_account_transfer_start_req = false;
        private bool m_party_account_transfer_req = false;
        private bool m_game_account_transfer_req = false;
        
		private bool m_has_agreed_introduction = false;
		public bool hasAgreedIntroduction
		{
			set { m_has_agreed_introduction = value; }
			get { return m_has_agreed_introduction; }
		}

        /// <summary>
        /// Persisted as an int; the loaded default is -1, and a successful takeover sets it back to
        /// -1.
        /// </summary>
        private long m_transferedAccount;
        public long transferedAccount
        {
            get { return m_transferedAccount; }
            // Assigning this writes every persisted setting, not just this field.
            set
            {
                m_transferedAccount = value;
                SaveSetting();
            }
        }

        /// <summary>
        /// Used only by Coroutine_GetProfile to stop waiting for the profile callback.
        /// </summary>
        private const float time_out_sec = 25.0f;

        /// <summary>
        /// Set by CheckURLScheme from an invite URL and sent by Coroutine_Invite, whose response
        /// handler clears both; Coroutine_UpdateStatus treats both being non-null as a pending
        /// invite.
        /// </summary>
        private string m_invite_u;
        private string m_invite_v;

        /// <summary>
        /// Gates show_indicator; Coroutine_NoahSignin overrides it for its duration and then
        /// restores the previous value.
        /// </summary>
        private bool m_is_show_indicator = true;
        private bool is_show_indicator { get { return m_is_show_indicator; } set { m_is_show_indicator = value; } }

        /// <summary>
        /// Prefab instantiated by show_party_introduction for the terms introduction dialog.
        /// </summary>
        public GameObject m_introductionPrefab;

        /// <summary>
        /// Set when the profile wait times out and cleared on a profile callback;
        /// Coroutine_AccountSyncCheck skips syncing while it is set.
        /// </summary>
        private bool m_sync_time_out_flg = false;
        
        /// <summary>
        /// Set by ProfileCallBack and cleared after a successful takeover, which makes
        /// Coroutine_LoginAndAgreedAgreement sign in again.
        /// </summary>
        private bool m_is_party_profile_loaded = false;

        /// <summary>
        /// Loads the persisted state at awake, before any coroutine reads these fields.
        /// </summary>
        protected override void OnSingletonAwake()
        {
            LoadSetting();
        }

        void Start()
		{
		}

        void Update()
        {
        }

		private void LoadSetting()
		{
            // Stored as a string and parsed back to long; defaults to "0", which means no party
            // ID.
            m_party_id = long.Parse(SystemFunction.LoadString("PartyID", "0"));
            m_nickname = SystemFunction.LoadString("PartyNickName", "0");
            m_is_registered_account = ((SystemFunction.LoadInt("PartyRegisterAccount", 0) != 0) ? true : false);
            m_has_agreed_agreement = ((SystemFunction.LoadInt("PartyAgreeAgreement", 0) != 0) ? true : false);
            m_name_sync_complete = ((SystemFunction.LoadInt("NameSyncComplete", 0) != 0) ? true : false);
            m_is_registered_phoone_number = ((SystemFunction.LoadInt("PartyRegisterPhoneNumber", 0) != 0) ? true : false);
            m_invite_url = SystemFunction.LoadString("invite_url", string.Empty);
            m_invite_id = SystemFunction.LoadString("invite_id", string.Empty);
            // LoadInt yields an int that widens into the long field; -1 is the default.
            m_transferedAccount = SystemFunction.LoadInt("transferedAccount", -1);
        }

		private void SaveSetting()
		{
            SystemFunction.SaveString("PartyID", m_party_id.ToString());
            SystemFunction.SaveString("PartyNickName", m_nickname);
            SystemFunction.SaveInt("PartyRegisterAccount", m_is_registered_account ? 1 : 0);
            SystemFunction.SaveInt("PartyAgreeAgreement", m_has_agreed_agreement ? 1 : 0);
            SystemFunction.SaveInt("NameSyncComplete", m_name_sync_complete ? 1 : 0);
            SystemFunction.SaveInt("PartyRegisterPhoneNumber", m_is_registered_phoone_number ? 1 : 0);
            SystemFunction.SaveString("invite_id", m_invite_id);
            SystemFunction.SaveString("invite_url", m_invite_url);
            // Cast to int to match LoadInt in LoadSetting, so only values in int range survive a
            // restart.
            SystemFunction.SaveInt("transferedAccount", (int)m_transferedAccount);
        }

		/// <summary>
		/// Signs out only on iOS or Android, and only when the SDK reports itself ready.
		/// </summary>
		protected override void OnSingletonDestroy()
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			{
				if(NoahParty.Instance.IsReady())
				{
				    NoahParty.Instance.Signout();
                }
            }
        }

        /// <summary>
        /// Passes the app ID, key and game code to the SDK; Coroutine_NoahSignin calls it before
        /// each Signin.
        /// </summary>
        public void SetupParty()
		{
			NoahParty.Instance.Setup("YOUR_NOAH_APP_ID", "YOUR_NOAH_KEY", "YOUR_NOAH_GAME_CODE");
		}

        /// // 以下 coroutine 群 ///////////////////////////////
        /// <summary>
        /// ゲーム起動時呼び出し
        /// </summary>
        public IEnumerator Coroutine_GameLogin(bool in_isShowIndicator)
        {
            // The two steps run in sequence: sign-in and profile work finish before URL schemes
            // and invites are handled.
            yield return StartCoroutine(Coroutine_NoahSignin(in_isShowIndicator));
            yield return StartCoroutine(Coroutine_UpdateStatus(in_isShowIndicator));
        }

        /// <summary>
        /// Steps: sign in and wait for the callback, then on success load the profile, push the
        /// nickname if not yet synced, set the GUID, and update party friends.
        /// </summary>
        public IEnumerator Coroutine_NoahSignin( bool in_isShowIndicator )
        {
       	    // These early exits happen before the indicator setting is touched, so nothing needs
       	    // restoring.
       	    if (NetworkContext.isNoahOnline == false)
		    {
                yield break;
            }

            if (isNoahLibExist == false)
            {
                yield break;
            }
            bool is_show_indicator_bak = is_show_indicator;
            is_show_indicator = in_isShowIndicator;

            // Cleared first so that a failed attempt leaves isLoggedIn false.
            m_is_noah_logged_in = false;
            m_is_noah_communicating = true;
            show_indicator(true);
            SetupParty();
            // The play and close callbacks are set before Signin so SDK events raised after
            // sign-in reach PlayCallBack and CloseCallback.
            NoahParty.Instance.playCallback = new NoahPartyPlugin.PlayCallback(PlayCallBack);
            NoahParty.Instance.closeCallback = new NoahPartyPlugin.CloseCallback(CloseCallback);
            NoahParty.Instance.Signin(NoahSigninCallBack);
            DebugInfo("Signin Start", string.Empty);

            // No timeout here: the loop ends on a successful callback, or on failure once the
            // error dialog's delegate clears the flag.
            while (m_is_noah_communicating == true)
            {
                yield return null;
            }
            DebugInfo("Signin End", string.Empty);

            if (isLoggedIn)
            {
                // Loads the party ID, agreement flags and invite URL before they are used below.
                yield return StartCoroutine(Coroutine_GetProfile(in_isShowIndicator));

                Telrorex.Network.UserData user_data = PorthosComm.userData;
                DebugInfo("OverridePartyNickName Start", string.Empty);
                // The persisted m_name_sync_complete means the nickname is pushed once, and again
                // only if an earlier attempt never got its callback.
                if (m_name_sync_complete == false)
                {
                    yield return StartCoroutine(Coroutine_OverridePartyNickName());
                }

                DebugInfo("SetGUID Start", string.Empty);
                if (user_data != null)
                {
                    DebugInfo("GUID", string.Empty + user_data.user_id);
                    // Only a positive game user ID is sent as the GUID; zero or negative IDs are
                    // skipped.
                    if (0 < user_data.user_id)
                    {
                        SingletonBase<NoahPartyManager>.Instance.SetGUID(user_data.user_id);
                    }
                }

               
                DebugInfo("UpdatePartyFriend Start", string.Empty);
                // Party friends are fetched from the game server only once the game login has
                // finished.
                if (LoginManager.isLoggedIn)
                {
                    yield return StartCoroutine(Coroutine_UpdatePartyFriend(in_isShowIndicator));
                }
            }

            // Runs on both the success and failure paths, so the indicator is always turned off
            // and the caller's setting restored.
            show_indicator(false);
            is_show_indicator = is_show_indicator_bak;
            DebugInfo("Login End", string.Empty);
        }

        public void SetGUID(int id)
        {
            // When the SDK is not ready, the call is dropped and not queued.
            if (isNoahReady)
            {
                NoahParty.Instance.SetGUID(id.ToString());
                DebugInfo("GUID", id.ToString());
            }
        }

        public void SetUserName(string name)
        {
            NoahParty.Instance.SetGameUserName(name);
        }

        public IEnumerator Coroutine_OverridePartyNickName()
        {
            // Cleared first, so the flag stays false if the SDK is not ready or there is no user
            // name, and the next sign-in tries again.
            m_name_sync_complete = false;

            ///// noah連動チェック /////

            if (isNoahReady)
            {
                Telrorex.Network.UserData user_data = PorthosComm.userData;
                if (user_data != null && user_data.name != null)
                {
                    m_is_noah_communicating = true;
                    // SetNicknameCallback clears the wait flag and marks the sync complete.
                    NoahParty.Instance.SetPartyNickname(user_data.name, SetNicknameCallback);
                    while (m_is_noah_communicating == true)
                    {
                        yield return null;
                    }
                }
            }
        }
        
        /// <summary>
        /// Used after a name change: pushes the new name and then re-sends the GUID, the same as
        /// the sign-in path.
        /// </summary>
        public IEnumerator Coroutine_NameEntry()
        {
            // noah連動名称変更
            if(isNoahReady)
            {
                DebugInfo("OverridePartyNickName Start", string.Empty);
                yield return StartCoroutine(Coroutine_OverridePartyNickName());

                Telrorex.Network.UserData user_data = PorthosComm.userData;
                if (user_data != null)
                {
                    DebugInfo("GUID", string.Empty + user_data.user_id);
                    if (0 < user_data.user_id)
                    {
                        SingletonBase<NoahPartyManager>.Instance.SetGUID(user_data.user_id);
                    }
                }
            }
        }

        // ゲーム中のメニューから呼び出すメソッド群

        public IEnumerator Coroutine_OpenMultiPlay()
        {
          
            // Each Open method differs only in the display option handed to
            // Coroutine_ShowNoahPartyView.
            NoahPartyPlugin.NoahPartyDisplayOption npd = NoahPartyPlugin.NoahPartyDisplayOption.NOAH_PARTY_DISPLAY_OPTION_MULTIPLAY;
            yield return StartCoroutine(SingletonBase<NoahPartyManager>.Instance.Coroutine_ShowNoahPartyView(npd));
        }
        public IEnumerator Coroutine_OpenHiroba()
        {
              NoahPartyPlugin.NoahPartyDisplayOption npd = NoahPartyPlugin.NoahPartyDisplayOption.NOAH_PARTY_DISPLAY_OPTION_HIROBA;
            yield return StartCoroutine(SingletonBase<NoahPartyManager>.Instance.Coroutine_ShowNoahPartyView(npd));
        }
        public IEnumerator Coroutine_OpenInvite()
        {
            NoahPartyPlugin.NoahPartyDisplayOption npd = NoahPartyPlugin.NoahPartyDisplayOption.NOAH_PARTY_DISPLAY_OPTION_INVITE;
            yield return StartCoroutine(SingletonBase<NoahPartyManager>.Instance.Coroutine_ShowNoahPartyView(npd));
        }
        public IEnumerator Coroutine_OpenMyRoom()
        {
          
            NoahPartyPlugin.NoahPartyDisplayOption npd = NoahPartyPlugin.NoahPartyDisplayOption.NOAH_PARTY_DISPLAY_OPTION_MYROOM;
            yield return StartCoroutine(SingletonBase<NoahPartyManager>.Instance.Coroutine_ShowNoahPartyView(npd));
        }
        public IEnumerator Coroutine_OpenQuickPlay()
        {
            NoahPartyPlugin.NoahPartyDisplayOption npd = NoahPartyPlugin.NoahPartyDisplayOption.NOAH_PARTY_DISPLAY_OPTION_QUICKPLAY;
            yield return StartCoroutine(SingletonBase<NoahPartyManager>.Instance.Coroutine_ShowNoahPartyView(npd));
        }

        /// <summary>
        /// Unlike the view openers, this agrees to the terms directly without showing the
        /// introduction dialog, then reports the party ID and flags to the game server.
        /// </summary>
        public IEnumerator Coroutine_LoginAndAgreedAgreement( bool in_isShowIndicator = true )
        {
            // Signs in again when the profile has never loaded (for example after a takeover) even
            // if the SDK is ready.
            if(m_is_party_profile_loaded == false || isNoahReady == false)
            {
                yield return StartCoroutine(Coroutine_NoahSignin(in_isShowIndicator));
            }

            if (isNoahReady)
            {
				if (HasAgreedAgreement() == false)
				{
					hasAgreedIntroduction = true;
					yield return StartCoroutine(Coroutine_AgreeToTerms());
				}
				else
				{
					hasAgreedIntroduction = true;
                }
			    yield return StartCoroutine(Coroutine_SetPartyID(in_isShowIndicator));
            }
            yield return null;
        }

        /// <summary>
        /// Signs in when needed; if the terms are not agreed, the view opens only when the user
        /// accepts the introduction dialog.
        /// </summary>
        public IEnumerator Coroutine_ShowNoahPartyView(NoahPartyPlugin.NoahPartyDisplayOption npd)
        {
            if (isNoahReady == false)
            {
                yield return StartCoroutine(Coroutine_NoahSignin(true));
            }

            if (isNoahReady)
            {
                if (HasAgreedAgreement() == false)
				{
                    // Reset before the dialog so that a declined or closed dialog keeps the view
                    // from opening.
                    hasAgreedIntroduction = false;
                    yield return StartCoroutine(show_party_introduction());
				}
				else
				{
	                hasAgreedIntroduction = true;
                }
			
                if( hasAgreedIntroduction )
				{
	               	m_is_open_party_view = true;
                    DebugInfo("m_is_open_party_view", m_is_open_party_view.ToString());
                    NoahParty.Instance.ShowNoahPartyView(npd, null);
        	    }
            }
            yield return null;
        }
        
        /// <summary>
        /// Signs in without an indicator and starts the SDK's web account login; no terms check is
        /// made on this path.
        /// </summary>
        public IEnumerator Coroutine_ShowNoahPartyLogin()
        {
            if (isNoahReady == false)
            {
                yield return StartCoroutine(Coroutine_NoahSignin(false));
            }

            if (isNoahReady)
            {
                DebugInfo("WebAccountLogin Start", string.Empty);
                m_is_open_party_view = true;
                m_party_account_transfer_req = true;
                DebugInfo("m_party_account_transfer_req", m_party_account_transfer_req.ToString());
                NoahParty.Instance.WebAccountLogin();
                DebugInfo("m_is_open_party_view", m_is_open_party_view.ToString());
            }
            yield return null;
        }

        /// <summary>
        /// Goes through the same introduction gate as the views; the register page opens only when
        /// the profile says the account is not yet registered.
        /// </summary>
        public IEnumerator Coroutine_OpenRegisterAccount()
        {
            if (isNoahReady == false)
            {
                yield return StartCoroutine(Coroutine_NoahSignin(true));
            }
            if (isNoahReady)
			{
				if (HasAgreedAgreement() == false)
				{
					hasAgreedIntroduction = false;
					yield return StartCoroutine(show_party_introduction());
				}
				else
				{
					hasAgreedIntroduction = true;
                }

                if (hasAgreedIntroduction)
				{
	                m_is_open_party_view = true;
                    m_party_account_transfer_req = true;
                    if (m_is_registered_account == false)
					{
						NoahParty.Instance.WebAccountRegister();
					}
				}
            }
            yield return null;
        }

        public IEnumerator Coroutine_InviteFriend(NoahPartyPlugin.NoahPartyInviteType type)
        {
            // Calls the SDK directly with no readiness or sign-in check.
            NoahParty.Instance.SocialInvite(type);
            yield return null;
        }

        public IEnumerator Coroutine_AppImage()
        {
            // Uses its own flag so this wait cannot be ended by sign-in or terms callbacks; there
            // is no timeout.
            m_is_noah_communicating_appimage = true;
            NoahParty.Instance.RetrieveAppImage(AppImageCallback);
            while (m_is_noah_communicating_appimage == true)
            {
                yield return null;
            }
            yield return null;
        }

        /// <summary>
        /// Builds a "key = value" line per entry for debug output; on response code "0" it stores
        /// whichever of the invite and QR image URLs are present, and it clears the wait flag in
        /// every case.
        /// </summary>
        private void AppImageCallback(Hashtable hashtable)
        {
            string tmp = string.Empty;
            foreach (DictionaryEntry element in hashtable)
            {
                tmp += element.Key + " = " + element.Value + "\n";
            }
            DebugInfo("AppImageCallback", tmp);

            if (hashtable["response_code"].ToString() == "0")
            {
                if (hashtable["invite"] != null)
                {
                    m_invite_image_url = hashtable["invite"].ToString();
                }
                if (hashtable["qr_code"] != null)
                {
                    m_qr_code_url = hashtable["qr_code"].ToString();
                }
            }
            m_is_noah_communicating_appimage = false;
        }

        /// <summary>
        /// "0" is success; any other code fires ErrorOpenDelegate and shows a network error dialog
        /// whose callback clears the wait flag, leaving m_is_noah_logged_in false.
        /// </summary>
        private void NoahSigninCallBack(string arg)
        {
            DebugInfo("SigninCallBack", arg);
            if (arg == "0") // OK
            {
                DebugInfo("Signed in", arg);
                m_is_noah_logged_in = true;
                m_is_noah_communicating = false;
            }
            else 
            {
                DebugInfo("Retry", arg);
	            NetworkExceptionDialog.CALLER_ID retry_id = NetworkExceptionDialog.CALLER_ID.WEBACCESS_NOAH_PARTY;

            	if(ErrorOpenDelegate != null)
            		ErrorOpenDelegate();

                NetworkExceptionDialog.Request(retry_id, new NoahPartyException(arg), delegate()
                {
                    m_is_noah_communicating = false;
                }, null);
            }
        }

        /// <summary>
        /// Static event raised just before the sign-in error dialog opens; it is null when nobody
        /// has subscribed, which the caller checks.
        /// </summary>
        public static event System.Action ErrorOpenDelegate;

        /// <summary>
        /// Refreshes the profile, then syncs with the game server, then updates friends, in that
        /// order.
        /// </summary>
        private IEnumerator Coroutine_ClosePartyView(bool in_isShowIndicator)
        {
            yield return StartCoroutine(Coroutine_GetProfile(in_isShowIndicator));
            yield return StartCoroutine(Coroutine_AccountSyncCheck(in_isShowIndicator));
            yield return StartCoroutine(Coroutine_UpdatePartyFriend(in_isShowIndicator));
        }

        /// <summary>
        /// Waits for ProfileCallBack with a 25-second limit built by summing Time.deltaTime after
        /// each yielded frame, which at 60 frames per second is about 1500 frames. On timeout it
        /// stops waiting and sets m_sync_time_out_flg.
        /// </summary>
        private IEnumerator Coroutine_GetProfile(bool in_isShowIndicator)
        {
            float com_time = 0;
            m_is_noah_communicating_profile = true;
            show_indicator(true);
            NoahParty.Instance.RetrieveProfile(ProfileCallBack);
            // Cleared on each call so that an earlier timeout does not block the sync that follows
            // a successful profile load.
            m_sync_time_out_flg = false;
            while (m_is_noah_communicating_profile == true)
            {
                yield return null;
                com_time += Time.deltaTime;
                if (com_time > time_out_sec)
                {
                    // タイムアウトした場合
                    m_is_noah_communicating_profile = false;
                    m_sync_time_out_flg = true;
                }
            }
            show_indicator(false);
        }

        /// <summary>
        /// Stores the profile fields, derives the invite ID, and persists everything before
        /// releasing the waits. It also clears m_is_noah_communicating.
        /// </summary>
        private void ProfileCallBack(Hashtable hashtable)
        {
            m_is_noah_communicating = false;
            m_party_id = long.Parse(hashtable["noah_party_id"].ToString());
            m_nickname = hashtable["nickname"].ToString();
            m_is_registered_account = (bool)hashtable["is_registered_account"];
            m_has_agreed_agreement = (bool)hashtable["has_agreed_agreement"];
            // 文字列変換
            m_nickname = Util.purify_UTF8_3byte_over_characters(m_nickname, '?');
            m_invite_url = hashtable["invite_url"].ToString();
            // The invite ID is the `s` query parameter; for an invite URL ending in "?s=abc&k=1"
            // it becomes "abc".
            Dictionary<string, string> parameters = getUrlParameters(m_invite_url);
            m_invite_id = parameters["s"];
            SaveSetting();
            m_is_noah_communicating_profile = false;
            m_sync_time_out_flg = false;

            m_is_party_profile_loaded = true;
        }

        /// <summary>
        /// Runs only when the game is logged in and the profile did not time out. It reports the
        /// party ID, then renames the game user to the party nickname when the names differ and the
        /// nickname sync has completed.
        /// </summary>
        private IEnumerator Coroutine_AccountSyncCheck(bool in_isShowIndicator)
        {
            ///// noah連動チェック /////

            if (LoginManager.isLoggedIn && m_sync_time_out_flg == false)
            {
                yield return StartCoroutine(Coroutine_SetPartyID(in_isShowIndicator));
                if (m_name_sync_complete == true)
                {
                    Telrorex.Network.UserData user_data = PorthosComm.userData;
                    if (user_data != null && user_data.name.CompareTo(m_nickname) != 0)
                    {
                        yield return StartCoroutine(Coroutine_SetName(in_isShowIndicator));
                    }
                }
            }
        }

        /// <summary>
        /// The SDK hands over hiroba_id and rule_id as strings; they are parsed to long and int and
        /// forwarded so the game starts play from that hiroba.
        /// </summary>
        private void PlayCallBack(Hashtable hashtable)
        {
            string tmp = string.Empty;
            foreach (DictionaryEntry element in hashtable)
            {
                tmp += element.Key + " = " + element.Value + "\n";
            }
            DebugInfo("PlayCallBack", tmp);

            var hibba_id = long.Parse(hashtable["hiroba_id"] as String);
            var rule_id = int.Parse(hashtable["rule_id"] as String);

            DebugInfo("hiroba_id", string.Empty + hibba_id);
            DebugInfo("rule_id" , string.Empty + rule_id);

            PorthosHome.Instance.PlayFromHiroba(hibba_id, rule_id);
        }

        /// <summary>
        /// Marks the sync complete and persists it whatever result code arrives, which stops later
        /// sign-ins from pushing the nickname again.
        /// </summary>
        private void SetNicknameCallback(string arg)
        {
            DebugInfo("result", arg);
            m_is_noah_communicating = false;
            m_name_sync_complete = true;
            SaveSetting();
        }

        /// <summary>
        /// Sends the party ID and the three account flags as 0 or 1. A non-zero is_account_transfer
        /// in the response sets m_game_account_transfer_req, which is cleared again at the start
        /// and end, so it is true only while this coroutine runs.
        /// </summary>
        private IEnumerator Coroutine_SetPartyID(bool in_isShowIndicator)
        {
            SimServerComm comm = gameObject.AddComponent<SimServerComm>();
            comm.showIndicator = in_isShowIndicator;
            int is_registered_account = (m_is_registered_account ? 1 : 0);
            int is_registered_phoone_number = (m_is_registered_phoone_number ? 1 : 0);
            int has_agreed_agreement = (m_has_agreed_agreement ? 1 : 0);
            this.m_game_account_transfer_req = false;
            
            comm.RequestComm(Telrorex.Network.GameSetPartyIDRequest.Create(m_party_id, has_agreed_agreement, is_registered_account, is_registered_phoone_number),
                delegate(bool success, ServerWebResponse response)
                {
                    if (success)
                    {
                        Telrorex.Network.GameSetPartyIDResponse response_value = (response as Telrorex.Network.GameSetPartyIDResponse);
                        if (response_value != null && response_value.is_account_transfer != 0)
                        {
                            m_game_account_transfer_req = true;
                            DebugInfo("m_game_account_transfer_req", m_game_account_transfer_req.ToString());
                        }
                    }
                    else
                    {
                    }
                }, null, null);

            // 通信中に無限ループ
            while (comm.isCommunicating == true)
            {
                yield return null;
            }

         	if (comm.isSuccess )
			{
			}

            // Each request owns its SimServerComm component, which is removed once polling ends.
            GameObject.Destroy(comm);
            this.m_game_account_transfer_req = false;
        }

		/// <summary>
		/// Signs in, asks the SDK to take over the given party account, and waits for
		/// TakeOverCallback. Success shows a confirmation and returns to the title. Failure offers
		/// a retry, which recurses and signs in again.
		/// </summary>
		public IEnumerator PartyTakeOverAccount(long partyID, string passward)
		{
            yield return StartCoroutine(Coroutine_NoahSignin(true));

            // Reset before the call so the loop waits for this call's callback rather than an
            // earlier one.
            m_isTransfered = false;
            NoahParty.Instance.TakeOverAccount(partyID.ToString(), passward, TakeOverCallback);
            while (m_isTransfered == false) yield return null;

            if (m_isTransferSuccess)
            {
                // Forces a fresh sign-in and profile load on the next
                // Coroutine_LoginAndAgreedAgreement, since the account has changed.
                m_is_party_profile_loaded = false;

                //成功ダイアログ
                var handle = UiDialogFactory.OpenConfirmation("DIALOG_INFORMATION", "DIALOG_ACCOUNT_TRANSFER_SUCCESS", UiManager.ePanel.Front, false, false);
                yield return StartCoroutine(handle.WaitForResponse());

                //タイトルへ遷移
                HomeManager.ChangeTitle();
            }
            else
            {
                //失敗ダイアログ
                var handle = UiDialogFactory.OpenYesNo("DIALOG_INFORMATION", "PARTY_TAKEOVER_DIALOG_RETRY", "DIALOG_NO", "DIALOG_YES", UiManager.ePanel.Front, false);
                yield return StartCoroutine(handle.WaitForResponse());

                // Only a Yes result retries; any other result returns to the title.
                if (handle.Result == UiDialogHandle.eResult.Yes)
                {
                    //リトライ
                    yield return StartCoroutine(PartyTakeOverAccount(partyID, passward));
                }
                else
                {
                    //タイトルへ遷移
                    HomeManager.ChangeTitle();
                }
            }

			yield return null;
		}

		bool m_isTransfered = false;
		bool m_isTransferSuccess = false;
		/// <summary>
		/// Code "0" is success; the -1 assigned through transferedAccount also persists all
		/// settings. m_isTransfered is set last so the waiting coroutine sees the final result
		/// flag.
		/// </summary>
		private void TakeOverCallback(string arg)
		{
			if (int.Parse(arg) == 0)
			{
				SingletonBase<NoahPartyManager>.Instance.transferedAccount = -1;//アカウントプレート移行ロジック
				m_isTransferSuccess = true;
			}
			else
			{
				m_isTransferSuccess = false;
			}
			m_isTransfered = true;
		}

        /// <summary>
        /// Stores the server's friend response in PorthosComm.networkData; on failure nothing is
        /// stored.
        /// </summary>
        public IEnumerator Coroutine_UpdatePartyFriend(bool in_isShowIndicator)
        {
            SimServerComm comm = gameObject.AddComponent<SimServerComm>();
            comm.showIndicator = in_isShowIndicator;
            comm.RequestComm(Telrorex.Network.GameUpdatePartyFriendRequest.Create(),
                delegate(bool success, ServerWebResponse response)
                {
                    if (success)
                    {
                        //UpdatePartyFriendInfo
                        Telrorex.Network.GameUpdatePartyFriendResponse response_value = (response as Telrorex.Network.GameUpdatePartyFriendResponse);
                        if (response_value != null)
                        {
                            PorthosComm.networkData.Set(response_value);
                        }
                    }
                    else
                    {
                    }
                }, null, null);

            // 通信中に無限ループ
            while (comm.isCommunicating == true)
            {
                yield return null;
            }
         	if (comm.isSuccess )
			{
			}
            GameObject.Destroy(comm);
        }

        /// <summary>
        /// Sends the party nickname as the new game user name. On success it stores the response
        /// and opens a non-blocking dialog telling the user the name was overwritten.
        /// </summary>
        private IEnumerator Coroutine_SetName(bool in_isShowIndicator)
        {
            SimServerComm comm = gameObject.AddComponent<SimServerComm>();
            comm.showIndicator = in_isShowIndicator;
            comm.RequestComm(Telrorex.Network.GameUserRenameRequest.Create(this.m_nickname),
                delegate(bool success, ServerWebResponse response)
                {
                    if (success)
                    {
                        //名乗りの上書き
                        Telrorex.Network.GameUserRenameResponse response_value = (response as Telrorex.Network.GameUserRenameResponse);
                        if (response_value != null)
                        {
                            PorthosComm.networkData.Set(response_value);
                            // パーティ側アカウント設定を上書きするダイアログ
                            string message = string.Format(Localization.Get("MENU_PARTY_NAME_OVERWRITE_MSG"), m_nickname);
                            UiDialogFactory.OpenConfirmation("MENU_PARTY_NAME_OVERWRITE_TITLE", message, UiManager.ePanel.Middle, false, false);
                        }
                    }
                    else
                    {
                    }
                }, null, null);

            // 通信中に無限ループ
            while (comm.isCommunicating == true)
            {
                yield return null;
            }
            if (comm.isSuccess)
			{
			}
            GameObject.Destroy(comm);
        }

        /// <summary>
        /// Hands the stored party URL to the SDK and waits, with no timeout, for OpenURLCallBack.
        /// </summary>
        private IEnumerator Coroutine_PartyInvite(string urlScheme)
        {
            m_open_url_flg = false;
            NoahParty.Instance.OpenURL(urlScheme, OpenURLCallBack);
            while (m_open_url_flg == false)
            {
                yield return null;
            }
        }

        private void OpenURLCallBack(string code)
        {
            m_open_url_flg = true;
            DebugInfo("OpenURLCallBack", code);
        }
        
        /// <summary>
        /// Sends the invite `u` and `v` values to the game server; the response handler clears both
        /// whether or not the request succeeded, so the same invite is not sent twice.
        /// </summary>
        private IEnumerator Coroutine_Invite( bool in_isShowIndicator )
		{
			bool is_success = false;
            SimServerComm comm = gameObject.AddComponent<SimServerComm>();
            comm.showIndicator = in_isShowIndicator;
            comm.RequestComm(Telrorex.Network.GamePartyInviteRequest.Create(m_invite_u, m_invite_v),
                delegate(bool success, ServerWebResponse response)
                {
                    if (success)
                    {
                        Telrorex.Network.GamePartyInviteResponse response_value = (response as Telrorex.Network.GamePartyInviteResponse);
                        if (response_value != null)
                        {
                            is_success = true;
                        }
                    }
                    else
                    {
                    }

                    m_invite_u = null;
                    m_invite_v = null;

                }, null, null);

            // 通信中に無限ループ
            while (comm.isCommunicating == true)
            {
                yield return null;
            }
         	if (comm.isSuccess )
			{
			}
			if (is_success)
			{
			}
            GameObject.Destroy(comm);
        }

        private IEnumerator Coroutine_UpdateStatus(bool in_isShowIndicator)
        {
            if(in_isShowIndicator)
            {
                show_indicator(true);
            }
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1.0f));
            CheckURLScheme();
            if (in_isShowIndicator)
            {
                show_indicator(false);
            }

            if (LoginManager.isLoggedIn && (m_invite_u != null && m_invite_v != null))
            {
                yield return StartCoroutine(Coroutine_PartyInvite(m_open_url));
                // Started rather than yielded, so InitializeBanner runs while the invite request
                // is still in flight.
                StartCoroutine(Coroutine_Invite(in_isShowIndicator));
            }
            
            PorthosHome.InitializeBanner();
        }

        void CheckURLScheme()
        {
            while (true)
            {
                string party_url = (TALVORA.Common.Singleton<global::AtomManager>.Instance as global::AtomManagerTrois).GetURLSchemeByKeyword("party://");
                if (party_url != null)
                {
                    DebugInfo("party_url", party_url);
                    m_open_url = party_url;
                    TALVORA.Common.Singleton<global::AtomManager>.Instance.EraseURLScheme(party_url);

                    Dictionary<string, string> parameters = getUrlParameters(party_url);
                    string t = parameters["t"];
                    // An auth URL stores a non-empty `v` as vCode and raises the transfer-start
                    // request; for example `?t=invite&u=1&v=2` instead stores "1" and "2" as the
                    // invite values.
                    if (t.CompareTo("auth") == 0)
                    {
                        DebugInfo("t", "auth");
                        string v = parameters["v"];
                        if (v != null && v.Length > 0)
                        {
                            vCode = v;
                            DebugInfo("v", vCode);
                        }
                        m_party_account_transfer_start_req = true;
                        DebugInfo("m_party_account_transfer_start_req", m_party_account_transfer_start_req.ToString());
                    }
                    else if (t.CompareTo("invite") == 0)
                    {
                        DebugInfo("t", "invite");
                        m_invite_u = parameters["u"];
                        m_invite_v = parameters["v"];
                    }
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Splits the URL on '?' and requires exactly two parts; otherwise it returns an empty
        /// dictionary. Pairs are split on '&amp;' and at the first '=' only, so
        /// "a?x=1&amp;y=b=c&amp;z" gives x="1" and y="b=c". "z" has no '=' and is dropped, and a
        /// repeated key keeps its last value.
        /// </summary>
        private Dictionary<string, string> getUrlParameters(string url)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();

            string[] urlSplitParam = url.Split('?');
            if (urlSplitParam.Length != 2)
            {
                // 不適切なURL
                return dict;
            }

            string key_vals = urlSplitParam[1];
            string[] paramList = key_vals.Split('&');
            foreach (string param in paramList)
            {
                string[] keyVal = param.Split(new char[] { '=' }, 2);
                if (keyVal.Length == 2)
                {
                    dict[keyVal[0]] = keyVal[1];
                }
            }

            return dict;
        }
        string m_qr_code_url = string.Empty;
        string m_invite_image_url = string.Empty;

		private string m_open_url = string.Empty;
		private bool m_open_url_flg = false;

        private bool m_is_noah_communicating_appimage = false;

        /// <summary>
        /// On resume (pauseStatus false), and only while the home or puzzle tutorial manager
        /// exists, reruns Coroutine_UpdateStatus to pick up URL schemes.
        /// </summary>
        void OnApplicationPause( bool pauseStatus )
        {
            if(pauseStatus == false)
            {
                if (SingletonBase<HomeManager>.Exists || SingletonBase<PuzzleTutorialManager>.Exists)
                {
                    DebugInfo("OnApplicationPause", string.Empty);
                    StartCoroutine(Coroutine_UpdateStatus(is_show_indicator));
                }
            }
        }

        /// <summary>
        /// Registered as the SDK close callback during sign-in; it reruns the status update when
        /// the party view closes.
        /// </summary>
        void CloseCallback()
        {
            DebugInfo("PartyClose", string.Empty);
            StartCoroutine(Coroutine_UpdateStatus(is_show_indicator));
        }

        /// <summary>
        /// When is_show_indicator is false, neither turning on nor turning off the indicator
        /// reaches SystemFunction.
        /// </summary>
        private void show_indicator( bool in_onoff )
        {
            if (is_show_indicator)
            {
                SystemFunction.ShowIndicator(in_onoff);
            }
        }
        void DebugInfo(string tag, string result)
        {
        }
        private bool m_is_noah_communicating_profile = false;

        /// <summary>
        /// Only a Yes result sets hasAgreedIntroduction and runs the terms agreement; any other
        /// result leaves the flag as the caller set it, which is false.
        /// </summary>
        private IEnumerator show_party_introduction()
        {
            UiDialogHandle handle = UiManager.CreateDialog(m_introductionPrefab, UiManager.ePanel.Middle, true, null, null);
            yield return StartCoroutine(handle.WaitForResponse());

            if (handle.Result == UiDialogHandle.eResult.Yes)
            {
               hasAgreedIntroduction = true;
               yield return StartCoroutine(Coroutine_AgreeToTerms());
            }
        }
        
		/// <summary>
		/// Waits, with no timeout, on the shared m_is_noah_communicating flag, which AgreeCallback
		/// clears.
		/// </summary>
		private IEnumerator Coroutine_AgreeToTerms()
		{
			m_is_noah_communicating = true;
			NoahParty.Instance.AgreeToTerms(AgreeCallback);
			DebugInfo("AgreeToTerms", "Start");

			show_indicator(true);

			while (m_is_noah_communicating == true)
			{
				yield return null;
			}
			show_indicator(false);
		}

		/// <summary>
		/// Marks the terms as agreed whatever code arrives; the flag is not saved here and is
		/// persisted only by the next SaveSetting call.
		/// </summary>
		private void AgreeCallback(String arg)
		{
			DebugInfo("AgreeCallback", arg);
			m_is_noah_communicating = false;
			m_has_agreed_agreement = true;
		}
    }
}
