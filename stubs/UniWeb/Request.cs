// Stand-in for UniWeb (namespace HTTP): not the real library; real HTTP over HttpClient with one shared cookie session.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace HTTP
{
	/// <summary>
	/// Requests share one static CookieContainer and one HttpClient per host, and Send clears the
	/// last result and runs Run via Engine.RunIO. Run enforces timeout in seconds, with none when
	/// it is zero or less. It sets isDone after filling either response or, unless abort is set,
	/// exception: a TimeoutException, the inner SocketException, or an HTTPException.
	/// </summary>
	public class Request
	{
		public static CookieContainer cookies = new CookieContainer();
		public static Dictionary<string, HttpClient> connectionPool = new Dictionary<string, HttpClient>();

		public Uri uri;
		public string method;
		public byte[] bytes;
		public Headers headers = new Headers();
		public float timeout;
		public bool isDone;
		public bool abort;
		public Response response;
		public Exception exception;
		public object abortLock = new object();

		public Request(string method, string uri) : this(method, uri, null) { }

		public Request(string method, string uri, byte[] bytes)
		{
			this.method = method;
			this.uri = new Uri(uri);
			this.bytes = bytes;
		}

		public void Send()
		{
			isDone = false;
			response = null;
			exception = null;
			UnityEngine.Engine.RunIO(Run);
		}

		static HttpClient Client(string host)
		{
			lock (connectionPool)
			{
				HttpClient c;
				if (!connectionPool.TryGetValue(host, out c))
				{
					var h = new SocketsHttpHandler { CookieContainer = cookies, UseCookies = true, AllowAutoRedirect = true };
					// UniWeb accepted any server certificate; the loopback stand-in server uses a self-signed one.
					h.SslOptions.RemoteCertificateValidationCallback = (s, cert, chain, err) => true;
					c = new HttpClient(h) { Timeout = Timeout.InfiniteTimeSpan };
					connectionPool[host] = c;
				}
				return c;
			}
		}

		async Task Run()
		{
			using var cts = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
			try
			{
				var msg = new HttpRequestMessage(new HttpMethod(method), uri);
				if (bytes != null) msg.Content = new ByteArrayContent(bytes);
				foreach (var name in headers.Keys)
				{
					string v = headers.Get(name);
					if (name.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)) continue;
					if (!msg.Headers.TryAddWithoutValidation(name, v) && msg.Content != null)
						msg.Content.Headers.TryAddWithoutValidation(name, v);
				}
				using var res = await Client(uri.Host).SendAsync(msg, cts.Token);
				var r = new Response { status = (int)res.StatusCode, message = res.ReasonPhrase ?? "" };
				r.Bytes = await res.Content.ReadAsByteArrayAsync(cts.Token);
				foreach (var h in res.Headers) r.headers.Set(h.Key, string.Join(",", h.Value));
				foreach (var h in res.Content.Headers) r.headers.Set(h.Key, string.Join(",", h.Value));
				response = r;
			}
			catch (Exception e)
			{
				lock (abortLock)
				{
					if (!abort)
					{
						if (e is OperationCanceledException && cts.IsCancellationRequested) exception = new TimeoutException();
						else if (e.InnerException is System.Net.Sockets.SocketException se) exception = se;
						else exception = new HTTPException(e.Message);
					}
				}
			}
			isDone = true;
		}
	}

	public class Headers
	{
		readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public List<string> Keys { get { return new List<string>(values.Keys); } }

		public void Set(string name, string value) { values[name] = value; }

		public string Get(string name)
		{
			string v;
			return values.TryGetValue(name, out v) ? v : null;
		}
	}
}
