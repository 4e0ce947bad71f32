/*
 * Sends one HTTP request through Unity's WWW using the fields gathered by AddField, then is
 * polled. IsBusy runs the completion callback once the download finishes, after which IsError and
 * Bytes give the result.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TALVORA.Http {
	// 1回分の HTTP 通信 (WWW). IsBusy が false になったら Bytes / IsError を見る.
	public class Connection : System.IDisposable {
		private WWWForm form = new WWWForm();
		private WWW www;
		private System.Action<Connection> onFinished;

		public bool IsSecureRequest { get; set; }
		public string UserAgent { get; set; }
		public string EncryptKey { get; set; }	// 暗号化方式は不明のため未使用
		public bool IsPostMethod { get; set; }

		public void AddField(string key, string value)
		{
			this.form.AddField(key, value);
		}

		public void Request(string url, System.Action<Connection> onFinished)
		{
			if(this.IsSecureRequest) url = url.Replace("http:", "https:");
			var headers = new Dictionary<string, string>();
			if(!string.IsNullOrEmpty(this.UserAgent)) headers["User-Agent"] = this.UserAgent;
			if(this.IsPostMethod) {
				headers["Content-Type"] = "application/x-www-form-urlencoded";
				this.www = new WWW(url, this.form.data, headers);
			} else {
				// A GET sends the encoded form bytes as the query string. With no fields the URL
				// ends in a bare "?".
				this.www = new WWW(url + "?" + System.Text.Encoding.UTF8.GetString(this.form.data), null, headers);
			}
			this.onFinished = onFinished;
		}

		public bool IsBusy {
			get {
				// Returns false before Request has been called and true while the download is
				// running.
				if(this.www == null || !this.www.isDone) return this.www != null;
				if(this.onFinished != null) {
					// The callback is cleared before it is invoked, so later polls, including
					// polls made from inside the callback, never run it twice.
					var callback = this.onFinished;
					this.onFinished = null;
					callback(this);
				}
				return false;
			}
		}

		public bool IsError { get { return this.www == null || !string.IsNullOrEmpty(this.www.error); } }

		public byte[] Bytes { get { return this.www != null ? this.www.bytes : null; } }

		public void Dispose()
		{
			if(this.www != null) this.www.Dispose();
			this.www = null;
		}
	}
}
