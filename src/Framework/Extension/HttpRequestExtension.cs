/*
 * Stops an HTTP.Request by dropping its host's pooled connection and marking the request as
 * aborted with a TimeoutException.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Framework.Extension
{
	using HTTP;

	/// <summary>
	/// Unity用のHTTPRequest
	/// </summary>
	public static class HttpRequestExtension
	{
		/// <summary>
		/// Abort処理.
		/// </summary>
		/// <param name="req">HttpRequestクラスのインスタンス</param>
		public static void Abort(this HTTP.Request req) {
			var host = req.uri.Host;
			if (HTTP.Request.connectionPool.ContainsKey (host)) {
				var pool = HTTP.Request.connectionPool [host];
				// The pool is keyed by host and shared, so the removal is locked, and any other
				// request to this host loses that connection too.
				lock (HTTP.Request.connectionPool) {
					HTTP.Request.connectionPool.Remove (host);
				}
				pool.Dispose ();
			}
			lock (req.abortLock) {
				req.abort = true;
				req.exception = new System.TimeoutException ();
			}
		}

		/// <summary>
		/// コネクションプールを利用するかの指定（処理なし）.
		/// </summary>
		public static void SetKeepAlive(this HTTP.Request trf, bool enable)
		{
		}
	}
}
