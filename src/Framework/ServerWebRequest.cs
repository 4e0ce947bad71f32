/*
 * Carries one server call: its URL, its form, the raw reply text and headers, and the callbacks
 * and factory object used to build and answer it. A phase moves from WaitResponse to Complete or
 * Error. The Exception and isDone setters drive that phase, and ResetForRetry returns a finished
 * request to WaitResponse.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Framework
{
	/// <summary>
	/// ServerWebAccessManager へ受け渡すリクエストクラス基底
	/// </summary>
	public class ServerWebRequest
	{
		/// <summary>
		/// フェーズ
		/// 遷移タイミングは、ServerWebAccessManager が管理しています
		/// </summary>
		public enum Phase
		{
			WaitResponse		= 0,
			Complete,
			Error,

			MAX
		}

		// ------------------------------------------

		public SERVER_TYPE ServerType = SERVER_TYPE.SIM;

		// ------------------------------------------

		/// <summary>
		/// 通信URL
		/// </summary>
		public string stURL;
		
		/// <summary>
		/// HTTPリクエスト
		/// Note : リクエストヘッダが必要の場合は、このインスタンスを作成してセットしてください
		/// </summary>
		public WWWForm oWWWForm;

		/// <summary>
		/// サーバから受け取ったデータを、ホルダのクラスではなく文字列で保存
		/// </summary>
		public string stReturn;
		
		/// <summary>
		/// サーバから受け取ったレスポンスヘッダ
		/// </summary>
		public Dictionary<string,string> dcResponseHeader;

		public bool m_IsTime;		// 応答までの時間を計測するかどうか.
		
		public string m_RequestType;

		public ServerResponseDelegate m_respDlgt;
		public ServerResponseDelegate m_respErrDlgt;
		public ServerWebAccessManager.ErrorMessageHandler m_errmsgHandler;
		public ServerWebAccessManager.ErrorMessageHandler m_errmsgHandlerFatal;

		public ServerWebRequestFunctions m_FuncObj;

	    public bool sessionExist = true;


		/// <summary>
		/// Changed only through the Exception and isDone setters, ResetForRetry and
		/// commonInitialize.
		/// </summary>
		private Phase				ePhase;
		private System.Exception	exception;

		/// <summary>
		/// ServerWebRequest のコンストラクタ
		/// </summary>
		public ServerWebRequest( string stURL, WWWForm oWWWForm, ServerResponseDelegate dlgt, ServerResponseDelegate errDlgt, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, string Type, ServerWebRequestFunctions funcObj )
		{
			// commonInitialize nulls the delegates and m_FuncObj, so it has to run before they are
			// assigned below; calling it later would discard them.
			this.commonInitialize( stURL, Type );

			this.oWWWForm = oWWWForm;

			m_respDlgt = dlgt;
			m_respErrDlgt = errDlgt;
			m_errmsgHandler = errmsgHandler;
			m_errmsgHandlerFatal = errmsgHandlerFatal;

			m_FuncObj = funcObj;
		}

		public Phase phase
		{
			get { return ePhase;    }
		}
		
		public System.Exception Exception
		{
			get { return exception; }
			// Assigning any non-null exception forces the Error phase; assigning null clears the
			// field but leaves the phase as it was.
			set
			{
				exception = value;
				if( value != null )
				{
					ePhase = Phase.Error;
				}
			}
		}

		public bool isDone
		{
			get { return ePhase==Phase.Complete; }
			// true always moves to Complete, even from Error; false returns to WaitResponse only
			// when no error was recorded.
			set {
				if( value )
				{
					ePhase = Phase.Complete;
				}
				else
				{
					// エラー状態は維持する
					if( ePhase != Phase.Error )
					{
						ePhase = Phase.WaitResponse;
					}
				}
			}
		}

		public bool isError
		{
			get { return ePhase==Phase.Error; }
		}

		/// <summary>
		/// フェーズを戻し、リトライできるようにします
		/// </summary>
		public void ResetForRetry()
		{
			// Clears the exception and the reply data but keeps the URL, form and callbacks, so
			// the same object can be sent again.
			exception  = null;
			stReturn = null;
			dcResponseHeader = null;
			ePhase     = Phase.WaitResponse;
		}

		/// <summary>
		/// メンバ初期化
		/// 呼び出し時点で、全てのメンバを初期化します
		/// </summary>
		protected void commonInitialize( string stURL, string type )
		{
			// Puts every member into its starting state, including ServerType back to SIM and
			// sessionExist back to true.
			this.stURL = stURL;
			m_RequestType = type;
			exception  = null;

			stReturn = null;
			dcResponseHeader = null;
			ePhase     = Phase.WaitResponse;

			m_FuncObj = null;

			m_respDlgt = null;
			m_respErrDlgt = null;
			m_errmsgHandler = null;
			m_errmsgHandlerFatal = null;

            sessionExist = true;

		    ServerType = SERVER_TYPE.SIM;
		}

	}
}
