using Component.HearingAsAService.ViewModels;

using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms.Xaml;


namespace Component.HearingAsAService.Forms.Views
{
    /// <summary>
    /// This Contains the Info Page for the HaaS Debug Menu.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HearingAsAServiceInfoPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HearingAsAServiceInfoPage"/> class.
        /// </summary>
        /// <param name="hearingAsAServiceDebugViewModel">hearingAsAServiceDebugViewModel.</param>
        public HearingAsAServiceInfoPage(HearingAsAServiceInfoViewModel hearingAsAServiceDebugViewModel)
        {
            // Set before InitializeComponent so the XAML bindings find the view model when they
            // are created.
            BindingContext = hearingAsAServiceDebugViewModel;

            this.InitializeComponent();
        }

        /// <summary>
        /// The setup method for the <see cref="HearingAsAServiceInfoPage"/> class.
        /// </summary>
        public void Setup()
        {
            // Skips the refresh if BindingContext has since been replaced or cleared.
            if(BindingContext is HearingAsAServiceInfoViewModel hearingAsAServiceDebugViewModel)
            {
                // This is a ContentView, so no page navigation runs; calling OnNavigatedTo here
                // with no parameters is what refreshes the shown values.
                hearingAsAServiceDebugViewModel.OnNavigatedTo(null);
            }
        }
    }
}
