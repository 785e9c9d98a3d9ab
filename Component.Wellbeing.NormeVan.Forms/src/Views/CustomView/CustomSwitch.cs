/*
 * Exposes the switch's OnColor and ThumbColor through two bindable properties of its own, and
 * copies each new value onto the matching base Switch property in a change callback.
 */
using Xamarin.Forms;

namespace Component.Wellbeing.NormeVan.Forms.Views.CustomView
{
    /// <summary>
    /// A switch whose track colour when on and thumb colour are bindable.
    /// </summary>
    public class CustomSwitch : Switch
    {
        /// <summary>
        /// The callback runs only when the value changes, so while the property keeps its default
        /// Color.Default, OnColor is never written and the base switch keeps its own colour.
        /// </summary>
        public static readonly BindableProperty SwitchOnColorProperty =
            BindableProperty.Create(nameof(SwitchOnColor), typeof(Color), typeof(CustomSwitch), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((Switch)bindable).OnColor = (Color)newValue);

        /// <summary>
        /// Same pattern for the thumb colour, written to ThumbColor.
        /// </summary>
        public static readonly BindableProperty SwitchThumbColorProperty =
            BindableProperty.Create(nameof(SwitchThumbColor), typeof(Color), typeof(CustomSwitch), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((Switch)bindable).ThumbColor = (Color)newValue);

        public Color SwitchOnColor
        {
            get => (Color)GetValue(SwitchOnColorProperty);
            set => SetValue(SwitchOnColorProperty, value);
        }

        public Color SwitchThumbColor
        {
            get => (Color)GetValue(SwitchThumbColorProperty);
            set => SetValue(SwitchThumbColorProperty, value);
        }
    }
}
