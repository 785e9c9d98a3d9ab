using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TargetSettingsPopup : ContentView
    {
        /// <summary>
        /// The XAML compiler finds the toolkit's XAML namespace (xct:) only in assemblies that this
        /// one references in code; this reference makes it one.
        /// </summary>
        private static readonly System.Type ToolkitConverterType = typeof(Xamarin.CommunityToolkit.Converters.ItemSelectedEventArgsConverter);

        public TargetSettingsPopup()
        {
            // Builds the XAML tree; its bindings stay empty until BindingContext is set.
            InitializeComponent();
        }
    }
}
