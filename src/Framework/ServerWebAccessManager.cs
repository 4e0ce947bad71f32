/*
 * Queues server requests for one server type and feeds them one at a time to its
 * ServerWebAccessControl, then reads each result back through ServerWebRequestFacade. Update runs
 * a phase machine: Idle dequeues the next request, Request waits until the controller accepts it,
 * Connecting waits for the request to finish, Processing classifies the response, and Error or
 * WaitRetry settle failures. Each response is queued for GetResponseData and passed to
 * ResponseDelegate, and its client_wait sets the SIM controller's access wait time. The request's
 * own success or error delegates, or a NetworkExceptionDialog, are then invoked depending on
 * whether it failed fatally, can be retried or failed normally. Fatal outcomes empty the pending
 * request queue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Framework.Extension;


namespace Framework
{
/// <summary>
/// Server web access manager.
/// 
/// 新規通信でのサーバー制御クラスです
/// サーバー通信のステータス管理を行い
/// WebAccessController へのリクエストの流し込みを行います
/// その為 キャラの進化や化学式等の通信を行うのでなく
/// それらで使われる認証の行うための処理を行います
/// </summary>
public class ServerWebAccessManager : MonoBehaviour
{
	private const string LOG_LABEL = "ServerWebAccessManager";

	/// <summary>
	/// 処理フェーズ
	/// </summary>
	public enum Phase
	{
		/// <summary>
		/// リクエスト待ち
		/// </summary>
		Idle = 0,
		/// <summary>
		/// リクエスト準備中
		/// </summary>
		Request,
		/// <summary>
		/// サーバーに接続中
		/// </summary>
		Connecting,
		/// <summary>
		/// 処理中
		/// </summary>
		Processing,

		/// <summary>
		/// 接続エラー
		/// </summary>
		Error,
		
		/// <summary>
		/// Held while the retry dialog is open; only a dialog callback moves the phase on.
		/// </summary>
		WaitRetry,

	}
	private Phase m_Phase;

	public Phase phase { get { return m_Phase; } }

	// ユーザーがカスタマイズ出来る項目はここに入れる
	public class ConfigParam
	{
		/// <summary>
		/// サーバー通信時のログ出力
		/// </summary>
		public bool verbose;
	}

	/// <summary>
	/// サーバー設定
	/// </summary>
	public ConfigParam Config { get; set; }
	
	/// <summary>
	/// サーバーのタイプ
	/// </summary>
	public SERVER_TYPE ServerType { get; set; }

	/// <summary>
	/// リクエストを流し込むコントローラー
	/// </summary>
	private ServerWebAccessControl mController;
	
	/// <summary>
	/// 未処理のクエリを格納するための配列
	/// </summary>
	private Queue<ServerWebRequest> m_WebRequestQueue;
	
	/// <summary>
	/// ウェブアクセスコントローラーに対し
	/// 処理中のリクエスト情報
	/// </summary>
	private ServerWebRequest m_CurrentWebRequest;
	
	/// <summary>
	/// 処理中のサーバーリクエスタへのハンドラ
	/// </summary>
	private int m_FacadeHandle;

	/// <summary>
	/// Callbacks copied from the current request once its response arrives, so the Error phase a
	/// frame later calls the failed request's delegate.
	/// </summary>
	private ServerResponseDelegate	m_RespDlgt;
	private ServerResponseDelegate	m_RespErrDlgt;
	private ErrorMessageHandler		m_ErrMsgHandler;
	private ErrorMessageHandler		m_ErrMsgHandlerFatal;
	public delegate bool ErrorMessageHandler(ServerWebResponse response);
	
	/// <summary>
	/// 通信結果を格納する配列
	/// </summary>
	private Queue<ServerWebResponse> m_WebResponseQueue;

	/// <summary>
	/// 接続結果
	/// </summary>
	private ServerWebResponse m_LastWebResponse;
	public int RequestQueueNum { get { return m_WebRequestQueue.Count; } }
	public bool IsConnecting { 
		get 
		{  
			// True while any request is active or waiting in the queue.
			return (m_Phase != Phase.Idle || m_WebRequestQueue.Count > 0);
		}
	}

	private int m_ResponseWaitCount = 0;

	/// <summary>
	/// エラー受取
	/// </summary>
	public Action<ServerWebResponse> ResponseDelegate { get; set; }

	/// <summary>
	/// エラー表示
	/// </summary>
	private bool			m_ErrorFlg = false;
	private System.Exception m_Exception;
	public System.Exception Exception{ get{ return m_Exception; } }

	/// <summary>
	/// Fatalエラー
	/// </summary>
	private bool			m_FatalErrorFlg = false;
	public bool FatalError { get { return m_FatalErrorFlg; } }

	/// <summary>
	/// リトライエラー
	/// </summary>
	private bool			m_RetryFlg = false;
	
	private bool			m_DataUpdateFlg = false;
	private bool			m_MaintenanceFlg = false;
	/// <summary>
	/// Set when a dialog's finish callback takes over the error delegate, so the Error phase does
	/// not call it a second time.
	/// </summary>
	private bool			m_ErrorDelegateHandledbyDialog = false;
	
	/// <summary>
	/// 現在処理中のリクエスト内容のURL
	/// </summary>
	public string currentRequest { get { return (m_CurrentWebRequest != null) ? m_CurrentWebRequest.stURL : string.Empty; } }
	
	//FatalError発生時に処理を終了するとき用のDelegate
	public event System.Action FatalErrorCloseDelegate;
	public event System.Action FatalErrorOpenDelegate;
	public event System.Action GiveUpRetryDelegate;
	
	void Awake()
	{
		m_WebRequestQueue = new Queue<ServerWebRequest>();
		m_WebResponseQueue = new Queue<ServerWebResponse>();
	}

	void Start()
	{
		m_Phase = Phase.Idle;
	}

	void Update()
	{
		switch (m_Phase)
		{
		case Phase.Idle:
			StartNextRequest();
			break;
		case Phase.Request:
		{
			UpdateRequest();
			break;
		}
		case Phase.Connecting:
		{
			UpdateConnecting();
			break;
		}
		case Phase.Processing:
		{
			m_ResponseWaitCount++;
			// 成功し処理が終了していれば次へ
			m_LastWebResponse = ServerWebRequestFacade.GetResponse(m_FacadeHandle);

			// The facade returns null until the response is ready, so this is polled every frame.
			if (m_LastWebResponse != null)
			{
				ServerWebRequestFacade.EndResponse(m_FacadeHandle);
				ServerWebResponse ret = m_LastWebResponse;
				
				// Queued before classification, so failed responses also reach GetResponseData.
				m_WebResponseQueue.Enqueue(ret);

				// リクエスト情報のデバッグ表示
				if (Config.verbose)
				{
					string	stLog;
					stLog  = "Call class name : " + m_CurrentWebRequest.m_RequestType;
					stLog += " / res_code:" + ret.res_code;
					if (ret.exception != null) {
						stLog += " / Error:" + ret.exception.Message;
					}
				}

				bool	dataUpdateFlg = false;
				bool	assetDataUpdateFlg = false;
				// 主にゲーム関連のエラー・・・規定値を満たさない など
				if ( !ret.IsSuccess() ) {
					m_Exception = ret.exception;

					// アプリ側がバージョンアップ
					if (ret.res_code == CommonResCode.DATA_VERSION_UPDATE) {
						m_DataUpdateFlg = true;
						m_FatalErrorFlg = true;
					// マスターデータ更新
					}else if (ret.res_code == CommonDef.RES_CODE_MASTER_DATA_UPDATE) {
						dataUpdateFlg = true;
						m_FatalErrorFlg = true;
					// アセットデータ更新
					}else if (ret.res_code == CommonDef.RES_CODE_ASSET_DATA_UPDATE) {
						assetDataUpdateFlg = true;
						m_FatalErrorFlg = true;
					} else if (ret.res_code == CommonResCode.MAINTENANCE_NOW) {
						m_MaintenanceFlg = true;
						m_FatalErrorFlg = true;
					// 致命的なエラー・・・データ破損・・など
					} else if (ret.res_code <= CommonResCode.FATAL_ERROR) {
						m_FatalErrorFlg = true;
					// タイムアウトはリトライが無条件で可能
					} else if (m_Exception is System.TimeoutException) {
						m_RetryFlg = true;
					}
					else if (m_Exception is System.Net.Sockets.SocketException) {
						System.Net.Sockets.SocketException	socketException = m_Exception as System.Net.Sockets.SocketException;
						// Every socket error code ends in a retry; the listed cases and the
						// default branch set the same flag.
						switch(socketException.ErrorCode) {
						case SocketExceptionErrorCode.WSAENETUNREACH:	// ネットワークに到達出来ない
						case SocketExceptionErrorCode.WSAETIMEDOUT:	// 接続に失敗
						case SocketExceptionErrorCode.WSAHOST_NOT_FOUND:	// DNS至達失敗
							m_RetryFlg = true;
							break;
						default:
							m_RetryFlg = true;	//iPhone 端末の場合にはリトライに任せる（試作用暫定
							break;
						}
					}
					else if (ret.res_code == CommonResCode.ERROR) {
						// ネットワークの遮断の場合
						m_RetryFlg = true;
					}
					// Set for every failed response, fatal and retry ones included.
					m_ErrorFlg = true;
				}

				/// サーバーからクライアントが 待機しなければならない時間を取得する
				ServerWebAccessControl.Instance(SERVER_TYPE.SIM).SetAccessWaitTime(ret.client_wait);

				// 主にシステム的なエラー
				m_RespDlgt 			= m_CurrentWebRequest.m_respDlgt;
				m_RespErrDlgt 		= m_CurrentWebRequest.m_respErrDlgt;
				m_ErrMsgHandler		= m_CurrentWebRequest.m_errmsgHandler;
				m_ErrMsgHandlerFatal= m_CurrentWebRequest.m_errmsgHandlerFatal;
				
				// Sees every response, success or failure, before the request's own delegates run.
				if (ResponseDelegate != null)
				{
					ResponseDelegate(ret);
				}
				
				if (m_FatalErrorFlg) {
					// A fatal handler returning true claims the error; otherwise a dialog opens
					// whose finish action calls the request's error delegate, clears the response
					// queue and raises FatalErrorCloseDelegate.
					if ( m_ErrMsgHandlerFatal == null || !m_ErrMsgHandlerFatal(ret)) {

						// Captured in a local because m_CurrentWebRequest is cleared in the Error
						// phase before the dialog closes.
						ServerResponseDelegate	respErrDlgt = m_CurrentWebRequest.m_respErrDlgt;

						// エラーダイアログを起動させる
						System.Action actFinish = new System.Action(() => { if (respErrDlgt != null) respErrDlgt(ServerType); m_WebResponseQueue.Clear(); }) + FatalErrorCloseDelegate;

						m_ErrorDelegateHandledbyDialog = true;
						NetworkExceptionDialog.CALLER_ID	callId = NetworkExceptionDialog.CALLER_ID.WEBACCESS_FATAL;
						// The dialog kind follows flag order: app version update (which also opens
						// the download page on close), maintenance, master data, asset data, else
						// the generic fatal kind.
						if (m_DataUpdateFlg) {
							actFinish += () => 
								{
									// 更新の場合はブラウザで遷移
									ExternalBrowser.LaunchAppDownloadPage();
								};
							callId = NetworkExceptionDialog.CALLER_ID.WEBACCESS_DATAUPDATE;
						} else if (m_MaintenanceFlg) {
							callId = NetworkExceptionDialog.CALLER_ID.WEBACCESS_MAINTENANCE;
						} else if (dataUpdateFlg) {
							// 通常のマスターデータ更新
							callId = NetworkExceptionDialog.CALLER_ID.WEBACCESS_MASTERDATAUPDATE;
						} else if (assetDataUpdateFlg) {
							// アセットのダウンロードが必要な場合
							callId = NetworkExceptionDialog.CALLER_ID.WEBACCESS_ASSETDATAUPDATE;
						}

						if (FatalErrorOpenDelegate != null) {
							FatalErrorOpenDelegate();
						}
						NetworkExceptionDialog.Request(callId, m_Exception, actFinish, null);	// Web通信用のダイアログを起動
					}
					// Fatal cases always go to Error, where the pending request queue is dropped.
					m_Phase = Phase.Error;
				} else if (m_RetryFlg) {
					// 通信ダイアログを停止するかどうか
					bool	hidedIndicator = SystemFunction.ShowIndicatorForce(false);
					NetworkExceptionDialog.Request(NetworkExceptionDialog.CALLER_ID.WEBACCESS_RETRY, m_Exception, 
					                               // リトライ
					                               () =>
					{
						if (hidedIndicator) {
							SystemFunction.ShowIndicatorForce(true);
							hidedIndicator = false;
						}
						// リトライで キャンセルが選択された場合
						if ( m_Phase != Phase.Error && m_Phase != Phase.Request ) {
							if ( GiveUpRetryDelegate != null ) GiveUpRetryDelegate( );
							m_Phase = Phase.Error;
						}
						
						
					}, 
					// リトライ用
					() =>
					{
						if (hidedIndicator) {
							SystemFunction.ShowIndicatorForce(true);
							hidedIndicator = false;
						}
						// Drops the oldest queued response, which is the failed one unless earlier
						// responses are still unread, so a retry leaves one response per request.
						GetResponseData();
						// リトライ用のWebリクエストを準備
						m_CurrentWebRequest.ResetForRetry();
						// リトライ
						m_Phase = Phase.Request;
						
					},
					null, () => 
					{
						if (hidedIndicator) {
							SystemFunction.ShowIndicatorForce(true);
							hidedIndicator = false;
						}
						if ( GiveUpRetryDelegate != null ) GiveUpRetryDelegate( );
						m_Phase = Phase.Error;
					}, null);	// Web通信用のダイアログを起動
					// The phase stays here until a dialog callback sets Request or Error.
					m_Phase = Phase.WaitRetry;
				} else if (m_ErrorFlg) {
					// A handler returning true suppresses the dialog, and the Error phase then
					// calls the error delegate itself.
					if (m_ErrMsgHandler == null || !m_ErrMsgHandler(ret)) {
						ServerResponseDelegate	respErrDlgt = m_CurrentWebRequest.m_respErrDlgt;

						// エラーダイアログを起動させる
						NetworkExceptionDialog.Request(NetworkExceptionDialog.CALLER_ID.WEBACCESS_NORMAL, m_Exception, () => { if (respErrDlgt != null) respErrDlgt(ServerType); }, null);
						m_ErrorDelegateHandledbyDialog = true;
					}
					m_Phase = Phase.Error;
				} else  {
					// Exceptions from the success delegate are swallowed so the queue keeps
					// moving.
					try
					{
						if (m_RespDlgt != null)
						{
							m_RespDlgt(ServerType);
						}
					}
					catch (Exception)
					{
					}
					m_Phase = Phase.Idle;
					// Clearing the current request first lets StartNextRequest dequeue the next
					// one in this same frame.
					m_CurrentWebRequest = null;
					// 次のリクエストを処理
					StartNextRequest();
				}
			}
			break;
		}
		case Phase.Error:
		{
			try
			{
				// Skipped when a dialog callback owns the error delegate.
				if (m_RespErrDlgt != null && !m_ErrorDelegateHandledbyDialog) {
					m_RespErrDlgt(ServerType);
				}
			}
			catch (Exception)
			{
			}
			m_ErrorFlg = false;
			// After fatal outcomes all pending requests are dropped; the close delegate and
			// response-queue clearing run here only when no dialog has done them.
			if (m_FatalErrorFlg || m_DataUpdateFlg || m_MaintenanceFlg) {
				m_FatalErrorFlg = false;
				m_DataUpdateFlg = false;
				m_MaintenanceFlg = false;
				if (!m_ErrorDelegateHandledbyDialog) {
					if ( FatalErrorCloseDelegate != null ) FatalErrorCloseDelegate( );
					m_WebResponseQueue.Clear();
				}
				m_WebRequestQueue.Clear();
			}
			m_ErrorDelegateHandledbyDialog = false;
			m_CurrentWebRequest = null;
			m_Phase = Phase.Idle;
			break;
		}
		case Phase.WaitRetry:
		{
			// Clears the error flags each frame while waiting, so the next response is classified
			// from scratch.
			m_RetryFlg = false;
			m_ErrorFlg = false;
		}break;
		}
	}

	/// <summary>
	/// キューから次のリクエストを取り出して送信します
	/// </summary>
	void StartNextRequest()
	{
		// Needs both a queued request and no active one; Processing, Error and WaitRetry keep
		// m_CurrentWebRequest set, so nothing new starts then.
		if (m_WebRequestQueue.Count > 0 && m_CurrentWebRequest == null)
		{
			m_Phase = Phase.Request;
			m_CurrentWebRequest = m_WebRequestQueue.Dequeue();
			// Adds a _tm_ field holding the current DateTime ticks, so each dequeued request
			// carries a distinct value.
			m_CurrentWebRequest.oWWWForm.AddField("_tm_", DateTime.Now.Ticks.ToString());
			UpdateRequest();
		}
	}

	/// <summary>
	/// 要求を Controller に通知します
	/// </summary>
	void UpdateRequest()
	{
		// Receive returns false while the controller is busy; the phase stays Request and Update
		// tries again next frame.
		if (mController.Receive(m_CurrentWebRequest))
		{
			m_Phase = Phase.Connecting;
			UpdateConnecting();
		}
	}

	/// <summary>
	/// 通信が終了しているかを問い合わせます
	/// </summary>
	void UpdateConnecting()
	{
		// Complete and Error both go to the facade; success or failure is decided later from the
		// response.
		switch (m_CurrentWebRequest.phase) {
		case ServerWebRequest.Phase.Complete:
		case ServerWebRequest.Phase.Error:
			// The handle is used in Processing to fetch and then release the response.
			m_FacadeHandle = ServerWebRequestFacade.StartResponse(m_CurrentWebRequest);
			m_LastWebResponse = null;
			m_ResponseWaitCount = 0;
			m_Phase = Phase.Processing;
			break;
		}
	}

	void OnDestroy()
	{
		m_WebRequestQueue.Clear();
		m_WebResponseQueue.Clear();
		// Leaves the key in place with a null value, so Instance may return null for a registered
		// type.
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
	private static Dictionary<SERVER_TYPE, ServerWebAccessManager> instanceDic = new Dictionary<SERVER_TYPE, ServerWebAccessManager>();
	public static ServerWebAccessManager Instance(SERVER_TYPE serverType)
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
	/// <returns></returns>
	public ServerWebAccessManager Init(SERVER_TYPE serverType, ServerWebAccessControl controller, ConfigParam config)
	{
		ServerType	= serverType;
		Config		= config;
		mController	= controller;

		// A second manager for the same type destroys its GameObject and returns null.
		if (instanceDic.ContainsKey(serverType))
		{
			gameObject.CallDestroy();
			return null;
		}
		
		instanceDic[serverType] = this;

		DontDestroyOnLoad(gameObject);
		
		return this;
	}

	/// <summary>
	/// サーバーにリクエストします
	/// （サーバーリクエストをキューとして登録するのみです）
	/// </summary>
	/// <param name="oServerWebRequest"></param>
	public void Request(ServerWebRequest oServerWebRequest)
	{
		// Only queues; Update sends it when the manager is Idle and no request is active.
		m_WebRequestQueue.Enqueue(oServerWebRequest);
	}
	
	/// <summary>
	/// レスポンスデータを取得します
	/// </summary>
	/// <returns></returns>
	public ServerWebResponse GetResponseData()
	{			
		// Returns null when empty; responses come out in arrival order.
		if (m_WebResponseQueue.Count > 0)
		{
			return m_WebResponseQueue.Dequeue();
		}
		return null;
	}

	/// <summary>
	/// サーバーリクエスト中の接続を中断します
	/// </summary>
	/// <param name="oServerWebRequest"></param>
	public void Abort(ServerWebRequest oServerWebRequest)
	{
		// The active request is cancelled in the controller and the manager goes Idle; a queued
		// one is removed by rebuilding the queue without it, and any other request is ignored.
		if ( m_CurrentWebRequest == oServerWebRequest ) {
			mController.Abort( m_CurrentWebRequest );
			m_CurrentWebRequest = null;
			m_Phase = Phase.Idle;
		} else if ( m_WebRequestQueue.Contains( oServerWebRequest ) ) {
			Queue<ServerWebRequest>	newQue = new Queue<ServerWebRequest>();
			foreach ( ServerWebRequest request in m_WebRequestQueue ) {
				if ( request != oServerWebRequest ) {
					newQue.Enqueue(request);
				}
			}
			m_WebRequestQueue = newQue;
		}



	}
	
	[Conditional("DEBUG_LOG_OUT")]
	public void DebugPrintState()
	{

	}
}

}
