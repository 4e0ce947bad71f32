/*
 * Runs one server request at a time for a game object. RequestComm moves from WAIT to SVCOMM_WAIT,
 * optionally shows the busy indicator, and sends the request through ServerWebRequestFacade with
 * wrapped success, error and message handlers. It also hooks DestroyComm to the access manager's
 * fatal-error event. Each completion path hides the indicator, drops the fatal hook, forgets the
 * request and returns to WAIT, and destroying the component aborts any request still in flight.
 */
using System;
using UnityEngine;

namespace Framework
{
	/// <summary>
	/// Sim サーバとの通信フレームワーク
	/// </summary>
	public class SimServerComm : MonoBehaviour
	{
		/// ログ出力タグ
		private const string LOG_LABEL = "SimServerComm";
		
		protected  enum MODE
		{
			/// <summary>待機</summary>
			WAIT = 0,

			// 以下、サーバ通信中
			SVCOMM_WAIT,		// サーバー処理の終了待ち
		}

		/// <summary>処理中表示の制御フラグ</summary>
		private bool			m_showIndicator	= true;
		public bool				showIndicator	{ get{ return m_showIndicator;} set{ m_showIndicator = value; }}

		/// <summary>処理中表示フラグ</summary>
		private bool			m_showedIndicator	= false;
		public bool				showedIndicator     { get{ return m_showedIndicator;} set{ m_showedIndicator = value; }}

		/// <summary>動作状態</summary>
		protected MODE			m_mode;

		/// <summary>処理完了時に呼び出されるコールバックメソッドのデリゲート</summary>
		public delegate void						CommProcessDelegate( bool success, ServerWebResponse response );
		
		/// <summary>処理完了時に呼び出されるコールバックメソッドのデリゲート</summary>
		private CommProcessDelegate					m_commProcDelg;

		/// <summary>処理中のリクエストデータ</summary>
		private ServerWebRequest					m_currentWebRequest;
		
		/// <summary>最後に受け取ったレスポンスデータ</summary>
		private ServerWebResponse					m_lastWebResponse;

		/// <summary>通信中かどうか</summary>
		public bool				isCommunicating{ get{ return (m_mode==MODE.SVCOMM_WAIT); } }
		
		/// <summary>
		/// Set to true whenever the success delegate finishes, whether or not the response passed
		/// IsSuccess, and reset to false by each new request.
		/// </summary>
		private bool            m_isSuccess		= false;
		public  bool			isSuccess		{ get{ return m_isSuccess; } }

		public ServerWebResponse lastWebResponse { get{ return m_lastWebResponse; } }

		/// <summary>
		/// Kept out of Unity serialization; it holds the DestroyComm delegate while that delegate
		/// is subscribed.
		/// </summary>
		[System.NonSerialized]
		private System.Action fatalErrorDelegate = null;

		/// <summary>
		/// 破棄時の処理
		/// </summary>
		protected virtual void OnDestroy()
		{
			DestroyComm();
		}

		protected void DestroyComm()
		{
			ClearFatalErrorDelegate();

			if( showedIndicator )
			{
				SystemFunction.ShowIndicator(false);
				showedIndicator = false;
			}

			// 通信中なら中断させる
			if (m_currentWebRequest != null)
			{
				// Aborting through the facade reaches the access manager for the request's server
				// type.
				ServerWebRequestFacade.Abort(m_currentWebRequest);
				m_currentWebRequest = null;
			}
		}
		
