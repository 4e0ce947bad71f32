/*
 * Runs one HTTP exchange at a time for one server type, driven by a per-frame phase machine. A
 * caller hands a request in through Receive. Update then waits out the access wait time, starts
 * the WebGet coroutine, and watches the HTTP phase that the coroutine sets until it reaches
 * Complete or Error. WebGet builds a GET with query parameters for plain URLs or a POST for https
 * ones, adds user agent, cookies and Basic auth, and polls until the response arrives. When it
 * finishes, Update copies the body, headers or exception back onto the request and returns to
 * Listen, and instances register per server type in a static table read by Instance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Framework.Extension;

namespace Framework
{
	public class ServerWebAccessControl : MonoBehaviour
	{
		/// <summary>
		/// 更新フェーズ
		/// </summary>
		public enum Phase
		{
			/// <summary>
			/// Idle; Update moves on as soon as Receive has stored a request.
			/// </summary>
			Listen,
			/// <summary>
			/// リクエスト待機中
			/// </summary>
			RequestWait,
			/// <summary>
			/// リクエスト要求受付中
			/// </summary>
			Request,
			/// <summary>
			/// リクエスト要求完了
			/// </summary>
			Requested,
			/// <summary>
			/// レスポンス処理待ち
			/// </summary>
			Wait,
			/// <summary>
			/// 受取 → レスポンス受取完了
			/// </summary>
			Done,
			/// <summary>
			/// 受取 → レスポンスエラー
			/// </summary>
			Error,
			
			MAX,
		}
		private Phase	ePhase;

		public Phase phase{ get{ return ePhase; } }


		/// <summary>
		/// HTTP リクエスト時の更新フェーズ
		/// </summary>
		public enum HTTPPhase
		{
			Listen,
			Busy,
			Done,
			/// <summary>
			/// Set only after a 200 OK body is decoded; Done is passed through on the way, and any
			/// other status ends in Error.
			/// </summary>
			Complete,
			Error,
			
			MAX,
		}
		private HTTPPhase		eHTTPPhase;

		public HTTPPhase phaseHTTP{ get{ return eHTTPPhase; } }

		/// <summary>
		/// サーバーのタイプ
		/// </summary>
		public SERVER_TYPE ServerType { get; set; }
		
		public class ConfigParam
		{
			/// <summary>
			/// Web API をパラメータのデータを暗号化するかどうか
			/// </summary>
			public bool encryptParam;
			/// <summary>
			/// 接続用のユーザーエージェント
			/// </summary>
			public string stUserAgent;
		}
		/// <summary>
		/// サーバー設定
		/// </summary>
		public ConfigParam Config { get; set; }
		
		private const string LOG_LABEL = "ServerWebAccessControl";
		
		/// <summary>
		/// Web リクエスト用の情報
		/// </summary>
		private ServerWebRequest oWebRequest = null;
		/// <summary>
		/// The live HTTP request built by WebGet, held so abort can cancel it; it is set back to
		/// null whenever WebGet ends.
		/// </summary>
		private HTTP.Request oRequest = null;
		/// <summary>
		/// リクエストのレスポンスで返ってきた Header のデータ
		/// </summary>
		private Dictionary<string, string> oWebHeaderCollection = null;
		/// <summary>
		/// レスポンスを解析して取り出した Cookie データ
		/// </summary>
		private CookieCollection oCookieCollection = null;

		/// <summary>
		/// リクエスト時に送り返ってきた HTTPStatusCode
		/// </summary>
		private HttpStatusCode	oHttpStatusCode = HttpStatusCode.OK;

		/// <summary>
		/// Http通信時に発生した例外
		/// </summary>
		private Exception	stException;
		/// <summary>
		/// UTF-8 body of the last 200 OK response, copied onto the request in the Done phase.
		/// </summary>
		private string		stReturn;

		/// <summary>
		/// 処理中のリクエスト
		/// </summary>
		public ServerWebRequest CurrentRequest { get { return oWebRequest; } }

		/// <summary>
		/// リクエストを送るまでの時間
		/// </summary>
		/// <param name="time"></param>
		public void SetAccessWaitTime(int time)
		{
			// The value is divided by 30 and compared in Update with accumulated unscaled seconds,
			// so 60 gives a 2.0 s pause before the next send; a negative value keeps the old wait
			// but still restarts the count.
			if (time >= 0) {
				m_accessWaitTime = time / 30.0f;
			}
			m_accessWaitCount = 0;
		}
		protected float m_accessWaitTime = 0.0f;
		protected float m_accessWaitCount = 0.0f;

		/// <summary>
		/// タイムアウトが発生したか
		/// </summary>
		private bool m_TimeoutFlg = false;
		private bool TimeoutFlg
		{
			get { return m_TimeoutFlg; }
			set { m_TimeoutFlg = value; }
		}

		void Awake()
		{
			// Makes System.Net requests use the system proxy settings.
			IWebProxy proxy = WebRequest.GetSystemWebProxy();
			WebRequest.DefaultWebProxy = proxy;
		}

		void Start()
		{
			ePhase = Phase.Listen;
			eHTTPPhase = HTTPPhase.Listen;
		}
		
		void Update()
		{
			switch (ePhase) {
			case Phase.Listen:
			{
				if (oWebRequest != null)
				{
					ePhase = Phase.RequestWait;
					m_accessWaitCount = 0;
				}
				break;
			}
			case Phase.RequestWait:
			{
				// Counts real time, ignoring Time.timeScale, so a zero time scale does not hold
				// the request back.
				m_accessWaitCount += Time.unscaledDeltaTime;
				if (m_accessWaitCount >= m_accessWaitTime) {
					// Clears leftovers of the previous exchange before a new one starts, so Wait
					// does not see a stale exception or timeout.
					stException = null;
					m_TimeoutFlg = false;
					ePhase = Phase.Request;
				}
				break;
			}
			case Phase.Request:
			{
				// Started by name so that abort can stop it with StopCoroutine using the same
				// name.
				m_RequestCoroutineName = "WebGet";
				StartCoroutine( m_RequestCoroutineName, oWebRequest );
				ePhase = Phase.Requested;
				break;
			}
			case Phase.Requested:
			{
				// WebGet leaves Listen only after Send (Busy) or a setup failure (Error), so this
				// waits for the coroutine's first step.
				if (eHTTPPhase != HTTPPhase.Listen) {
					ePhase = Phase.Wait;
				}
				break;
			}
			case Phase.Wait:
			{
				// A recorded exception wins over the HTTP phase; Busy and Done just keep waiting.
				if (stException != null)
				{
					ePhase = Phase.Error;
				}
				else if (eHTTPPhase == HTTPPhase.Complete)
				{
					ePhase = Phase.Done;
				}
				break;
			}
			case Phase.Done:
			{
				// Hands the result to the request's owner; the header table is a fresh copy, so
				// later responses do not change it.
				oWebRequest.isDone = true;
				oWebRequest.Exception = null;
				oWebRequest.stReturn = stReturn;
				oWebRequest.dcResponseHeader = new Dictionary<string, string>();
				if ( oWebHeaderCollection != null ) {
					foreach ( string strKyName in oWebHeaderCollection.Keys)
					{
						oWebRequest.dcResponseHeader[strKyName] = oWebHeaderCollection[strKyName];
					}
				}
				// Releasing the request here is what lets receive accept the next one.
				oWebRequest = null;
				ePhase = Phase.Listen;
				eHTTPPhase = HTTPPhase.Listen;
				break;
			}
			case Phase.Error:
			{
				if (oWebRequest != null) {
					if (stException != null) {
						oWebRequest.Exception = stException;
					} else {
						// Fallback for reaching Error without a recorded exception.
						oWebRequest.Exception = new Exception("error");
					}
					oWebRequest = null;
				}
				ePhase = Phase.Listen;
				eHTTPPhase = HTTPPhase.Listen;
				break;
			}
			}
		}

		/// <summary>
		/// オブジェクトを破棄する時にインスタンスの参照 を 解放する
		/// </summary>
		void OnDestroy()
		{
			// Leaves the key in place with a null value, so Instance can return null for a type
			// that was registered, and a later Init for that type still destroys its object.
			if (instanceDic.ContainsKey(ServerType) && instanceDic[ServerType] == this)
			{
				instanceDic[ServerType] = null;
			}
		}
		
		/// <summary>
		/// インスタンスを取得する
		/// </summary>
		/// <param name="serverType"></param>
		/// <returns></returns>
		private static Dictionary<SERVER_TYPE, ServerWebAccessControl> instanceDic = new Dictionary<SERVER_TYPE, ServerWebAccessControl>();
		public static ServerWebAccessControl Instance(SERVER_TYPE serverType)
		{
			if (!instanceDic.ContainsKey(serverType))
			{
				return null;
			}
			
			return instanceDic[serverType];
		}
		
		/// <summary>
		/// 初期化を行います
		/// </summary>
		/// <returns>The initialize.</returns>
		/// <param name="serverType">Server type.</param>
		/// <param name="config">Config.</param>
		public ServerWebAccessControl Init(SERVER_TYPE serverType, ConfigParam config)
		{
			ServerType	= serverType;
			Config		= config;

			// Only the first component per server type registers; later ones destroy their
			// GameObject and return null, so callers must check the result.
			if (instanceDic.ContainsKey(serverType))
			{
				gameObject.CallDestroy();
				return null;
			}

			instanceDic[serverType] = this;

			// Kept across scene loads so a request in flight survives a scene change.
			DontDestroyOnLoad(gameObject);

			return this;
		}
		
		/// <summary>
		/// サーバーへの接続要求を受け取ります
		/// </summary>
		/// <returns><c>true</c>, if receive was accepted, <c>false</c> otherwise.</returns>
		/// <param name="oWebRequest">O web request.</param>
		public bool Receive(ServerWebRequest oWebRequest)
		{
			return receive(oWebRequest);
		}
		
		/// <summary>
		/// サーバーへの接続要求をキャンセルします
		/// </summary>
		/// <param name="oWebRequest">O web request.</param>
		public void Abort(ServerWebRequest oWebRequest)
		{
			abort(oWebRequest);
		}
		
		/// <summary>
		/// サーババーへの接続要求のレスポンスを解釈して取り出した Cookie を返却
		/// </summary>
		/// <returns>The cookie collection.</returns>
		public CookieCollection GetCookieCollection()
		{
			return oCookieCollection;
		}

		bool receive( ServerWebRequest oWebRequest )
		{
			// Only one request at a time; false means busy, and the caller must try again later,
			// as the manager does each frame in its Request phase.
			if ( this.oWebRequest != null ) {
				return false;
			}
			
			this.oWebRequest = oWebRequest;
			
			return true;
		}
		
		void abort( ServerWebRequest oWebRequest )
		{
			// Ignores any request that is not the active one; queued requests are held by the
			// manager, not here.
			if ( this.oWebRequest == oWebRequest ) {
				if( oRequest != null ) {
					oRequest.Abort();
				}
				oRequest = null;
				// Stopping the coroutine before resetting the phases keeps it from writing Busy or
				// Error back after the reset.
				StopCoroutine( m_RequestCoroutineName );
				eHTTPPhase = HTTPPhase.Listen;
				this.oWebRequest = null;
				ePhase = Phase.Listen;
			}
		}

		/// <summary>
		/// コルーチンで通信処理を行う
		/// </summary>
		/// <returns>The get.</returns>
		/// <param name="serverWebRequest">Server web request.</param>
		IEnumerator WebGet( ServerWebRequest serverWebRequest )
		{
			// Waits a single frame if a previous exchange hasn't reset the phase; it does not
			// loop.
			if ( eHTTPPhase != HTTPPhase.Listen ) {
				yield return null;
			}
			
			try {

				//　パラメータを構築
				string	stURL = serverWebRequest.stURL;
				byte[]	abDataForPostData = serverWebRequest.oWWWForm.data;
				// Plain URLs send the form data as a GET query string: with encryption on it
				// becomes ?param= plus the encrypted text, otherwise the raw form bytes are
				// appended as ASCII, so form data a=1&b=2 gives url?a=1&b=2.
				if (!stURL.StartsWith("https")) {
					if (abDataForPostData.Length > 0) {

						// パラメータを暗号化するかどうかの選択肢
						if ( Config.encryptParam && !stURL.StartsWith("https") ) {
							string paramEncoded = "param=" + ServerParamsUtil.Encrypt(
																		System.Text.Encoding.ASCII.GetString(abDataForPostData)
																		, serverWebRequest.sessionExist
																		);
							stURL += "?" + paramEncoded;
						} else {	// 暗号化しない場合
							stURL += "?" + System.Text.Encoding.ASCII.GetString( abDataForPostData );
						}
					}
					// Http Request を構築
					oRequest = new HTTP.Request("GET", stURL);
				} else {	// ssl
					// https URLs send the form bytes as a POST body instead of a query string.
					byte[]	reqBytes;

					// パラメータを暗号化するかどうかの選択肢
					if ( Config.encryptParam && !stURL.StartsWith("https") ) {
						string paramEncoded = "param=" + ServerParamsUtil.Encrypt(
																	System.Text.Encoding.ASCII.GetString(abDataForPostData)
																	, serverWebRequest.sessionExist
																	);
						reqBytes = System.Text.Encoding.ASCII.GetBytes( paramEncoded );
					} 
					else {	// 暗号化しない場合
						reqBytes = abDataForPostData;
					}
					// Http Request を構築
					oRequest = new HTTP.Request("POST", stURL, reqBytes );
					oRequest.headers.Set( "Content-Type", "application/x-www-form-urlencoded" );
					oRequest.headers.Set( "Content-Length", abDataForPostData.Length.ToString() );
				}
				// ユーザーエージェントをセット
				oRequest.headers.Set( "User-Agent", Config.stUserAgent );
				// Keep-alive is turned off for https URLs, matched without regard to case.
				if (stURL.StartsWith("https:", System.StringComparison.CurrentCultureIgnoreCase)) {
					oRequest.SetKeepAlive(false);
				}
                
				// タイムアウトを設定
				oRequest.timeout = NetworkContext.timeoutMsec;
				
				// Cookie をセットする
				if ( oCookieCollection != null ) {
					// 取得しているCookieを利用するために保存
					HTTP.Request.cookies.Add( oCookieCollection );
				}
				
				// BASIC認証用ヘッダー名およびパスワードの設定
				if(!string.IsNullOrEmpty(NetworkContext.authUser))
				{
					// 文字列を Base64 でエンコード
					Encoding oEncodingASCII = Encoding.ASCII;
					// Basic auth from NetworkContext: user "a" and password "b" give "a:b", which
					// is sent as "Basic YTpi".
					string base64str = Convert.ToBase64String( oEncodingASCII.GetBytes( NetworkContext.authUser + ":" + NetworkContext.authPassword ) );
					oRequest.headers.Set( "Authorization", "Basic " + base64str );
				}

				// Replaces the timeoutMsec value set above, so timeoutSec is what the request uses
				// when Send runs.
				oRequest.timeout = NetworkContext.timeoutSec;
				
				// 送信開始
				oRequest.Send();

				// この先は通信の処理
				eHTTPPhase = HTTPPhase.Busy;

			} catch ( Exception exs ) {
				// Any failure while building or sending ends the exchange here, before polling
				// starts.
				stException = exs;
				eHTTPPhase = HTTPPhase.Error;
			}

			// 呼び出しエラーの場合
			if ( eHTTPPhase == HTTPPhase.Error ) {
				oRequest = null;
				yield break;
			}

			// Busy が Done になるまでコルーチンで待機
			while( !oRequest.isDone ) {
				//TCP/IP 接続系の内部でエラーが起きたら
				if ( oRequest.exception != null) {
					// Checked every frame; a transport exception ends the coroutine without
					// reading a response.
					stException = oRequest.exception;
					eHTTPPhase = HTTPPhase.Error;
				}
				// 呼び出し中にエラーになれば
				if ( eHTTPPhase == HTTPPhase.Error ) {
					oRequest = null;
					yield break;
				}
				yield return new WaitForEndOfFrame();
			}

			try {
				// Rethrown so the catch below records it like any other failure.
				if ( oRequest.exception != null) throw oRequest.exception;
				HTTP.Response oResponse = oRequest.response;
				
				// レスポンスのヘッダーを保持
				oWebHeaderCollection = new Dictionary<string, string>();
				foreach ( string strKyName in oResponse.headers.Keys ) {
					oWebHeaderCollection[strKyName] = oResponse.headers.Get(strKyName);
				}

				// Cookie を保持
				if ( HTTP.Request.cookies.Count > 0 ) {
					if ( oCookieCollection == null ) {
						oCookieCollection = HTTP.Request.cookies.GetCookies( oRequest.uri );
					} else {
						oCookieCollection.Add( HTTP.Request.cookies.GetCookies( oRequest.uri ) );
					}
				}

				// レスポンスのステータスコードを保持
				oHttpStatusCode = ( HttpStatusCode )oResponse.status;
				eHTTPPhase = HTTPPhase.Done;

				// Only 200 counts as success; any other code, 201 or 204 included, goes to Error
				// through StatusCodeException.
				if ( oHttpStatusCode == HttpStatusCode.OK ) {
					Encoding oEncoding = Encoding.UTF8;
					stReturn = oEncoding.GetString( oResponse.Bytes );
					eHTTPPhase = HTTPPhase.Complete;
				}
				else{
					throw new StatusCodeException(oResponse.message, oHttpStatusCode);
				}

			} catch ( Exception stException )
			{
				this.stException = stException;
				eHTTPPhase = HTTPPhase.Error;
			}

			oRequest = null;
			
			yield return null;
		}

		/// <summary>
		/// リクエスト用
		/// </summary>
		string m_RequestCoroutineName;
	}
}
