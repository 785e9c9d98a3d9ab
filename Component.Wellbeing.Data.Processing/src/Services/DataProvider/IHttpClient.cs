/*
 * Minimal posting and authorization-header abstraction that the upload service depends on instead
 * of HttpClient.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Component.Wellbeing.Data.Processing.Services.DataProvider
{
    public interface IHttpClient
    {
        Task<HttpResponseMessage> PostAsync(string url, HttpContent httpContent);
        void SetAuthenticationToken(string scheme, string token);
    }
}
