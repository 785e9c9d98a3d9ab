/*
 * Fetches dialog graphs over HTTP from a base URL chosen by the adapter's current environment and
 * returns them as GraphInfo values. Ping and SupportsFullGraph share one HEAD request to the
 * full-graph endpoint. GetGraph sends a GET built by GetRequestMessage to either the full-graph or
 * the handling path, then maps the response through PopulateGraphInfo. GetGraph returns null on
 * failure, while SupportsFullGraph lets exceptions from its HEAD call reach the caller.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Threading.Tasks;
using Component.DigitalAssistant.Configuration;
using Component.DigitalAssistant.Facade;
using Component.DigitalAssistant.Models;
using Component.DigitalAssistant.Utils;
using Component.DigitalAssistant.Wrapper.Model;
using Newtonsoft.Json;

namespace Component.DigitalAssistant.Services
{
    public class DialogGraphService : IDialogGraphService
    {
        /// <summary>
        /// Path segment for the handling-only graph, used when GetGraph is called with fullGraph
        /// false.
        /// </summary>
        private const string HandlingPath = "dialog-graphs";
        private const string FullGraphPath = "graphdata";

        /// <summary>
        /// Wait before the single retry GetGraph makes after a cancelled request.
        /// </summary>
        private const int HttpRetryDelayInMilliSeconds = 1000;

        private readonly HttpClient _httpClient;
        private readonly IDigitalAssistantAdapter _adapter;
        private readonly string _securityToken;

        public DialogGraphService(HttpClient httpClient, IDigitalAssistantAdapter adapter)
        {
            _httpClient = httpClient;
            _adapter = adapter;
            // The token is read once here and reused on every request this instance sends.
            _securityToken = DigitalAssistantFacadeTokenService.GetToken();
        }


        /// <summary>
        /// Any exception, such as a network failure, counts as unreachable rather than being thrown
        /// to the caller.
        /// </summary>
        public async Task<bool> Ping()
        {
            try
            {
                var result = await CallSupportsFullGraph();
                // Only 2xx counts as reachable, so a 401 or 404 from a live server also yields
                // false.
                return result.IsSuccessStatusCode;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A missing or unparsable header counts as false, because TryParse leaves isSupported
        /// false.
        /// </summary>
        public async Task<bool> SupportsFullGraph()
        {
            var response = await CallSupportsFullGraph();
            if (response.IsSuccessStatusCode)
            {
                // When the header is absent, values stays null and the null-conditional below
                // yields null. Only the first header value is used.
                response.Headers.TryGetValues("FullDialogGraphSupport", out var values);
                var currentValue = values?.FirstOrDefault();
                _= bool.TryParse(currentValue, out var isSupported);

                return isSupported;
            }

            return false;
        }
        private async Task<HttpResponseMessage> CallSupportsFullGraph()
        {
            // The environment is looked up on every call, so a change of environment applies to
            // the next request.
            var baseUrl = DraladexUseCaseApiConfiguration.GetDialogGraphUrl(await _adapter.GetCurrentEnvironment());
            var requestUrl = $"{baseUrl}/{FullGraphPath}";
            // A HEAD request checks the full-graph endpoint status and headers without downloading
            // the body.
            var request = new HttpRequestMessage(HttpMethod.Head, requestUrl);
            // The token is the whole Authorization value, with no scheme prefix added.
            request.Headers.Add("Authorization", _securityToken);

            return await _httpClient.SendAsync(request);
        }

        public async Task<GraphInfo> GetGraph(DialogGraphRequestModel dialogGraphRequestModel, bool fullGraph = true)
        {
            var baseUrl = DraladexUseCaseApiConfiguration.GetDialogGraphUrl(await _adapter.GetCurrentEnvironment());
            // With the default fullGraph true, the request goes to the graphdata path.
            var path = fullGraph ? FullGraphPath : HandlingPath;
            var handlingGraphEndpoint = $"{baseUrl}/{path}";
            HttpResponseMessage response;
            try
            {
                var request = GetRequestMessage(dialogGraphRequestModel, handlingGraphEndpoint);
                response = await _httpClient.SendAsync(request);
            }
            catch (TaskCanceledException)
            {
                // HttpClient reports a timeout as TaskCanceledException. This gives exactly one
                // retry after one second, with a fresh request message because an
                // HttpRequestMessage cannot be sent twice.
                await Task.Delay(HttpRetryDelayInMilliSeconds);
                var retryRequest = GetRequestMessage(dialogGraphRequestModel, handlingGraphEndpoint);
                try
                {
                    response = await _httpClient.SendAsync(retryRequest);
                }
                catch (Exception)
                {
                    // A second failure of any kind ends the call with null and no further retry.
                    return null;
                }
            }
            catch (Exception)
            {
                // Other exceptions on the first attempt get no retry.
                return null;
            }

            // A 304 Not Modified, returned when the sent ETag still matches, falls outside
            // 200–299, so it also ends here with null.
            if (!response.IsSuccessStatusCode)
            {
                return null;
            }

            // NoContent comes back as a 2xx, so it passes the success check. It yields a GraphInfo
            // with null graph data but still carries the ETag.
            if (response.StatusCode == HttpStatusCode.NoContent)
            {
                return PopulateGraphInfo(response, dialogGraphRequestModel, null, null);
            }

            var result = await response.Content.ReadAsStringAsync();
            var dialogGraphs = new GraphData();

            // The full-graph response is an object holding nodes and texts; the handling response
            // is a bare node array, so StandardNodeTexts stays null.
            if (fullGraph)
            {
                dialogGraphs = JsonConvert.DeserializeObject<GraphData>(result);
            }
            else // Handling only
            {
                dialogGraphs.NodeSources = JsonConvert.DeserializeObject<System.Collections.Generic.List<NodeSource>>(result);
            }

            return PopulateGraphInfo(response, dialogGraphRequestModel, dialogGraphs.NodeSources, dialogGraphs.StandardNodeTexts);
        }

        private HttpRequestMessage GetRequestMessage(DialogGraphRequestModel dialogGraphRequestModel,
                                                     string handlingGraphEndpoint)
        {
            var query = QueryParamBuilder.New
                                         .Add("rightHiTypeUri", dialogGraphRequestModel.RightHiTypeUri)
                                         .Add("leftHiTypeUri", dialogGraphRequestModel.LeftHiTypeUri)
                                         .Add("language", dialogGraphRequestModel.Language)
                                         .Add("appVersion", dialogGraphRequestModel.AppVersion)
                                         .Add("firmwareVersion", dialogGraphRequestModel.HAFirmwareVersion)
                                         .Build();

            // Setting Query replaces any query string already present in the endpoint URL.
            var uriBuilder = new UriBuilder(handlingGraphEndpoint) { Query = query };

            var request = new HttpRequestMessage(HttpMethod.Get, uriBuilder.Uri);
            request.Headers.Add("Authorization", _securityToken);
            // Sends this assembly's version, as read by GetVersion, with each graph request.
            request.Headers.Add("DigitalAssistantVersion", GetVersion());

            // Sends the cached ETag so the server can answer without a body when the graph is
            // unchanged.
            if (!string.IsNullOrEmpty(dialogGraphRequestModel.Etag))
            {
                request.Headers.Add("If-None-Match", dialogGraphRequestModel.Etag);
            }

            return request;
        }

        private GraphInfo PopulateGraphInfo(HttpResponseMessage response, DialogGraphRequestModel dialogGraphRequestModel,
                                            System.Collections.Generic.List<NodeSource> graph, StandardNodeTexts standardNodeTexts)
        {
            // ETag is null when the response has no ETag header. Tag keeps its quotes, so it can
            // be sent back unchanged as If-None-Match on the next request.
            var newGraphInfo = new GraphInfo
            {
                ETag = response.Headers.ETag?.Tag,
                Graph = graph,
                StandardNodeTexts = standardNodeTexts,
                RightHITypeUri = dialogGraphRequestModel.RightHiTypeUri,
                LeftHITypeUri = dialogGraphRequestModel.LeftHiTypeUri,
            };

            return newGraphInfo;
        }

        private string GetVersion()
        {
            var str = GetType().AssemblyQualifiedName;
            str = new string(str.SkipWhile(c => c != ',').Skip(2).ToArray());
            var assemblyName = new AssemblyName(str);
            return assemblyName.Version.ToString();
        }
    }
}
