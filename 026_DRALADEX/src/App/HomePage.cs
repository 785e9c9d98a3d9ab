using System.Collections.Generic;
using Component.Contracts;
using Xamarin.Forms;

namespace DRALADEX
{
    /// <summary>
    /// The home screen: one tab for the main view of each part that has joined the App.
    /// </summary>
    public class HomePage : TabbedPage
    {
        public const string Path = "/home";

        /// <summary>
        /// Title and view path of each tab, in order.
        /// </summary>
        public static readonly List<(string Title, string ViewPath)> Tabs = new List<(string Title, string ViewPath)>
        {
            ("Remote control", RemoteControlClientHelper.HomeViewPath),
            ("Account", AccountPage.Path),
        };

        public HomePage(IViewRepository viewRepository)
        {
            foreach (var (title, viewPath) in Tabs)
            {
                var view = viewRepository.Retrieve<VisualElement>(viewPath).Result;
                var page = view as Page ?? new ContentPage { Content = (View)view };
                page.Title = title;
                Children.Add(page);
            }
        }
    }
}
