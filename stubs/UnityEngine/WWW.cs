// Stand-in for the Unity engine (UnityEngine.WWW, WWWForm): not Unity's code; real requests through .NET.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// A download. file:// is read from disk at once (the "?query" is not part of the path). http:// and https://
    /// go through HttpClient: the constructor waits up to 2 s (real time) for the answer, so local servers answer
    /// deterministically; a slower answer arrives in the background and isDone turns true later.
    /// Yielding it waits until isDone.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient Client = new HttpClient();

        readonly object gate = new object();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        bool done;
        string errorText;
        byte[] data;

        public WWW(string url) : this(url, null) { }

        /// <summary>With a form: an HTTP POST of the form's fields (application/x-www-form-urlencoded).</summary>
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                ReadFile(url);
            }
            else if (url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
            {
                var task = Task.Run(() => Fetch(url, form));
                try { task.Wait(2000); } catch (AggregateException) { }
            }
            else
            {
                Complete(null, "Unsupported URL: " + url);
            }
        }

        public string url { get; }

        public bool isDone { get { lock (gate) return done; } }

        /// <summary>null on success; otherwise what went wrong (e.g. "404 Not Found").</summary>
        public string error { get { lock (gate) return errorText; } }

        public string text
        {
            get
            {
                byte[] b;
                lock (gate) b = data;
                return b == null ? "" : Encoding.UTF8.GetString(b);
            }
        }

        public override bool keepWaiting { get { return !isDone; } }

        public void Dispose() { if (!isDone) cancel.Cancel(); }

        /// <summary>Unity's escaping: UTF-8, space as '+', other reserved and non-ASCII bytes as %xx (lower-case hex).</summary>
        public static string EscapeURL(string s)
        {
            const string forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";
            const string hex = "0123456789abcdef";
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                if (b == 32) sb.Append('+');
                else if (b < 32 || b > 126 || forbidden.IndexOf((char)b) >= 0) sb.Append('%').Append(hex[b >> 4]).Append(hex[b & 15]);
                else sb.Append((char)b);
            }
            return sb.ToString();
        }

        void ReadFile(string fileUrl)
        {
            string path = fileUrl.Substring("file://".Length);
            int q = path.IndexOf('?');
            if (q >= 0) path = path.Substring(0, q);
            path = Uri.UnescapeDataString(path);
            if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
            try
            {
                Complete(File.ReadAllBytes(path), null);
            }
            catch (Exception)
            {
                Complete(null, "Couldn't open file " + path);
            }
        }

        async Task Fetch(string requestUrl, WWWForm form)
        {
            try
            {
                var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, requestUrl);
                if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                using (var response = await Client.SendAsync(request, cancel.Token).ConfigureAwait(false))
                {
                    var body = await response.Content.ReadAsByteArrayAsync(cancel.Token).ConfigureAwait(false);
                    Complete(body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                Complete(null, e.Message);
            }
        }

        void Complete(byte[] body, string err)
        {
            lock (gate)
            {
                data = body;
                errorText = err;
                done = true;
            }
        }
    }

    /// <summary>Fields to post with new WWW(url, form).</summary>
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
    }
}
