// Stand-in for Unity (UnityEngine): not the real engine; just enough for the game's code to run outside Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    // Real HTTP through HttpClient (GET, or POST with form/bytes), started in the constructor;
    // file:// URLs and plain paths are read from disk. Coroutines wait on it while !isDone.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool m_done;
        volatile float m_progress;
        byte[] m_bytes = new byte[0];
        string m_error;
        Dictionary<string, string> m_headers = new Dictionary<string, string>();
        AssetBundle m_bundle;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                Engine.RunIO(() => Fetch(url, postData, headers));
            else
                ReadFile(url);
        }

        public string url { get; }
        public bool isDone => m_done;
        public float progress => m_done ? 1f : m_progress;
        public byte[] bytes => m_bytes;
        public string error => m_error;
        public Dictionary<string, string> responseHeaders => m_headers;
        public override bool keepWaiting => !m_done;

        public string text
        {
            get
            {
                if (!m_done || m_bytes == null) return "";
                string s = Encoding.UTF8.GetString(m_bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public AssetBundle assetBundle => m_bundle ?? (m_bundle = m_done && m_error == null ? AssetBundle.LoadFromMemory(m_bytes) : null);
        /// <summary>
        /// Unlike Unity, which decodes the downloaded image, this stub always returns a blank 2 by
        /// 2 texture, because LoadImageIntoTexture below has an empty body.
        /// </summary>
        public Texture2D texture { get { var t = new Texture2D(2, 2); LoadImageIntoTexture(t); return t; } }
        /// <summary>
        /// Unity decodes PNG or JPG bytes into the texture and resizes it; this stub ignores both
        /// the bytes and the texture.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D tex) { }

        public void Dispose() { cancel.Cancel(); }

        void ReadFile(string url)
        {
            try
            {
                string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
                m_bytes = File.ReadAllBytes(path);
            }
            catch (Exception e) { m_error = e.Message; }
            m_done = true;
        }

        async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
                if (postData != null) req.Content = new ByteArrayContent(postData);
                if (headers != null)
                    foreach (var h in headers)
                        if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) req.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (var resp = await client.SendAsync(req, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
                {
                    var hs = new Dictionary<string, string>();
                    hs["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    foreach (var h in resp.Headers) hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    foreach (var h in resp.Content.Headers) hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    m_headers = hs;
                    long? total = resp.Content.Headers.ContentLength;
                    var ms = new MemoryStream();
                    using (var s = await resp.Content.ReadAsStreamAsync(cancel.Token))
                    {
                        var buf = new byte[81920];
                        int n;
                        while ((n = await s.ReadAsync(buf, 0, buf.Length, cancel.Token)) > 0)
                        {
                            ms.Write(buf, 0, n);
                            if (total > 0) m_progress = Math.Min(0.99f, (float)ms.Length / total.Value);
                        }
                    }
                    m_bytes = ms.ToArray();
                    if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e) { m_error = e is OperationCanceledException ? "Aborted" : e.Message; }
            m_done = true;
        }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public Dictionary<string, string> headers =>
            new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };

        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var f in fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }
}
