// Stand-in for the game's server and its asset server: a loopback HTTP(S) server answering `<base><group>/<Name>.do` from a data folder.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
	public class GameServerStandIn
	{
		public class Call
		{
			public string Method;
			public string Path;
			public NameValueCollection Params;
		}

		readonly string data;
		int port;
		TcpListener listener;
		X509Certificate2 cert;

		public readonly List<Call> Requests = new List<Call>();
		public string BaseUrl { get { return "http://127.0.0.1:" + port + "/"; } }

		public GameServerStandIn(string dataFolder, int port)
		{
			data = Path.GetFullPath(dataFolder);
			this.port = port;
		}

		public void Start()
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Task.Run(Accept);
		}

		public void Stop()
		{
			listener?.Stop();
			listener = null;
		}

		async Task Accept()
		{
			var l = listener;
			while (true)
			{
				TcpClient c;
				try { c = await l.AcceptTcpClientAsync(); } catch (Exception) { return; }
				_ = Task.Run(() => Serve(c));
			}
		}

		// One request per connection. The game sends https to the same port (Login etc.): a TLS hello is answered with a self-signed certificate.
		async Task Serve(TcpClient c)
		{
			using (c)
			{
				try
				{
					Stream s = c.GetStream();
					var first = new byte[1];
					if (await c.Client.ReceiveAsync(first, SocketFlags.Peek) == 1 && first[0] == 0x16)
					{
						var ssl = new SslStream(s);
						await ssl.AuthenticateAsServerAsync(Certificate());
						s = ssl;
					}
					string head = ReadHead(s);
					var lines = head.Split("\r\n");
					var parts = lines[0].Split(' ');
					int length = 0;
					foreach (var h in lines.Skip(1))
						if (h.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(h.Substring(15).Trim());
					var body = new byte[length];
					for (int n = 0; n < length;) { int r = s.Read(body, n, length - n); if (r <= 0) break; n += r; }
					int status; string type; byte[] answer;
					Answer(parts[0], parts[1], body, out status, out type, out answer);
					var resHead = "HTTP/1.1 " + status + " " + (status == 200 ? "OK" : status == 404 ? "Not Found" : "Bad Request") +
						"\r\nContent-Type: " + type + "\r\nContent-Length: " + answer.Length + "\r\nConnection: close\r\n\r\n";
					s.Write(Encoding.ASCII.GetBytes(resHead));
					s.Write(answer);
					s.Flush();
				}
				catch (Exception e) { Console.Error.WriteLine("GameServer: " + e.Message); }
			}
		}

		static string ReadHead(Stream s)
		{
			var sb = new StringBuilder();
			while (!sb.ToString().EndsWith("\r\n\r\n"))
			{
				int b = s.ReadByte();
				if (b < 0) break;
				sb.Append((char)b);
			}
			return sb.ToString();
		}

		X509Certificate2 Certificate()
		{
			lock (this)
			{
				if (cert != null) return cert;
				using var rsa = RSA.Create(2048);
				var req = new CertificateRequest("CN=127.0.0.1", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
				var san = new SubjectAlternativeNameBuilder();
				san.AddIpAddress(IPAddress.Loopback);
				req.CertificateExtensions.Add(san.Build());
				using var self = req.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
				return cert = X509CertificateLoader.LoadPkcs12(self.Export(X509ContentType.Pfx), null);
			}
		}

		void Answer(string method, string target, byte[] body, out int status, out string type, out byte[] answer)
		{
			int q = target.IndexOf('?');
			string path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q)).TrimStart('/');
			var ps = new NameValueCollection();
			if (q >= 0) ParseForm(target.Substring(q + 1), ps);
			if (body.Length > 0) ParseForm(Encoding.UTF8.GetString(body), ps);
			status = 200; type = "application/json; charset=utf-8"; answer = Array.Empty<byte>();
			if (ps["param"] != null)
			{
				string plain = Decrypt(ps["param"]);
				ps.Remove("param");
				if (plain == null) { status = 400; return; }
				ParseForm(plain, ps);
			}
			lock (Requests) Requests.Add(new Call { Method = method, Path = path, Params = ps });
			string file;
			if (path.EndsWith(".do"))
			{
				var seg = path.Substring(0, path.Length - 3).Split('/');
				file = seg.Length < 2 ? null : Path.Combine(data, seg[seg.Length - 2], seg[seg.Length - 1] + ".json");
			}
			else
			{
				file = Path.GetFullPath(Path.Combine(data, path));
				type = "application/octet-stream";
			}
			if (file == null || !file.StartsWith(data + Path.DirectorySeparatorChar) || !File.Exists(file)) { status = 404; return; }
			if (!path.EndsWith(".do")) { answer = File.ReadAllBytes(file); return; }
			// Each .do reply is the stored file named by the last two path segments, with {base}
			// set to this server's address. The parameters logged above never change what comes
			// back, unlike the game's server, which answers each call from its request.
			string json = File.ReadAllText(file).Replace("{base}", BaseUrl);
			if (path.EndsWith("GetMasterData.do")) json = MasterData(json);
			answer = Encoding.UTF8.GetBytes(json);
		}

		static void ParseForm(string form, NameValueCollection into)
		{
			foreach (var pair in form.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string k = eq < 0 ? pair : pair.Substring(0, eq), v = eq < 0 ? "" : pair.Substring(eq + 1);
				into.Add(WebUtility.UrlDecode(k), WebUtility.UrlDecode(v));
			}
		}

		// The game's CpppluginFrameworkEncryptionTool.encrypt(string): b64(md5(plain)) + b64(int32 BE length) + b64(JNI cipher),
		// then '+'->'-' and '/'->'_' (ServerParamsUtil).
		static string Decrypt(string param)
		{
			try
			{
				string t = param.Replace('-', '+').Replace('_', '/');
				byte[] hash = Convert.FromBase64String(t.Substring(0, 24));
				byte[] size = Convert.FromBase64String(t.Substring(24, 8));
				byte[] plain = UnityEngine.JniCipher.Decrypt(Convert.FromBase64String(t.Substring(32)));
				int n = (size[0] << 24) | (size[1] << 16) | (size[2] << 8) | size[3];
				if (n != plain.Length || !MD5.HashData(plain).SequenceEqual(hash)) return null;
				return Encoding.UTF8.GetString(plain);
			}
			catch (Exception) { return null; }
		}

		static string Encrypt(string text)
		{
			byte[] plain = Encoding.UTF8.GetBytes(text);
			int n = plain.Length;
			return Convert.ToBase64String(MD5.HashData(plain)) + Convert.ToBase64String(new[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n })
				+ Convert.ToBase64String(UnityEngine.JniCipher.Encrypt(plain));
		}

		// md_base entries hold a plain table object in the data file; the game wants each as an encrypted JSON string,
		// plus an entry "version_hash" = b64(md5(the tables' mVerSV joined in md_base order, which is the game's registration order)).
		static string MasterData(string json)
		{
			var root = JsonNode.Parse(json);
			var list = root["md_base"] as JsonArray;
			if (list == null) return json;
			var versions = new StringBuilder();
			foreach (var e in list)
			{
				if (e["data"] is JsonObject table)
				{
					versions.Append((string)table["mVerSV"] ?? "");
					e["data"] = Encrypt(table.ToJsonString());
				}
			}
			if (!list.Any(e => (string)e["name"] == "version_hash"))
				list.Add(new JsonObject { ["name"] = "version_hash", ["data"] = Convert.ToBase64String(MD5.HashData(Encoding.UTF8.GetBytes(versions.ToString()))) });
			return root.ToJsonString();
		}
	}
}
