/*
 * Defines a reusable Xamarin.Forms content view whose layout is supplied by its paired XAML,
 * compiled at build time.
 */
namespace Component.Wellbeing.NormeVan.Forms.Views{
   using Component.Wellbeing.NormeVan.Helper;
   using global::Xamarin.Forms;
   using global::Xamarin.Forms.PlatformConfiguration;
    using global::Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class InfoBanner : global::Xamarin.Forms.ContentView
    {
        
        public InfoBanner()
        {
            // Builds the XAML-declared children; skipping it leaves the view empty.
            this.InitializeComponent();
        }
    }
}
