/*
 * Builds the introduction page in code and binds each control to the view model by property name.
 * A renamed view-model property therefore breaks its binding without a compile error. The view
 * model is also kept in a field so it can be told each time the page appears.
 */
using SELLATIX.Apps.Component.PairingIdSync.ViewModel;
using Xamarin.Forms;

namespace SELLATIX.Apps.Component.PairingIdSync.View
{
    /// <summary>
    /// The introduction to a setup task: its title and description, Next to the setup page and,
    /// where the brand allows re-selecting the hearing instruments, Back.
    /// </summary>
    public class EasyFitIntroductionPage : ContentPage
    {
        private readonly EasyFitIntroductionPageViewModel _viewModel;

        public EasyFitIntroductionPage(EasyFitIntroductionPageViewModel viewModel)
        {
            BindingContext = _viewModel = viewModel;
            this.SetBinding(TitleProperty, nameof(EasyFitIntroductionPageViewModel.Title));
            var description = new Label();
            description.SetBinding(Label.TextProperty, nameof(EasyFitIntroductionPageViewModel.Description));
            var next = new Button { AutomationId = "NextButton" };
            next.SetBinding(Button.TextProperty, nameof(EasyFitIntroductionPageViewModel.ButtonText));
            next.SetBinding(Button.CommandProperty, nameof(EasyFitIntroductionPageViewModel.NextCommand));
            var back = new ImageButton { AutomationId = "BackButton" };
            back.SetBinding(IsVisibleProperty, nameof(EasyFitIntroductionPageViewModel.IsBackButtonVisible));
            back.SetBinding(ImageButton.CommandProperty, nameof(EasyFitIntroductionPageViewModel.BackCommand));
            // Back is added first, so it sits above the description in the vertical stack.
            Content = new StackLayout { Children = { back, description, next } };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs after the base handler on every appearance, not only the first one.
            _viewModel.OnAppearing();
        }
    }
}
