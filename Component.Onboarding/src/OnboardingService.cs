/*
 * Keeps registered onboarding content as a welcome page path plus named groups of feature page
 * paths, and on Show decides which of them to present. That decision reads a persisted record of
 * paths already shown, then overwrites the record with the current registrations before picking
 * pages by scope. Show binds a FeaturePageShellViewModel to the feature popup page and, when a
 * welcome page is due, a WelcomePageShellViewModel to the welcome popup page, then opens one
 * popup. Registration state lives in this instance, so pages must be registered on the same
 * instance that later calls Show.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using Component.Onboarding.ViewModels;
using Microsoft.Extensions.Logging;
using Rg.Plugins.Popup.Services;

namespace Component.Onboarding
{
    public sealed class OnboardingService : IOnboardingService
    {
        private readonly IPopupNavigationService _popupNavigationService;
        private readonly IConfigurationService _configurationService;
        private readonly IViewRepository _viewRepository;
        private readonly IColorRepository _colorRepository;
        private readonly ILocalizationService _localizationService;
        private readonly ILogger<OnboardingService> _logger;
        /// <summary>
        /// The constant's value is its own name, used as the configuration entry name for the list
        /// of shown feature pages.
        /// </summary>
        private const string ListOfShownPagesConfigurationKey = nameof(ListOfShownPagesConfigurationKey);
        private const string WelcomePageConfigurationKey = "ShownWelcomePageConfigurationKey";
        private const string WelcomePagePath = "/onboarding/welcome";
        private const string FeaturePagePath = "/onboarding/feature";
        /// <summary>
        /// Sorted by group name, so flattening the values yields pages grouped in ascending
        /// group-name order, not registration order.
        /// </summary>
        internal IDictionary<string, string[]> GroupsAndTheirPages { get; } = new SortedDictionary<string, string[]>();
        internal readonly ConfigurationKey<List<string>> ShownPagesConfigurationKey;
        internal readonly ConfigurationKey<string> ShownWelcomePageConfigurationKey;

        public OnboardingService(
            IPopupNavigationService popupNavigationService,
            IConfigurationService configurationService,
            IViewRepository viewRepository,
            IColorRepository colorRepository,
            ILocalizationService localizationService,
            ILogger<OnboardingService> logger)
        {
            _popupNavigationService = popupNavigationService;
            _configurationService = configurationService;
            _viewRepository = viewRepository;
            _colorRepository = colorRepository;
            _localizationService = localizationService;
            _logger = logger;
            // Both keys are scoped by this type's full name and default to null, which
            // DeterminePagesToShow treats as nothing shown yet.
            ShownPagesConfigurationKey = new ConfigurationKey<List<string>>(typeof(OnboardingService).FullName, ListOfShownPagesConfigurationKey, null);
            ShownWelcomePageConfigurationKey = new ConfigurationKey<string>(typeof(OnboardingService).FullName, WelcomePageConfigurationKey, null);
        }

        public Task RegisterWelcomePage(string viewsPath)
        {
            // Only logs when a welcome page is already set; the new path still replaces the old
            // one.
            AssertWelcomePageIsNotAlreadySet();
            WelcomePage = viewsPath;
            return Task.CompletedTask;
        }

        public string WelcomePage { get; private set; }

        public Task RegisterOnboardingPages(string group, params string[] viewsPaths)
        {
            // Both checks only log warnings; a repeated group name is overwritten below and
            // duplicate paths across groups are kept.
            AssertTheGroupIsNotAlreadyRegistered(group);
            AssertNoneOfTheViewPathsAreAlreadyRegistered(viewsPaths);
            GroupsAndTheirPages[group] = viewsPaths;
            return Task.CompletedTask;
        }

        public Task UnregisterOnboardingPages(string group, params string[] viewsPaths)
        {
            if (!GroupsAndTheirPages.ContainsKey(group))
            {
                _logger.LogWarning($"Your are trying to unregister Group {group} which is not registered");
            }
            else
            {
                // The group stays registered even when every path is removed, leaving an empty
                // array.
                LogWarningForUnregisteredViewsPaths(group, viewsPaths);
                var alreadyRegisteredPages = GroupsAndTheirPages[group];
                alreadyRegisteredPages = alreadyRegisteredPages.Where(path => !viewsPaths.Contains(path)).ToArray();
                GroupsAndTheirPages[group] = alreadyRegisteredPages;
            }
            return Task.CompletedTask;
        }

        public async Task Show(OnboardingScope scope = OnboardingScope.NonRepeatingPagesOnly)
        {
            var (welcomePageToShow, stackOfPagesToShow) = await DeterminePagesToShow(scope);
            // An empty feature stack shows nothing, even when a welcome page was returned,
            // although the shown-pages record has already been updated by then.
            if (stackOfPagesToShow.Any())
            {
                if (!string.IsNullOrEmpty(welcomePageToShow))
                {
                    // The welcome view model gets the registered WelcomePage as content and the
                    // shared popup navigation so it can track when popups close.
                    var welcomeViewModel = new WelcomePageShellViewModel(_viewRepository, _popupNavigationService, _colorRepository, _localizationService, PopupNavigation.Instance)
                    {
                        ContentPath = WelcomePage
                    };
                    (await _viewRepository.Retrieve<Rg.Plugins.Popup.Pages.PopupPage>(WelcomePagePath)).BindingContext = welcomeViewModel;
                    // The feature page is bound before the welcome popup opens because the welcome
                    // page's discover command opens the feature popup path directly.
                    await SetupFeaturePageShellView(stackOfPagesToShow);
                    await _popupNavigationService.ShowPopupAsync(WelcomePagePath);
                }
                else
                {
                    await SetupFeaturePageShellView(stackOfPagesToShow);
                    await _popupNavigationService.ShowPopupAsync(FeaturePagePath);
                }
            }
        }

        private async Task SetupFeaturePageShellView(List<string> stackOfPagesToShow)
        {
            var featurePageShellViewModel = new FeaturePageShellViewModel(_popupNavigationService, _viewRepository, _colorRepository, _localizationService)
            {
                StackOfPagesToShow = stackOfPagesToShow
            };
            (await _viewRepository.Retrieve<Rg.Plugins.Popup.Pages.PopupPage>(FeaturePagePath)).BindingContext = featurePageShellViewModel;
        }

        private async Task<(string welcomePage, List<string> stackOfPages)> DeterminePagesToShow(OnboardingScope onboardingScope)
        {
            // A missing record becomes an empty list; the previously stored welcome page, which
            // may be null, is appended so the non-repeating check below also covers it.
            var alreadyShownPages = await _configurationService.GetConfiguration(ShownPagesConfigurationKey) ?? new List<string>();
            alreadyShownPages.Add(await _configurationService.GetConfiguration(ShownWelcomePageConfigurationKey));

            // The record is rewritten with the current registrations before the scope is examined,
            // so every call to Show marks all currently registered pages and the welcome page as
            // shown, whatever the scope.
            await _configurationService.SetConfiguration(ShownWelcomePageConfigurationKey, WelcomePage);
            await _configurationService.SetConfiguration(ShownPagesConfigurationKey, AllPagesWithoutWelcomePage.ToList());
            switch (onboardingScope)
            {
                case OnboardingScope.Complete:
                    return (WelcomePage, AllFeaturePages.ToList());
                case OnboardingScope.FeaturePagesOnly:
                    return (null, AllPagesWithoutWelcomePage.ToList());
                case OnboardingScope.NonRepeatingPagesOnly:
                    // Example: groups {"a": ["/x", "/y"]}, stored pages ["/x"], stored welcome
                    // "/w" and WelcomePage "/w" give no welcome page and a stack of ["/y"].
                    return (alreadyShownPages.Contains(WelcomePage) ? null : WelcomePage, AllFeaturePages.Except(alreadyShownPages).ToList());
                default:
                    // Any other enum value yields an empty stack, which Show treats as nothing to
                    // display.
                    return (null, new List<string>());
            }
        }

        /// <summary>
        /// Flattens every group's paths lazily, so each enumeration reflects the dictionary at that
        /// moment.
        /// </summary>
        private IEnumerable<string> AllFeaturePages
        {
            get => GroupsAndTheirPages.Values.SelectMany(group => group);
        }

        private IEnumerable<string> AllPagesWithoutWelcomePage
        {
            get => GroupsAndTheirPages.Values.SelectMany(group => group);
        }

        private void AssertNoneOfTheViewPathsAreAlreadyRegistered(string[] viewsPaths)
        {
            // Collects paths from all groups, including the one being registered if it already
            // exists, then logs the overlap without rejecting it.
            var pagesRegisteredBefore = new HashSet<string>(GroupsAndTheirPages.Values.SelectMany(pages => pages));

            if (!pagesRegisteredBefore.Overlaps(viewsPaths))
            {
                return;
            }
            var usedViewPaths = string.Join(", ", pagesRegisteredBefore.Intersect(viewsPaths));
            _logger.LogWarning($"You are trying to register view paths: {string.Join(", ", viewsPaths)} which are already registered: {usedViewPaths}");
        }

        private void AssertTheGroupIsNotAlreadyRegistered(string group)
        {
            if (GroupsAndTheirPages.ContainsKey(group))
            {
                _logger.LogWarning($"Your are trying to register Group {group} which is already registered");
            }
        }

        private void AssertWelcomePageIsNotAlreadySet()
        {
            if (!IsWelcomePageSet())
            {
                return;
            }
            _logger.LogWarning($"{WelcomePage} is already set as the welcome page");
        }

        private bool IsWelcomePageSet()
        {
            return !string.IsNullOrEmpty(WelcomePage);
        }

        /// <summary>
        /// Indexes the group directly, so callers must have confirmed it exists; each path not in
        /// the group gets its own warning.
        /// </summary>
        private void LogWarningForUnregisteredViewsPaths(string group, string[] viewsPaths)
        {
            foreach (var viewPath in viewsPaths)
            {
                if (!GroupsAndTheirPages[group].Contains(viewPath))
                {
                    _logger.LogWarning($"Your are trying to unregister view {viewPath} which is not registered in Group {group}");
                }
            }
        }
    }
}
