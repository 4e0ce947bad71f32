/*
 * Runs one HTTP call as a state machine advanced by calling `Execute` each frame. It checks
 * reachability, optionally waits the shared `waitTime`, builds a Connection from the settings
 * subclasses supply, and polls it until it is no longer busy or `TimeoutTime` passes. It then
 * decodes the body as UTF-8 and passes it to the subclass `Parse`, and `ResCode` decides success.
 * Unreachable network, connection error and timeout each fire their callback and park in Pause
 * until `Retry` or `Exit` is called. Success and response errors reach EXIT, which fires
 * `onSuccess` or `onError`, then `onFinished`.
 */
using UnityEngine;
using System.IO;
using System.Text;

namespace TALVORA.Http {
	public abstract class Request {
		private enum Phase {
			Begin,
			Check,
			Wait,
			ReqStart,
			ReqWait,
			ReqFinished,
			ResError,
			InternetUnavailable,
			ClientError,
			Timeout,
			Pause,
			Exit
		}

		protected const float DEFAULT_TIMEOUT_TIMER = 15f;

		/// <summary>
		/// Static, so it is shared by every request. When above zero, each request waits this many
		/// unscaled seconds after the reachability check before sending.
		/// </summary>
		public static float waitTime;

		public System.Action<Response> onSuccess;
		public System.Action<int,string> onError;
		public System.Action<Request> onFinished;
		public System.Action<Request> onUnavailable;
		public System.Action<Request> onClientError;
		public System.Action<Request> onTimeout;
		public System.Action<Request> onAbort;

		/// <summary>
		/// Grows by the unscaled frame time on every `Execute` call and is reset to zero at send,
		/// so the timeout counts from the send.
		/// </summary>
		private float accessTimer;
		private Phase phase;
		private bool isAccessing;
		private float waitTimer;
		private Connection connection;
		private string timestamp;
		private Response jsonResult;

		public bool IsAccessing {
			get {
				return this.isAccessing;
			}
		}

		public Response JsonResult {
			get {
				return this.jsonResult;
			}
		}
		public bool IsSuccess {
			get;
			private set;
		}

		public Request()
		{
			// Taken once here and sent as "_tm_" on every send, so a Retry resends the same value.
			this.timestamp = System.DateTime.Now.Ticks.ToString();
		}

		public void Execute()
		{
			/* 実行経過時間をカウント */
			this.accessTimer += Time.unscaledDeltaTime;
			switch(this.phase)
			{
			case Phase.Begin:	// 開始.
				goto FUNC_TOP;
			case Phase.Check:	// 開始処理.
				goto FUNC_TOP;
			case Phase.Wait:	// アクセス待ちタイマー実行中.
				this.phase = Phase.Wait;
				this.waitTimer += Time.unscaledDeltaTime;
				// For example, with `waitTime` 0.5 and frames of 0.2 s, the timer reads 0.2 then
				// 0.4 while waiting, and the request is sent on the third frame at 0.6.
				if(this.waitTimer < Request.waitTime) goto FINISH;	// アクセス待機中.
				goto REQ_START;
			case Phase.ReqStart:	// リクエスト開始.
				goto REQ_START;
			case Phase.ReqWait:		// リクエストに対する応答待ち中.
				this.phase = Phase.ReqWait;	// リクエストに対する応答待ち中.
				// Timeout is tested before reachability and busy, so once `accessTimer` reaches
				// `TimeoutTime` the request times out even if the connection finished that same
				// frame.
				if(this.accessTimer >= this.TimeoutTime) goto TIMEOUT;
				if(Application.internetReachability == NetworkReachability.NotReachable) goto INTERNET_UNAVAILABLE;
				// Completion is only recorded here; the body is handled on the next `Execute` call
				// through ReqFinished.
				if(this.connection.IsBusy == false)
				{
					this.phase = Phase.ReqFinished;
				}
				goto FINISH;
			case Phase.ReqFinished:	// リクエスト完了.
				goto REQ_FINISHED;
			case Phase.ResError:		// プロトコルエラー.
				goto RES_ERROR;
			case Phase.InternetUnavailable:		// ネット接続が確認できない.
				goto INTERNET_UNAVAILABLE;
			case Phase.ClientError:		// アクセスに失敗.
				goto CLIENT_ERROR;
			case Phase.Timeout:		// タイムアウト.
				goto TIMEOUT;
			case Phase.Pause:		// 一時停止中.
				goto PAUSE;
			case Phase.Exit:		// 終了.
				goto EXIT;
			}
			goto FINISH;

			FUNC_TOP:
			/* 処理開始 */
			this.phase = Phase.Check;
			/* ネットに繋がっている状態か */
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				goto INTERNET_UNAVAILABLE;
			}
			/* アクセス確認フラグ */
			this.isAccessing = true;
			/* アクセス待機時間が設定されているか */
			if(0 < Request.waitTime)
			{
				this.waitTimer = 0f;
				this.phase = Phase.Wait;
				goto FINISH;
			}
			goto REQ_START;

