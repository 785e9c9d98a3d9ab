/*
 * Provides a view whose bindable ToggleWidth value, 100 by default, drives the width of its
 * ToggleColumn column through a binding.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Views.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeightSettingsEntry : ContentView
    {
        #region Property Changed

        public double ToggleWidth
        {
            get { return (double)GetValue(ToggleWidthProperty); }
            set { SetValue(ToggleWidthProperty, value); }
        }

        #endregion Property Changed

        #region Bindable properties

        /// <summary>
        /// The default of 100.0 holds until a caller or XAML sets ToggleWidth.
        /// </summary>
        public static readonly BindableProperty ToggleWidthProperty =
            BindableProperty.Create(nameof(ToggleWidth), typeof(double), typeof(HeightSettingsEntry), 100.0);

        #endregion Bindable properties

        #region Constructor

        public HeightSettingsEntry()
        {
            InitializeComponent();

            // This must follow InitializeComponent, which creates ToggleColumn from the XAML. The
            // source is this view, so changes to BindingContext don't affect the column width.
            ToggleColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding(nameof(ToggleWidth), source: this));
        }

        #endregion Constructor
    }
}