		/// <summary>
		/// サーバリクエスト
		/// </summary>
		/// 
		/// <param name="in_reqFunc">リクエスト情報</param>
		/// <param name="in_procDelg">処理完了時のコールバックメソッド</param>
		/// <param name="in_errmsgHandler">エラーメッセージ処理</param>
		/// <param name="in_errmsgHandlerFatal">致命的エラーメッセージ処理</param>
		/// 
		/// <returns>TRUE=リクエスト可能</returns>
		public bool RequestComm(	ServerWebRequestFunctions 					in_reqFunc,
		                        	CommProcessDelegate							in_procDelg,
		    ServerWebAccessManager.ErrorMessageHandler	in_errmsgHandler = null,
		    ServerWebAccessManager.ErrorMessageHandler	in_errmsgHandlerFatal = null )
		{
			var bRes = false;

			// A call made while a request is pending returns false and changes nothing.
			if( m_mode == MODE.WAIT )
			{
				m_mode = MODE.SVCOMM_WAIT;

				m_commProcDelg	= in_procDelg;
				m_isSuccess		= false;
				m_lastWebResponse = null;

				// An indicator left on by an earlier request is hidden first, so the flag and the
				// display stay in step.
				if( showedIndicator )
				{
					SystemFunction.ShowIndicator(false);
					showedIndicator = false;
				}
				if( showIndicator )
				{
					SystemFunction.ShowIndicator(true);
					showedIndicator = true;
				}

				// サーバリクエスト
				m_currentWebRequest = ServerWebRequestFacade.Request(
					new ServerResponseDelegate((SERVER_TYPE serverType)=> {
					// Unsubscribing looks up the access manager through m_currentWebRequest, so it
					// must run before that field is cleared below.
					ClearFatalErrorDelegate();

						ServerWebResponse respDataReal = ServerWebAccessManager.Instance( serverType ).GetResponseData();
						// Only a non-null response with res_code 0 and no exception reaches the
						// caller's callback; otherwise the callback is dropped without being
						// called.
						if( respDataReal!=null && respDataReal.IsSuccess() )
						{
							m_lastWebResponse = respDataReal;

							// 正常終了
							if( m_commProcDelg != null )
							{
								m_commProcDelg.Invoke( true, respDataReal );
							}
						}
						else
						{
							// respDataReal==null もしくは、エラーレスポンスが返された
						}

						m_commProcDelg		= null;
					
						if( showedIndicator )
						{
							SystemFunction.ShowIndicator(false);
							showedIndicator = false;
						}

						m_mode				= MODE.WAIT;
						m_currentWebRequest = null;
						m_isSuccess = true;
				// サーバリクエスト 失敗
				}),
				new ServerResponseDelegate((SERVER_TYPE serverType)=> {
					ClearFatalErrorDelegate();

						// The response may be null here, and it is passed to the callback as is.
						ServerWebResponse   respDataErr  = ServerWebAccessManager.Instance( serverType ).GetResponseData();
					// ネット接続エラーなど、エラー処理にもレスポンスデータが必要な時用
					if( m_commProcDelg != null )
					{
						m_commProcDelg.Invoke( false, respDataErr );
					}

					m_commProcDelg	= null;

					if( showedIndicator )
					{
						SystemFunction.ShowIndicator(false);
						showedIndicator = false;
					}

					m_mode		= MODE.WAIT;
					m_currentWebRequest	= null;
				}),
				in_reqFunc,
				new ServerWebAccessManager.ErrorMessageHandler((ServerWebResponse response)=> {
					if( showedIndicator )
					{
						SystemFunction.ShowIndicator(false);
						showedIndicator = false;
					}

					// With no handler supplied the wrapper returns false.
					return (in_errmsgHandler!=null) ? in_errmsgHandler(response) : false;
				}),
				new ServerWebAccessManager.ErrorMessageHandler((ServerWebResponse response)=> {
					if( showedIndicator )
					{
						SystemFunction.ShowIndicator(false);
						showedIndicator = false;
					}

					return (in_errmsgHandlerFatal!=null) ? in_errmsgHandlerFatal(response) : false;
				})
				);

				// Subscribed only after Request returns, because the request's ServerType picks
				// the access manager. A fatal error then tears down this component's request
				// through DestroyComm.
				fatalErrorDelegate = DestroyComm;
				ServerWebAccessManager.Instance(m_currentWebRequest.ServerType).FatalErrorCloseDelegate += fatalErrorDelegate;

				bRes = true;
			}

			return bRes;
		}

		private void ClearFatalErrorDelegate()
		{
			// Unsubscribes only while a request is known, but always clears the field.
			if( fatalErrorDelegate != null && m_currentWebRequest != null )
			{
				ServerWebAccessManager.Instance(m_currentWebRequest.ServerType).FatalErrorCloseDelegate -= fatalErrorDelegate;
			}

			fatalErrorDelegate	= null;
		}
	}
}

//EOF
