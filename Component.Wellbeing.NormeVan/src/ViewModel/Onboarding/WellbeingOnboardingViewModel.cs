/*
 * Exposes the onboarding accent, background and text colours as bindable properties, loaded once
 * from the colour repository while the view model is being constructed.
 */
using Color = System.Drawing.Color;
using OnboardingColorKeys = Component.Onboarding.ColorKeys;
using Component.Contracts;

namespace Component.Wellbeing.NormeVan.ViewModel.Onboarding
{
    public class WellbeingOnboardingViewModel : ViewModelBase
    {
        private Color _accentColor;
        private Color _backgroundColor;
        private Color _textColor;

        public WellbeingOnboardingViewModel(IUiThreadService uiThreadService, IColorRepository colorRepository)
            : base(uiThreadService)
        {
            DefineOnboardingColors(colorRepository);
        }

        /// <summary>
        /// Blocks on each Retrieve task through Result, so all three colours are assigned before
        /// the constructor returns; a failed task surfaces as an AggregateException thrown from the
        /// constructor.
        /// </summary>
        private void DefineOnboardingColors(IColorRepository colorRepository)
        {
            AccentColor = colorRepository.Retrieve(OnboardingColorKeys.AccentColor).Result;
            BackgroundColor = colorRepository.Retrieve(OnboardingColorKeys.BackgroundColor).Result;
            TextColor = colorRepository.Retrieve(OnboardingColorKeys.TextColor).Result;
        }

        public Color AccentColor
        {
            get => _accentColor;
            set => SetValue(ref _accentColor, value);
        }

        public Color BackgroundColor
        {
            get => _backgroundColor;
            set => SetValue(ref _backgroundColor, value);
        }

        public Color TextColor
        {
            get => _textColor;
            set => SetValue(ref _textColor, value);
        }
    }
}
