using System.Collections.Generic;
using Component.Contracts;
using Component.Core.Navigation;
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
            ("Account", AccountPage.Path),
            ("Licence", "/HearingAsAService/LicenseInfoView"),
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
            // A tab's screen model is told when its tab is shown, as when navigated to.
            CurrentPageChanged += (sender, args) => ((CurrentPage as ContentPage)?.Content?.BindingContext as INavigatedAware)?.OnNavigatedTo(new NavigationParameters());
        }
    }
}
