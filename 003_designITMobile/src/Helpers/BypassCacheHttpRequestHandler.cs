using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace designIT_Mobile.Helpers
{
    /// <summary>
    /// Asks every server and proxy on the way for a fresh copy, so a download is never a stale cached file.
    /// </summary>
    public class BypassCacheHttpRequestHandler : HttpClientHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            request.Headers.CacheControl = new CacheControlHeaderValue { NoCache = true, NoStore = true };
            request.Headers.Pragma.ParseAdd("no-cache");
            return base.SendAsync(request, cancellationToken);
        }
    }
}
