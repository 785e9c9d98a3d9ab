using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class ControlTemplates : ResourceDictionary
    {
        /// <summary>
        /// Code-behind for a XAML resource dictionary; templates are defined in the paired XAML
        /// file.
        /// </summary>
        public ControlTemplates()
        {
            // Loads the compiled XAML; without it the dictionary stays empty.
            InitializeComponent();
        }
    }
}
