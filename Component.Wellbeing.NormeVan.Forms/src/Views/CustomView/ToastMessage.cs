/*
 * Shows a bound message in a rounded, translucent dark frame at the bottom centre, and hides it
 * again after a fixed delay. Visibility follows the Show property directly. A true value also
 * starts a one-shot timer that sets Show back to false; that change hides the view through the
 * same callback and, through the two-way binding, resets the bound source.
 */
using System;
using Xamarin.Forms;

namespace Component.Wellbeing.NormeVan.Forms.Views.CustomView
{
    /// <summary>
    /// A short message shown while <see cref="Show"/> is true; it hides itself after two seconds
    /// and writes Show back to false, so the next true shows it again.
    /// </summary>
    public class ToastMessage : ContentView
    {
        /// <summary>
        /// The delay between showing the toast and the timer's single tick.
        /// </summary>
        private static readonly TimeSpan Duration = TimeSpan.FromSeconds(2);

        public static readonly BindableProperty MessageProperty =
            BindableProperty.Create(nameof(Message), typeof(string), typeof(ToastMessage));

        /// <summary>
        /// Two-way, so the reset made by the timer reaches the view model.
        /// </summary>
        public static readonly BindableProperty ShowProperty =
            BindableProperty.Create(nameof(Show), typeof(bool), typeof(ToastMessage), false, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((ToastMessage)bindable).OnShowChanged((bool)newValue));

        public ToastMessage()
        {
            var label = new Label { HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.White };
            label.SetBinding(Label.TextProperty, new Binding(nameof(Message), source: this));
            Content = new Frame { Content = label, BackgroundColor = Color.FromRgba(0, 0, 0, 0.7), CornerRadius = 20, HasShadow = false };
            VerticalOptions = LayoutOptions.End;
            HorizontalOptions = LayoutOptions.Center;
            // Hidden from the start, which matches Show's default of false, for which the callback
            // never runs.
            IsVisible = false;
        }

        public string Message
        {
            get => (string)GetValue(MessageProperty);
            set => SetValue(MessageProperty, value);
        }

        public bool Show
        {
            get => (bool)GetValue(ShowProperty);
            set => SetValue(ShowProperty, value);
        }

        private void OnShowChanged(bool show)
        {
            IsVisible = show;
            if (show)
            {
                // Returning false makes the timer fire only once. The timer sets Show rather than
                // IsVisible, so the bound source also sees false.
                Device.StartTimer(Duration, () =>
                {
                    Show = false;
                    return false;
                });
            }
        }
    }
}
