/*
 * A settings row view whose toggle column width follows the bindable property ToggleWidth, which
 * defaults to 100.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Views.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WeightSettingsEntry : ContentView
    {
        public static readonly BindableProperty ToggleWidthProperty =
            BindableProperty.Create(nameof(ToggleWidth), typeof(double), typeof(WeightSettingsEntry), 100.0);

        public WeightSettingsEntry()
        {
            InitializeComponent();
            // ToggleColumn comes from the XAML, so this binding has to follow InitializeComponent;
            // after that, the column's width follows ToggleWidth.
            ToggleColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding(nameof(ToggleWidth), source: this));
        }

        public double ToggleWidth
        {
            get => (double)GetValue(ToggleWidthProperty);
            set => SetValue(ToggleWidthProperty, value);
        }
    }
}
