using System;
using System.Collections.Generic;
using System.Linq;
using Component.Contracts;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.NormeVan.Forms.Views;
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

        private readonly IViewRepository _viewRepository;
        private readonly INavigationService _navigationService;
        private readonly ILocalizationService _localizationService;
        private Page _shownPage;

        /// <summary>
        /// Title and view path of each tab, in order.
        /// </summary>
        public static readonly List<(string Title, string ViewPath)> Tabs = new List<(string Title, string ViewPath)>
        {
            ("Remote control", RemoteControlClientHelper.HomeViewPath),
            ("Account", AccountPage.Path),
            ("Wellbeing", NavigationPaths.MainMenu),
            ("Hearing aids", HearingSetupPage.Path),
            ("Licence", "/HearingAsAService/LicenseInfoView"),
            ("Assistant", Component.DigitalAssistant.Forms.Startup.DigitalAssistantPagePath),
        };

        public HomePage(IViewRepository viewRepository, INavigationService navigationService, ILocalizationService localizationService)
        {
            _viewRepository = viewRepository;
            _navigationService = navigationService;
            _localizationService = localizationService;
            CurrentPageChanged += OnCurrentPageChanged;
            // A part registers its main view when it starts; wellbeing starts once it is active,
            // so its tab joins then.
            if (!AddTabs())
            {
                Device.StartTimer(TimeSpan.FromSeconds(1), () => !AddTabs());
            }
        }

        /// <summary>
        /// Adds, in their place, the tabs whose views are registered; true once all are there.
        /// </summary>
        private bool AddTabs()
        {
            var index = 0;
            foreach (var (title, viewPath) in Tabs)
            {
                if (Children.All(tab => tab.Title != title))
                {
                    if (!_viewRepository.IsRegistered(viewPath))
                    {
                        continue;
                    }
                    var view = _viewRepository.Retrieve<VisualElement>(viewPath).Result;
                    var page = view as Page ?? new ContentPage { Content = (View)view };
                    page.Title = title;
                    if (view is MainMenu)
                    {
                        // Wellbeing's settings for the calorie calculation are reached from its tab.
                        page.ToolbarItems.Add(new ToolbarItem { Text = _localizationService.GetLocalizedString("Wellbeing_Settings_Calculation_Of_Calories_Title"), Command = new Command(() => _navigationService.NavigateAsync(NavigationPaths.CalorieConfigurationSettingsPage)) });
                    }
                    Children.Insert(index, page);
                }
                index++;
            }
            return Children.Count == Tabs.Count;
        }

        /// <summary>
        /// Shows the tab of the view at <paramref name="viewPath"/>, once it has joined.
        /// </summary>
        public void ShowTab(string viewPath)
        {
            var title = Tabs.First(tab => tab.ViewPath == viewPath).Title;
            CurrentPage = Children.FirstOrDefault(tab => tab.Title == title) ?? CurrentPage;
        }

        /// <summary>
        /// The wellbeing menu is a view that its host sets up while its tab is shown.
        /// </summary>
        private async void OnCurrentPageChanged(object sender, EventArgs e)
        {
            ((_shownPage as ContentPage)?.Content as MainMenu)?.Cleanup();
            _shownPage = CurrentPage;
            // A tab's screen model is told when its tab is shown, as when navigated to.
            ((CurrentPage as ContentPage)?.Content?.BindingContext as INavigatedAware)?.OnNavigatedTo(new NavigationParameters());
            if ((CurrentPage as ContentPage)?.Content is MainMenu menu)
            {
                await menu.Setup();
            }
        }
    }
}
