// Stand-in for Unity's web requests (UnityEngine.Networking.UnityWebRequest, UnityEngine.WWW); not Unity's library.
// Real HTTP GET through HttpClient. The environment variable GAME_WEB_BASE_URL (e.g. http://127.0.0.1:5123), when set,
// replaces every request's scheme, host and port, keeping path and query. A request still running when it is first
// polled is waited for (at most about 10 s), so it completes at that poll. Images are not decoded.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine.Networking
{
    // One GET request, started at once on a worker thread.
    internal sealed class WebCall
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Task _task;
        private byte[] _data = new byte[0];
        private string _error;
        private bool _isNetworkError;
        private bool _isHttpError;

        public WebCall(string caller, string url)
        {
            string target = Redirect(url);
            Debug.Log(caller + " GET " + url + (target == url ? "" : " (sent to " + target + ")"));
            _task = Task.Run(() => Fetch(target));
        }

        public byte[] data { get { _task.Wait(); return _data; } }
        public string text { get { return Encoding.UTF8.GetString(data); } }
        public string error { get { _task.Wait(); return _error; } }
        public bool isNetworkError { get { _task.Wait(); return _isNetworkError; } }
        public bool isHttpError { get { _task.Wait(); return _isHttpError; } }

        public void Wait()
        {
            _task.Wait();
        }

        private async Task Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage response = await Client.GetAsync(url).ConfigureAwait(false))
                {
                    _data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        _isHttpError = true;
                        _error = string.Format("HTTP/{0} {1} {2}", response.Version, (int)response.StatusCode, response.ReasonPhrase);
                    }
                }
            }
            catch (Exception e)
            {
                _isNetworkError = true;
                HttpRequestException httpException = e as HttpRequestException;
                bool unresolved = httpException != null && httpException.HttpRequestError == HttpRequestError.NameResolutionError;
                if (e is TaskCanceledException) _error = "Request timeout";
                else if (unresolved) _error = "Cannot resolve destination host";
                else _error = "Cannot connect to destination host";
            }
        }

        private static string Redirect(string url)
        {
            string baseUrl = Environment.GetEnvironmentVariable("GAME_WEB_BASE_URL");
            if (string.IsNullOrEmpty(baseUrl)) return url;
            Uri uri;
            string pathAndQuery = Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri.PathAndQuery : "/" + url.TrimStart('/');
            return baseUrl.TrimEnd('/') + pathAndQuery;
        }
    }

    public class DownloadHandler
    {
        private readonly WebCall _call;

        internal DownloadHandler(WebCall call)
        {
            _call = call;
        }

        public string text { get { return _call == null ? null : _call.text; } }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        private readonly WebCall _call;

        internal UnityWebRequestAsyncOperation(WebCall call)
        {
            _call = call;
        }

        public override bool isDone
        {
            get
            {
                _call.Wait();
                return true;
            }
        }

        /// <summary>
        /// Progress here is only ever 1, read after the wait, while Unity's operation reports
        /// fractions as the download goes on.
        /// </summary>
        public override float progress { get { return isDone ? 1f : 0f; } }
    }

    public class UnityWebRequest : IDisposable
    {
        private readonly string _url;
        private WebCall _call;

        private UnityWebRequest(string url)
        {
            _url = url;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            _call = new WebCall("UnityWebRequest", _url);
            return new UnityWebRequestAsyncOperation(_call);
        }

        public bool isNetworkError { get { return _call != null && _call.isNetworkError; } }
        public bool isHttpError { get { return _call != null && _call.isHttpError; } }
        public string error { get { return _call == null ? null : _call.error; } }
        public DownloadHandler downloadHandler { get { return new DownloadHandler(_call); } }

        public void Dispose()
        {
        }
    }
}

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly WebCall _call;

        public WWW(string url)
        {
            _call = new WebCall("WWW", url);
        }

        public override bool keepWaiting
        {
            get
            {
                _call.Wait();
                return false;
            }
        }

        public string error { get { return _call.error; } }
        public string text { get { return _call.text; } }

        // No image decoder here: the texture keeps its own (blank) pixels.
        public void LoadImageIntoTexture(Texture2D texture)
        {
            _call.Wait();
        }

        public void Dispose()
        {
        }

        // Form encoding: a space becomes '+', other reserved characters %XX (UTF-8).
        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }
    }
}
