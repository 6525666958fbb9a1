// Stand-in for Unity's UnityWebRequest: a real HTTP GET whose answer arrives on a stepped frame; WEB_HOST redirects it.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        /// <summary>
        /// The body received; "" until then, and when no answer came.
        /// </summary>
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        private readonly string url;

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        private UnityWebRequest(string url)
        {
            this.url = url;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        /// <summary>
        /// Nothing native is held here; the shared client stays.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Starts the request; with the WEB_HOST setting (e.g. http://127.0.0.1:8000) its scheme, host and port
        /// replace the address's.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var address = url;
            var host = UnityHost.Setting("WEB_HOST", null);
            if (!string.IsNullOrEmpty(host))
                address = host.TrimEnd('/') + new Uri(url).PathAndQuery;
            var operation = new UnityWebRequestAsyncOperation(this, Task.Run(() => Fetch(address)));
            UnityHost.Track(operation);
            return operation;
        }

        /// <summary>
        /// The body of any HTTP answer, error pages included; "" when none came.
        /// </summary>
        private static async Task<string> Fetch(string address)
        {
            try
            {
                using var response = await Client.GetAsync(address).ConfigureAwait(false);
                return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            }
            catch (Exception)
            {
                return "";
            }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        private readonly UnityWebRequest request;
        private readonly Task<string> response;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request, Task<string> response)
        {
            this.request = request;
            this.response = response;
        }

        /// <summary>
        /// Waits for the answer (at most the client's 5 s timeout), so it lands on the first frame after the send.
        /// </summary>
        internal override bool Ready()
        {
            request.downloadHandler.text = response.Result;
            return true;
        }
    }
}
