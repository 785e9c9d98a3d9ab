/*
 * Drives the feature onboarding popup as a pager over a list of view paths. Setting
 * StackOfPagesToShow resolves every path to a ContentView up front, and CurrentContentView holds
 * the zero-based index of the page on screen. Button labels, visibility and commands are computed
 * from that index on each read, so the index setter raises change events for all of them. On the
 * first page the left button closes onboarding, and on the last page the right button does.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Component.Contracts;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Color = System.Drawing.Color;
using View = Xamarin.Forms.View;

namespace Component.Onboarding.ViewModels
{
    public class FeaturePageShellViewModel : BaseViewModel
    {
        private readonly Command _closeOnboardingCommand;
        private readonly Command _navigateNextCommand;
        private readonly Command _navigatePreviousCommand;
        private readonly IViewRepository _viewRepository;
        private readonly ILocalizationService _localizationService;
        private int _currentContentView;
        private List<string> _stackOfPagesToShow;
        private IEnumerable<View> _onboardingContentViews;

        public FeaturePageShellViewModel(
            IPopupNavigationService popupNavigationService,
            IViewRepository viewRepository,
            IColorRepository colorRepository,
            ILocalizationService localizationService)
        {
            _viewRepository = viewRepository;
            _localizationService = localizationService;
            // Colors are fetched once, blocking on each lookup, and their setters raise no change
            // events, so later repository changes are not picked up.
            SetColorsFromBranding(colorRepository);
            _navigatePreviousCommand = new Command(NavigateToPreviousPage);
            // The list argument passed by the binding is ignored; only the index moves.
            _navigateNextCommand = new Command<IReadOnlyList<string>>(NavigateToNextPage);
            _closeOnboardingCommand = new Command(async () =>
            {
                // Clearing the views empties the bound page list before every popup is removed.
                OnboardingContentViews = null;
                await popupNavigationService.RemoveAllPopupAsync();
            });
        }

        private void NavigateToNextPage(IReadOnlyList<string> obj)
        {
            // Clamped to the last index: with three pages and the index at 2, the index stays 2.
            CurrentContentView = Math.Min(StackOfPagesToShow.Count - 1, CurrentContentView + 1);
        }

        private void NavigateToPreviousPage()
        {
            // Clamped at zero, so moving back from the first page leaves the index at 0.
            CurrentContentView = Math.Max(0, CurrentContentView - 1);
        }

        public IEnumerable<View> OnboardingContentViews
        {
            get => _onboardingContentViews;
            set => SetValue(ref _onboardingContentViews, value);
        }

        public string LeftButtonLabel
        {
            get => _localizationService.GetLocalizedString("Onboarding_Previous");
        }

        public string RightButtonLabel
        {
            // Reads StackOfPagesToShow, as the other computed properties do, so the stack must be
            // set before a binding reads them.
            get => _localizationService.GetLocalizedString(IsLastPage() ? "Onboarding_Close" : "Onboarding_Next");
        }

        public bool IsLeftButtonVisible
        {
            get => !IsFirstPage();
        }

        public bool IsCloseButtonVisible
        {
            get => !IsLastPage();
        }

        public Command LeftButtonCommand
        {
            get => IsFirstPage() ? _closeOnboardingCommand : _navigatePreviousCommand;
        }

        public Command RightButtonCommand
        {
            get => IsLastPage() ? _closeOnboardingCommand : _navigateNextCommand;
        }

        public Command CloseOnboardingCommand { get => _closeOnboardingCommand; }

        public List<string> StackOfPagesToShow
        {
            get => _stackOfPagesToShow;
            set
            {
                SetValue(ref _stackOfPagesToShow, value);
                // Each path is retrieved synchronously by blocking on its task, and the current
                // index is kept as it was.
                OnboardingContentViews = StackOfPagesToShow.Select(x => _viewRepository.Retrieve<ContentView>(x).Result).ToList();
            }
        }

        public int CurrentContentView
        {
            get => _currentContentView;
            set
            {
                // The dependent notifications below fire even when SetValue found the index
                // unchanged.
                SetValue(ref _currentContentView, value);
                NotifyPropertyChanged(nameof(IsCloseButtonVisible));
                NotifyPropertyChanged(nameof(IsLeftButtonVisible));
                NotifyPropertyChanged(nameof(LeftButtonLabel));
                NotifyPropertyChanged(nameof(LeftButtonCommand));
                NotifyPropertyChanged(nameof(RightButtonLabel));
                NotifyPropertyChanged(nameof(RightButtonCommand));
            }
        }
        public Color RightButtonBackgroundColor { get; private set; }
        public Color LeftButtonBackgroundColor { get; private set; }
        public Color BackgroundColor { get; private set; }
        public Color TextColor { get; private set; }

        private void SetColorsFromBranding(IColorRepository colorRepository)
        {
            RightButtonBackgroundColor = colorRepository.Retrieve(ColorKeys.AccentColor).Result;
            LeftButtonBackgroundColor = colorRepository.Retrieve(ColorKeys.ButtonColor).Result;
            BackgroundColor = colorRepository.Retrieve(ColorKeys.BackgroundColor).Result;
            TextColor = colorRepository.Retrieve(ColorKeys.TextColor).Result;
        }

        private bool IsLastPage()
        {
            // With an empty stack no index matches, so neither the last-page nor the first-page
            // rule applies and both buttons get navigation commands.
            return StackOfPagesToShow.Count == CurrentContentView + 1;
        }

        private bool IsFirstPage()
        {
            return StackOfPagesToShow.Any() && CurrentContentView == 0;
        }
    }
}