			/* リクエスト開始 */
			REQ_START:
			this.phase = Phase.ReqStart;
			this.connection = new Connection();
			this.SetupField(this.connection);
			this.connection.AddField("_tm_",this.timestamp);
			this.connection.IsSecureRequest = this.IsSecureRequest;
			this.connection.UserAgent = this.UserAgent;
			this.connection.EncryptKey = this.EncryptKey;
			this.connection.IsPostMethod = this.IsPostMethod;
			/* 送る */
			this.connection.Request(this.Server.TrimEnd('/') + "/" + this.Url.TrimStart('/'), null);
			this.accessTimer = 0f;	// タイムアウト待ちカウント用にリセット
			this.phase = Phase.ReqWait;
			goto FINISH;

			/* リクエスト完了 */
			REQ_FINISHED:
			this.phase = Phase.ReqFinished;
			if(this.connection.IsError) goto CLIENT_ERROR;
			/* Jsonテキスト取得 */
			string s = System.Text.Encoding.UTF8.GetString(this.connection.Bytes);
			this.connection.Dispose();
			this.connection = null;
			/* ジェイソンクラスでパース */
			this.jsonResult = this.Parse(s);
			// Read after `Parse` because the subclass sets `ResCode` from the parsed reply. Any
			// nonzero value exits through `onError` with `ResCode` and `ErrMsg`.
			if(this.ResCode != 0) goto RES_ERROR;
			/* 完了 */
			this.IsSuccess = true;
			goto EXIT;

			/* 応答エラー */
			RES_ERROR:
			this.phase = Phase.ResError;
			this.isAccessing = false;
			goto EXIT;

			/* 接続不可 */
			INTERNET_UNAVAILABLE:
			this.phase = Phase.InternetUnavailable;
			if(this.connection != null)
			{
				this.connection.Dispose();
				this.connection = null;
			}
			// Callbacks in these error branches fire once. Later `Execute` calls in Pause only
			// return, until `Retry` or `Exit` changes the phase.
			if(this.onUnavailable != null) this.onUnavailable.Invoke(this);
			goto PAUSE;

			/* クライアントエラー */
			CLIENT_ERROR:
			this.phase = Phase.ClientError;
			if(this.connection != null)
			{
				this.connection.Dispose();
				this.connection = null;
			}
			if(this.onClientError != null) this.onClientError.Invoke(this);
			goto PAUSE;


			/* タイムアウト */
			TIMEOUT:
			this.phase = Phase.Timeout;
			if(this.connection != null)
			{
				this.connection.Dispose();
				this.connection = null;
			}
			if(this.onTimeout != null) this.onTimeout.Invoke(this);
			goto PAUSE;

			/* 一時停止 */
			PAUSE:
			this.phase = Phase.Pause;
			goto FINISH;

			/* 終了 */
			EXIT:
			this.phase = Phase.Exit;
			this.isAccessing = false;
			if(this.IsSuccess)
			{
				/* イベント実行 */
				if(this.onSuccess != null) this.onSuccess.Invoke(this.jsonResult);
			}
			else
			{
				/* イベント実行 */
				if(this.onError != null) this.onError.Invoke(this.ResCode, this.ErrMsg);
			}
			/* イベント実行 */
			if(this.onFinished != null) this.onFinished.Invoke(this);
			goto FINISH;

			/* 終わり */
			FINISH:
			return;
		}

		public void Retry()
		{
			// Check is handled like Begin: reachability is checked again, the wait runs again and
			// a new connection is built.
			this.phase = Phase.Check;
		}

		public void Exit()
		{
			// The next `Execute` call jumps to EXIT, which fires `onError` unless the request
			// succeeded, then `onFinished`.
			this.phase = Phase.Exit;
		}

		public void Abort()
		{
			// Frees the connection and fires `onAbort`, but leaves the phase as it was.
			this.isAccessing = false;
			if(this.connection != null)
			{
				this.connection.Dispose();
				this.connection = null;
			}
			if(this.onAbort != null) this.onAbort.Invoke(this);
		}

		/* リクエスト関係 */
		protected abstract string Url { get; set; }
		/* リクエスト関係 */
		protected abstract string Server { get; set; }
		/* POST時のフィールドと値を暗号化するためのキー */
		protected abstract string EncryptKey { get; set; }
		/* UserAgent */
		protected abstract string UserAgent { get; set; }
		/* タイムアウト設定 */
		protected abstract float TimeoutTime { get; set; }
		/* 内部用フィールド値セットアップ */
		protected abstract void SetupField(Connection connect);
		/* HTTPS接続プロトコルを使用するかどうか */
		protected abstract bool IsSecureRequest { get; set; }
		/* HTTPメソッド */
		protected abstract bool IsPostMethod { get; set; }

		/* 応答受け取りクラスで値を書くこと */

		/* 応答結果コード */
		protected abstract int ResCode { get; set; }
		/* 応答結果メッセージ文字列 */
		protected abstract string ErrMsg { get; set; }
		/* Jsonパース応答取得 */
		protected abstract Response Parse(string text);

	}
}
