// Stand-in for the NOAH Party SDK (NoahUnity.NoahParty, NoahPartyPlugin): no network or web views; one local party
// account; every call succeeds and answers its callback at once. A party web view closes as soon as it opens.
using System;
using System.Collections;
using UnityEngine;

namespace NoahUnity.NoahPartyPlugin
{
	public enum NoahPartyInviteType { Twitter, Line, Facebook, Sms, Email }
}

// The game names this class both as NoahPartyPlugin.X (with `using NoahUnity;`) and, in one file, as the namespace
// `using NoahUnity.NoahPartyPlugin;`; a class and a namespace cannot share one full name, so the class sits in the
// global namespace and its NoahPartyInviteType takes the namespace's enum by implicit conversion.
public class NoahPartyPlugin
{
	public delegate void PlayCallback(Hashtable parameters);
	public delegate void CloseCallback();

	public enum NoahPartyDisplayOption
	{
		NOAH_PARTY_DISPLAY_OPTION_HIROBA,
		NOAH_PARTY_DISPLAY_OPTION_INVITE,
		NOAH_PARTY_DISPLAY_OPTION_MULTIPLAY,
		NOAH_PARTY_DISPLAY_OPTION_MYROOM,
		NOAH_PARTY_DISPLAY_OPTION_QUICKPLAY,
	}

	public struct NoahPartyInviteType
	{
		public NoahUnity.NoahPartyPlugin.NoahPartyInviteType value;

		public static implicit operator NoahPartyInviteType(NoahUnity.NoahPartyPlugin.NoahPartyInviteType v)
		{
			return new NoahPartyInviteType { value = v };
		}
	}
}

namespace NoahUnity
{
	public class NoahParty
	{
		const string Ok = "0";
		const string NotSetUp = "1";

		static NoahParty s_instance;
		public static NoahParty Instance { get { return s_instance ?? (s_instance = new NoahParty()); } }

		public global::NoahPartyPlugin.PlayCallback playCallback;
		public global::NoahPartyPlugin.CloseCallback closeCallback;

		string m_appId;
		bool m_signedIn;
		long m_partyId;
		string m_nickname = string.Empty;
		string m_guid;
		string m_userName;
		bool m_agreed;

		public string GetSDKVersion() { return "1.0.0"; }
		public void Setup(string appId, string appKey, string gameCode) { m_appId = appId; }
		public bool IsReady() { return m_signedIn; }
		public void Signout() { m_signedIn = false; }

		public void Signin(Action<string> callback)
		{
			if (m_appId == null) { callback(NotSetUp); return; }
			if (m_partyId == 0) m_partyId = 100000000L + new System.Random().Next(900000000);
			m_signedIn = true;
			callback(Ok);
		}

		public void SetGUID(string guid) { m_guid = guid; }
		public void SetGameUserName(string name) { m_userName = name; }

		public void SetPartyNickname(string nickname, Action<string> callback)
		{
			m_nickname = nickname;
			callback(Ok);
		}

		public void RetrieveProfile(Action<Hashtable> callback)
		{
			var h = new Hashtable();
			h["noah_party_id"] = m_partyId.ToString();
			h["nickname"] = m_nickname;
			h["is_registered_account"] = false;
			h["has_agreed_agreement"] = m_agreed;
			h["invite_url"] = "https://party.noah.invalid/invite?s=" + m_partyId;
			callback(h);
		}

		public void RetrieveAppImage(Action<Hashtable> callback)
		{
			var h = new Hashtable();
			h["response_code"] = Ok;
			callback(h);
		}

		public void AgreeToTerms(Action<string> callback)
		{
			m_agreed = true;
			callback(Ok);
		}

		public void TakeOverAccount(string partyId, string password, Action<string> callback)
		{
			m_partyId = long.Parse(partyId);
			callback(Ok);
		}

		public void OpenURL(string url, Action<string> callback)
		{
			Debug.Log("NoahParty: open " + url);
			callback(Ok);
		}

		public void SocialInvite(global::NoahPartyPlugin.NoahPartyInviteType type)
		{
			Debug.Log("NoahParty: invite by " + type.value + " as " + (m_userName ?? m_guid));
		}

		public void ShowNoahPartyView(global::NoahPartyPlugin.NoahPartyDisplayOption option, string parameters) { OpenView(option.ToString()); }
		public void WebAccountLogin() { OpenView("account login"); }
		public void WebAccountRegister() { OpenView("account register"); }

		void OpenView(string what)
		{
			Debug.Log("NoahParty: view " + what + " opened and closed");
			if (closeCallback != null) closeCallback();
		}
	}
}
