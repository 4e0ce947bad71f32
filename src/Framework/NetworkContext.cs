/*
 * Exposes network settings as static members read from a NetworkContextObject asset that is loaded
 * once from Resources, and the singleton's awake triggers that load. Load also copies the asset's
 * retail server, default proxy and default network mode into static fields of
 * NetworkContextObject, which networkMode reads and writes. Most URL and timeout getters read the
 * cached asset without calling Load, so they need it to have run first. baseURL and assetURL
 * accept a runtime override.
 */
using UnityEngine;

namespace Framework
{
	public class NetworkContext : SingletonBase<NetworkContext>
	{
		#region static field

		private const string prefPrevURL = "PREV_URL";
		private const string prefPrevPROXY = "PREV_PROXY";
		private const string prefPrevMODE = "PREV_MODE";
		private const string prefsBackupPrefix = "backupID";
		private const string prefDisableAB = "PREV_AB";
		private const string prefDisableNOAH = "PREV_NOAH";

		public const string prefsAccountID = "account_id";
		static NetworkContextObject _object;
		private static string _baseURL;
		private static string _assetURL;

		public static bool assetBundleOnline = true;

		public static bool noahOnline = true;

		#endregion

		#region MonoBehaviourイベント

		/// <summary>初期化</summary>
		protected override void OnSingletonAwake()
		{
			Load();
		}
		#endregion

		#region static method

		static void Load()
		{
			// Loads only while nothing is cached: comparing a Unity object with false is true for
			// null or destroyed objects, so later calls return at once.
			if (_object == false)
			{
				_object = Resources.Load<NetworkContextObject>("ScriptableObjects/NetworkContextObject");

				// obj calls Load again, but _object is already set by then, so that call returns
				// without reloading.
				NetworkContextObject.selectedServer = obj.retailServer;
				NetworkContextObject.selectedProxy = obj.defaultSelectedProxy;
				NetworkContextObject.networkMode = obj.defaultNetworkMode;
			}
		}

		public static void ReloadId( string currentUrl, string nextUrl ) { }

		public static void SavePrefs(){}

		static void BoolToPrefsKey( string key, bool val )
		{
			// Only the presence of the key carries the value: true writes an int 0 and false
			// deletes the key, so the stored number itself means nothing.
			if ( val )
			{
				PlayerPrefs.SetInt( key, 0);
			}
			else {
				if ( PlayerPrefs.HasKey(key ) )
				{
					PlayerPrefs.DeleteKey(key);
				}
			}
		}

		#endregion
		#region フィールド

		/// <summary>サーバールートURL</summary>
		public static string rootURL
		{
			get { return _object.server.rootURL; }
			set {
				Load();
				_object.server.rootURL = value;
			}
		}
		
		public static NetworkContextObject obj
		{
			get {
				Load();
				return _object;
			}
		}
			
		public static string commonURL
		{
			get { return _object.server.commonURL; }
		}


		public static string baseURL
		{
			get {
				// A non-empty runtime value wins over the asset; setting null or empty falls back
				// to the asset again.
				if ( !string.IsNullOrEmpty( _baseURL ) )
				{
					return _baseURL;
				}
				return _object.server.baseURL;
			}
			set {
				_baseURL = value;
			}
		}

		public static string auctionURL
		{
			get { return _object.server.auctionURL; }
		}

		public static string chatURL
		{
			get { return _object.server.chatURL; }
		}

		public static string assetURL
		{
			get {
				if ( !string.IsNullOrEmpty( _assetURL ) )
				{
					return _assetURL;
				}
				return _object.server.assetURL; 
			}
			set {
				_assetURL = value;
			}
		}

		public static string noticeWebURL
		{
			get { return _object.server.noticeWebURL; }
		}

		public static string helpWebURL
		{
			get { return _object.server.helpWebURL; }
		}

		public static string gcPediaMsURL
		{
			get { return _object.server.gcPediaMsURL; }
		}

		public static string gcPediaPlURL
		{
			get { return _object.server.gcPediaPlURL; }
		}

		public static string authUser
		{
			get { return _object.server.authUser; }
		}

		public static string authPassword
		{
			get { return _object.server.authPassword; }
		}

		public static int timeoutMsec
		{
			get { return _object.timeoutMsec; }
		}

		public static float timeoutSec
		{
			// Converts milliseconds to seconds, e.g. 30000 ms gives 30 s.
			get { return _object.timeoutMsec * 0.001f; }
		}

		public static bool expect100ContinueFlg
		{
			get { return _object.expect100ContinueFlg; }
		}

		public static bool disableHttps
		{
			get { return _object.server.disableHttps; }
		}

		public static long rebootTime
		{
			get { return _object.rebootTime; }
		}

		public static eNETWORKMODE networkMode
		{
			get {
				Load();
				return NetworkContextObject.networkMode;
			}
			set {
				Load();
				NetworkContextObject.networkMode = value;
			}
		}

		public static void SetDefaultNetworkMode(eNETWORKMODE mode)
		{
			Load();
			_object.defaultNetworkMode = mode;
		}

		public static bool isStreamingAssetBundle
		{
			get {
				Load();
				// Bundles count as streaming when asset bundles are switched off or the mode is
				// OFFLINE.
				return ( assetBundleOnline == false || networkMode == eNETWORKMODE.OFFLINE );
			}
		}

		public static bool isNoahOnline
		{
			// True only in NORMAL mode with noahOnline set; any other mode gives false.
			get { return ( networkMode == eNETWORKMODE.NORMAL && noahOnline == true ); }
		}

		public static int iTunuesID
		{
			get { return _object.iTunes_ID; }
		}

		#endregion

		#region public method

		/// <summary>認証情報変更</summary>
		/// <param name="stUser">認証ユーザ名</param>
		/// <param name="stPassword">認証パスワード</param>
		public static void setAuthInfo(string stUser, string stPassword)
		{
			_object.server.authUser = stUser;
			_object.server.authPassword = stPassword;
		}

		#endregion
	}
}
