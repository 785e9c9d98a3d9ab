using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ControlTemplates : ResourceDictionary
    {
        /// <summary>
        /// InitializeComponent loads the compiled XAML templates; without it the dictionary stays
        /// empty.
        /// </summary>
        public ControlTemplates() => InitializeComponent();
    }
}
