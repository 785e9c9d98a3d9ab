// Stand-in for the backend API's device endpoints and for the cloud fitting web app, which cannot
// be reached here: an HTTP server on 127.0.0.1. The API stores the JSON the app sends to a path
// (with a bearer token) and answers a GET of that path with what it holds. The web app's pages
// are the plain pages in FittingApp/, each with a link to the exit URL the app watches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using AccountBackend;

namespace PairingBackend
{
    public class PairingServer : LoopbackServer
    {
        public const string ApiPath = "/vibeapi/";
        private const string Json = "application/json";

        private PairingServer(int port)
            : base(port)
        {
        }

        /// <summary>
        /// Answers every API request with this status instead.
        /// </summary>
        public HttpStatusCode? FailWith { get; set; }

        /// <summary>
        /// The server on <paramref name="port"/>, started at the first call.
        /// </summary>
        public static PairingServer On(int port) => On(port, started => new PairingServer(started));

        protected override (HttpStatusCode, string, string) Answer(string method, Uri url, string token, string content)
        {
            if (!url.AbsolutePath.StartsWith(ApiPath))
            {
                return Page(url);
            }
            if (string.IsNullOrEmpty(token))
            {
                return (HttpStatusCode.Unauthorized, Json, null);
            }
            if (FailWith.HasValue)
            {
                return (FailWith.Value, Json, null);
            }
            // The JSON last sent to a path is held under that path.
            switch (method)
            {
                case "GET":
                    var held = Held(url.AbsolutePath);
                    return held != null ? (HttpStatusCode.OK, Json, held) : (HttpStatusCode.NotFound, Json, null);
                case "POST":
                    Hold(url.AbsolutePath, content);
                    return (HttpStatusCode.NoContent, Json, null);
                default:
                    return (HttpStatusCode.MethodNotAllowed, Json, null);
            }
        }

        /// <summary>
        /// The fitting web app: /app/fitting (first fit and redo fit), /app/finetuning (fine
        /// tuning; with pageState=RedoLoudness the loudness adjustment).
        /// </summary>
        private static (HttpStatusCode, string, string) Page(Uri url)
        {
            var name = url.AbsolutePath == "/app/fitting" ? "fitting"
                : url.AbsolutePath == "/app/finetuning" ? (url.Query.Contains("pageState=RedoLoudness") ? "loudness" : "finetuning")
                : null;
            var page = name == null ? null : typeof(PairingServer).Assembly.GetManifestResourceStream($"FittingApp.{name}.html");
            if (page == null)
            {
                return (HttpStatusCode.NotFound, "text/html", null);
            }
            using (var reader = new StreamReader(page))
            {
                return (HttpStatusCode.OK, "text/html", reader.ReadToEnd());
            }
        }
    }
}
