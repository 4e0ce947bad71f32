/*
 * Tracks whether the device has a registered account and whether login succeeded, and runs the
 * registration and login requests. A stored login account marks the device as registered at awake.
 * BeginRegister clears that flag and sets it again only when the server returns an account ID,
 * which it saves. BeginLogin clears the logged-in flag, sends the login request and sets the flag
 * from the reply; on success it stores the inquiry ID and hands the response to the shared network
 * data. Both requests prepare a UUID if none exists, then poll the comm component until it
 * finishes and destroy it.
 */
using System.Collections;

namespace Telrorex
{
	public class LoginManager : Framework.SingletonBase<LoginManager>
	{
		public const int c_maxNameLength = 12;

		private const string c_keyInquiryID = "inquiry_id";

		private bool m_isLoggedIn;
		private bool m_isReg;
		private bool m_success;

		public static string accountID { get{ return Framework.SaveContext.loginAccount; } }

		public static string inquiryID
		{
			// Returns null when no inquiry ID has been saved yet.
			get{ return UnityEngine.PlayerPrefs.GetString(c_keyInquiryID, null); }
			set
			{
				// Save writes the prefs to disk right away rather than waiting for a normal exit.
				UnityEngine.PlayerPrefs.SetString( c_keyInquiryID, value );
				UnityEngine.PlayerPrefs.Save();
			}
		}

		public static bool isLoggedIn
		{
			get { return Instance.m_isLoggedIn; }
		}

		public static bool isReg
		{
			get { return Instance.m_isReg; }
		}

		public static bool success
		{
			get { return Instance.m_success; }
		}

		protected override void OnSingletonAwake()
		{
			if( string.IsNullOrEmpty(accountID) )
			{
				m_isReg = false;
			}
			else
			{
				m_isReg = true;
			}
		}
		void Start()
		{
		}

		void Update()
		{
		}
		protected override void OnSingletonDestroy()
		{
		}

		public IEnumerator BeginLogin( string account_id, bool isShowIndicator, bool isJBDetected )
		{
			if( !m_isReg )
			{
			}

			m_isLoggedIn = false;

			// Callers should wait on this coroutine and then read isLoggedIn, which is false after
			// any failure, including a response of the wrong type.
			yield return StartCoroutine(request_login( account_id, isShowIndicator, isJBDetected ));
		}

		public static void ResetLogin()
		{
			Instance.m_isLoggedIn = false;
		}

		public IEnumerator BeginRegister( string in_name )
		{
			// Clearing the flag first means isReg reads false while the request runs, and stays
			// false if the request fails.
			m_isReg = false;

			yield return StartCoroutine(request_registration( in_name ));
		}

		IEnumerator request_registration( string in_name )
		{
			var comm = gameObject.AddComponent<Framework.SimServerComm>();
			string noah_id_str = SysNoahFacade.NoahID;
			if( noah_id_str == null )
				noah_id_str = string.Empty;

			string device_id = UnityEngine.SystemInfo.deviceModel;
			// Every platform other than Android, the editor included, is sent as iOS.
			int platform = (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android) ? Framework.CommonDef.PLATFORM_ANDROID : Framework.CommonDef.PLATFORM_IOS;

			// The route is 0 by default and 2 when the SysNoahFacade singleton exists and its
			// commit result is SYS_SUCCESS.
			int register_route = 0;
			if( TALVORA.Common.Singleton<SysNoahFacade>.Instance != null && TALVORA.Common.Singleton<SysNoahFacade>.Instance.CommitResultState == NoahUnity.Noah.ResultState.SYS_SUCCESS )
			{
				register_route = 2;
			}
			// The request below reads SaveContext.uuid, so an empty UUID must be prepared before
			// the request is built.
			if( string.IsNullOrEmpty(Framework.SaveContext.uuid) )
			{
				yield return StartCoroutine( Framework.SaveContext.PrepareUUID() );
			}
			comm.RequestComm
				(
					Network.GameRegistAccountRequest.Create(in_name, Framework.SaveContext.uuid, noah_id_str, device_id, platform, register_route),
					delegate(bool success, Framework.ServerWebResponse response)
					{
						if( success )
						{
							var result = response as Network.GameRegistAccountResponse;
							if( result != null )
							{
								var _account_id = result.account_id;
								Framework.SaveContext.loginAccount = _account_id;
								PorthosComm.userData.name = in_name;
								m_isReg = true;

								// Flushes player prefs after the new account ID has been handed to
								// SaveContext.
								UnityEngine.PlayerPrefs.Save();
							}
							else
							{
							}
						}
						else
						{
						}
					}
				);

			while( comm.isCommunicating == true )
			{
				yield return null;
			}
			UnityEngine.Object.Destroy( comm );
		}

		IEnumerator request_login( string in_tryID, bool in_isShowIndicator, bool in_isJBDetected )
		{
			(InAppPurchaseInitSequence.Instance as InAppPurchaseInitSequenceTrois).RequestInitialize();

			var comm = gameObject.AddComponent<Framework.SimServerComm>();
			comm.showIndicator = in_isShowIndicator;
			string noah_id_str = SysNoahFacade.NoahID;
			if( noah_id_str == null )
				noah_id_str = string.Empty;

			string device_id = UnityEngine.SystemInfo.deviceModel;
			string check_code = Framework.BuildTime.BUILD_VERSION;
			if( string.IsNullOrEmpty(Framework.SaveContext.uuid) )
			{
				yield return StartCoroutine( Framework.SaveContext.PrepareUUID() );
			}
			// The detection flag goes out as 1 or 0, and the build version is sent as the check
			// code.
			comm.RequestComm
				(
					Network.GameLoginRequest.Create(in_tryID, Framework.SaveContext.uuid, noah_id_str, device_id, check_code, Framework.ABD.serverDataDirectory, in_isJBDetected ? 1 : 0 ),
					delegate(bool success, Framework.ServerWebResponse response)
					{
						if( success )
						{
							var result = response as Network.GameLoginResponse;
							if( result != null )
							{
								inquiryID = result.inquiry_id;
								m_isLoggedIn = true;
								PorthosComm.networkData.Set( result );
							}
							else
							{
								m_isLoggedIn = false;
							}
						}
						else
						{
							m_isLoggedIn = false;
						}
					}
				);

			// Polling keeps the coroutine alive until the comm stops communicating, so a caller
			// that yields on BeginLogin reads the flag afterwards.
			while( comm.isCommunicating == true )
			{
				yield return null;
			}
			UnityEngine.Object.Destroy( comm );
		}
	}
}
