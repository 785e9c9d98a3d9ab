/*
 * Shows two side-by-side buttons labelled with LeftText and RightText. Clicking a button writes
 * its text into SelectedItem, which binds two-way by default, so the choice flows back to the
 * bound source. All seven bindable properties share one change callback, Refresh, which rewrites
 * both button texts and repaints both buttons. Until one of these properties changes, the buttons
 * keep their initial state with no text.
 */
using Xamarin.Forms;

namespace Component.Core.Forms.CustomControls
{
    /// <summary>
    /// A choice between two texts; SelectedItem holds the chosen text and binds two-way.
    /// </summary>
    public class ToggleView : ContentView
    {
        public static readonly BindableProperty LeftTextProperty = BindableProperty.Create(nameof(LeftText), typeof(string), typeof(ToggleView), propertyChanged: Refresh);
        public static readonly BindableProperty RightTextProperty = BindableProperty.Create(nameof(RightText), typeof(string), typeof(ToggleView), propertyChanged: Refresh);
        /// <summary>
        /// TwoWay is the default mode, so a XAML binding written without a Mode still sends clicks
        /// back to the view model.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(string), typeof(ToggleView), defaultBindingMode: BindingMode.TwoWay, propertyChanged: Refresh);
        public static readonly BindableProperty SelectedBackgroundColorProperty = BindableProperty.Create(nameof(SelectedBackgroundColor), typeof(Color), typeof(ToggleView), Color.Default, propertyChanged: Refresh);
        public static readonly BindableProperty NonSelectedBackgroundColorProperty = BindableProperty.Create(nameof(NonSelectedBackgroundColor), typeof(Color), typeof(ToggleView), Color.Default, propertyChanged: Refresh);
        public static readonly BindableProperty SelectedTextColorProperty = BindableProperty.Create(nameof(SelectedTextColor), typeof(Color), typeof(ToggleView), Color.Default, propertyChanged: Refresh);
        public static readonly BindableProperty NonSelectedTextColorProperty = BindableProperty.Create(nameof(NonSelectedTextColor), typeof(Color), typeof(ToggleView), Color.Default, propertyChanged: Refresh);

        /// <summary>
        /// The buttons are created by field initializers before the constructor runs, so Refresh
        /// always finds them.
        /// </summary>
        private readonly Button _left = new Button();
        private readonly Button _right = new Button();

        public ToggleView()
        {
            // Setting the text that is already selected raises no change, so clicking the selected
            // button does nothing.
            _left.Clicked += (sender, args) => SelectedItem = LeftText;
            _right.Clicked += (sender, args) => SelectedItem = RightText;
            // Zero spacing makes the two buttons touch, so they look like one segmented control.
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0, Children = { _left, _right } };
        }

        public string LeftText { get => (string)GetValue(LeftTextProperty); set => SetValue(LeftTextProperty, value); }

        public string RightText { get => (string)GetValue(RightTextProperty); set => SetValue(RightTextProperty, value); }

        public string SelectedItem { get => (string)GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

        public Color SelectedBackgroundColor { get => (Color)GetValue(SelectedBackgroundColorProperty); set => SetValue(SelectedBackgroundColorProperty, value); }

        public Color NonSelectedBackgroundColor { get => (Color)GetValue(NonSelectedBackgroundColorProperty); set => SetValue(NonSelectedBackgroundColorProperty, value); }

        public Color SelectedTextColor { get => (Color)GetValue(SelectedTextColorProperty); set => SetValue(SelectedTextColorProperty, value); }

        public Color NonSelectedTextColor { get => (Color)GetValue(NonSelectedTextColorProperty); set => SetValue(NonSelectedTextColorProperty, value); }

        /// <summary>
        /// Refresh ignores the old and new values and reads every property again, which lets one
        /// callback serve all seven properties.
        /// </summary>
        private static void Refresh(BindableObject bindable, object oldValue, object newValue)
        {
            var toggle = (ToggleView)bindable;
            toggle._left.Text = toggle.LeftText;
            toggle._right.Text = toggle.RightText;
            // Selection is matched by text. For example, with "Day", "Week" and SelectedItem
            // "Week", only the right button gets the selected colours. If both texts are equal,
            // both buttons paint as selected when SelectedItem matches. A SelectedItem that
            // matches neither text leaves both buttons unselected.
            Paint(toggle._left, toggle, toggle.SelectedItem == toggle.LeftText);
            Paint(toggle._right, toggle, toggle.SelectedItem == toggle.RightText);
        }

        /// <summary>
        /// Picks the background and text colours as a pair from the selected or the non-selected
        /// set.
        /// </summary>
        private static void Paint(Button button, ToggleView toggle, bool isSelected)
        {
            button.BackgroundColor = isSelected ? toggle.SelectedBackgroundColor : toggle.NonSelectedBackgroundColor;
            button.TextColor = isSelected ? toggle.SelectedTextColor : toggle.NonSelectedTextColor;
        }
    }
}
