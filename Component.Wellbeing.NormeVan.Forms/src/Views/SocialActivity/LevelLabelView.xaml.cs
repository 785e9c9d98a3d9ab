/*
 * Shows a text label above a thin bar, highlighting both when the bound CurrentLevel equals
 * TargetLevel. Label and CurrentLevel changes are pushed into the TextLabel and HorizontalBar
 * elements by static callbacks. TargetLevel is a plain property read only in the CurrentLevel
 * callback, so set it before CurrentLevel changes; changing it later does not restyle the view.
 */
#nullable enable

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Views.SocialActivity
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LevelLabelView : ContentView
    {
        public static readonly BindableProperty LabelProperty =
               BindableProperty.Create(
                   "Label",
                   typeof(string),
                   typeof(LevelLabelView),
                   default(string),
                   BindingMode.OneWay,
                   propertyChanged: LabelChanged);

        public static readonly BindableProperty CurrentLevelProperty =
               BindableProperty.Create(
                   "CurrentLevel",
                   typeof(int),
                   typeof(LevelLabelView),
                   null,
                   BindingMode.OneWay,
                   propertyChanged: CurrentLevelChanged);

        private const int SelectionHeightRequest = 2;
        private const int StandardHeightRequest = 1;

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public int CurrentLevel
        {
            get { return (int)GetValue(CurrentLevelProperty); }
            set { SetValue(CurrentLevelProperty, value); }
        }

        public int TargetLevel { get; set; }

        public LevelLabelView()
        {
            InitializeComponent();
        }

        static void LabelChanged(BindableObject view, object oldLabel, object newLabel)
        {
            var control = view as LevelLabelView;
            // A null new label clears the text, since ToString is called null-conditionally.
            if (control != null)
                control.TextLabel.Text = newLabel?.ToString();
        }

        static void CurrentLevelChanged(BindableObject view, object oldLevel, object newLevel)
        {
            var control = view as LevelLabelView;
            if (control != null)
            {
                // Example: with TargetLevel 3, a new level of 3 gives bold text and a 2-unit bar;
                // 2 or 4 gives normal text and a 1-unit bar.
                bool isHighlighted = (int)newLevel == control.TargetLevel;
                control.TextLabel.FontAttributes = isHighlighted ? FontAttributes.Bold : FontAttributes.None;
                control.HorizontalBar.HeightRequest = isHighlighted ? SelectionHeightRequest : StandardHeightRequest;
                // The highlighted bar is 2 tall with no margin, and the standard bar is 1 tall
                // with a 1-unit bottom margin, so both take 2 units and the layout does not shift.
                control.HorizontalBar.Margin = isHighlighted ? new Thickness(0, 0, 0, 0) : new Thickness(0, 0, 0, 1);
            }
        }
    }
}
