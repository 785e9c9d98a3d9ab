using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Forms;

namespace Host
{
    /// <summary>
    /// Stands in for a web view's renderer: loads the page at the web view's address over the
    /// phone's network, shows its title and its links, and follows a tapped link. Each navigation
    /// raises the web view's Navigating event first (the app may cancel it), then Navigated.
    /// </summary>
    public static class Browser
    {
        private static readonly ConditionalWeakTable<WebView, WebPage> Pages = new ConditionalWeakTable<WebView, WebPage>();
        private static readonly Regex Title = new Regex("<title>(.*?)</title>", RegexOptions.Singleline);
        private static readonly Regex Link = new Regex("<a href=\"([^\"]*)\">(.*?)</a>", RegexOptions.Singleline);

        private sealed class WebPage
        {
            public string Source { get; set; }

            public string Url { get; set; }

            public string Text { get; set; }

            public List<Element> Links { get; } = new List<Element>();
        }

        /// <summary>
        /// The address and title of the page the web view shows.
        /// </summary>
        public static string Describe(WebView webView)
        {
            var page = PageOf(webView);
            return $"{page.Url} {page.Text}";
        }

        /// <summary>
        /// The links of the page the web view shows, each tappable by its text.
        /// </summary>
        public static IEnumerable<Element> Links(WebView webView) => PageOf(webView).Links;

        private static WebPage PageOf(WebView webView)
        {
            var source = (webView.Source as UrlWebViewSource)?.Url;
            if (!Pages.TryGetValue(webView, out var page) || page.Source != source)
            {
                page = new WebPage { Source = source };
                Pages.AddOrUpdate(webView, page);
                if (source != null)
                {
                    Navigate(webView, page, new Uri(source));
                }
            }
            return page;
        }

        private static void Navigate(WebView webView, WebPage page, Uri url)
        {
            var source = new UrlWebViewSource { Url = url.ToString() };
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, source.Url);
            ((IWebViewController)webView).SendNavigating(navigating);
            if (navigating.Cancel)
            {
                return;
            }
            page.Url = source.Url;
            page.Links.Clear();
            var client = ((DRALADEX.App)Application.Current).Services.GetRequiredService<IHttpClientFactory>().CreateClient();
            WebNavigationResult result;
            try
            {
                var response = Task.Run(() => client.GetAsync(url)).GetAwaiter().GetResult();
                var html = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                page.Text = response.IsSuccessStatusCode ? $"({WebUtility.HtmlDecode(Title.Match(html).Groups[1].Value)})" : $"({(int)response.StatusCode})";
                foreach (Match link in Link.Matches(html))
                {
                    var target = new Uri(url, WebUtility.HtmlDecode(link.Groups[1].Value));
                    var label = new Label { Text = WebUtility.HtmlDecode(link.Groups[2].Value), Parent = webView };
                    label.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Navigate(webView, page, target)) });
                    page.Links.Add(label);
                }
                result = response.IsSuccessStatusCode ? WebNavigationResult.Success : WebNavigationResult.Failure;
            }
            catch (HttpRequestException e)
            {
                page.Text = $"(not loaded: {e.Message})";
                result = WebNavigationResult.Failure;
            }
            ((IWebViewController)webView).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, source.Url, result));
        }
    }
}
