// Stand-in for UnityWebRequest: there is no network here, so every request fails as a network
// error unless the host or a test has set Server, which stands in for the game's server.
using System;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        /// <summary>Answers a URL with a status and a body, or null when it cannot be reached.</summary>
        public static Func<string, (long status, string body)?> Server;

        readonly string url;
        public bool isNetworkError { get; private set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        UnityWebRequest(string url) { this.url = url; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

        public AsyncOperation Send()
        {
            (long status, string body)? answer = Server?.Invoke(url);
            if (answer == null)
            {
                isNetworkError = true;
                error = "Cannot resolve destination host";
            }
            else
            {
                responseCode = answer.Value.status;
                downloadHandler.text = answer.Value.body;
            }
            return new AsyncOperation();
        }

        public void Dispose() { }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }
}
