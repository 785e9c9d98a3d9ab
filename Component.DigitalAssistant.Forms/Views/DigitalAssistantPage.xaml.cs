using System;
using Component.DigitalAssistant.Facade;
using Component.DigitalAssistant.Forms.ViewModels;
using Xamarin.Forms;

namespace Component.DigitalAssistant.Forms.Views
{
    /// <summary>
    /// The chat: the assistant's texts, the answers to pick, the undo icon on the user's last
    /// pick, and the settings menu. Each appearing continues the conversation or starts one.
    /// </summary>
    public partial class DigitalAssistantPage : ContentPage
    {
        private readonly DigitalAssistantViewModel _viewModel;
        private readonly IDigitalAssistantFacade _facade;

        public DigitalAssistantPage(DigitalAssistantViewModel viewModel, IDigitalAssistantFacade facade)
        {
            InitializeComponent();
            BindingContext = _viewModel = viewModel;
            _facade = facade;
            _facade.LockUiInteraction += locked => _viewModel.IsBusy = locked;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The assistant's introduction is shown once, for hearing aids ready for it.
            if (await _facade.ShouldShowOnboarding())
            {
                await _viewModel.ShowOnboarding();
                await _facade.OnboardingFinished(true);
            }
            await _facade.NavigatedTo();
        }

        private async void OnSettingsClicked(object sender, EventArgs e)
        {
            await _facade.OpenSettingsActionSheet(_viewModel.IsDebugMode);
        }
    }
}
