/*
 * Code-behind for a build-time compiled XAML view whose constructor just loads its markup.
 */
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Views.StepCounter
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StepCounterDailyProgressView
    {
        public StepCounterDailyProgressView()
        {
            InitializeComponent();
        }
    }
}
