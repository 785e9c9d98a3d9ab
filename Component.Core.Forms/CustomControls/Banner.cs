/*
 * Builds a horizontal row of an icon label, a message label and an action button. Each inner
 * control binds to the Banner's own bindable properties with the Banner as the binding source, so
 * setting a property on the Banner updates the children directly. TextColor drives the text of all
 * three children at once. The message label expands to fill the width left between the icon and
 * the button.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Component.Core.Forms.CustomControls
{
    /// <summary>
    /// A notice: an icon glyph, a message and an optional action button that runs a command.
    /// </summary>
    public class Banner : ContentView
    {
        /// <summary>
        /// Icon is plain label text, so the glyph drawn depends on IconFontFamily; both are
        /// normally set together.
        /// </summary>
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(string), typeof(Banner));
        /// <summary>
        /// Default sizes are 24 for the icon and 14 for the message and button text.
        /// </summary>
        public static readonly BindableProperty IconFontSizeProperty = BindableProperty.Create(nameof(IconFontSize), typeof(double), typeof(Banner), 24d);
        public static readonly BindableProperty IconFontFamilyProperty = BindableProperty.Create(nameof(IconFontFamily), typeof(string), typeof(Banner));
        public static readonly BindableProperty MessageProperty = BindableProperty.Create(nameof(Message), typeof(string), typeof(Banner));
        public static readonly BindableProperty MessageFontSizeProperty = BindableProperty.Create(nameof(MessageFontSize), typeof(double), typeof(Banner), 14d);
        /// <summary>
        /// Color.Default leaves the text colour of each child to the platform default.
        /// </summary>
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Banner), Color.Default);
        public static readonly BindableProperty ActionButtonTextProperty = BindableProperty.Create(nameof(ActionButtonText), typeof(string), typeof(Banner));
        public static readonly BindableProperty ActionButtonTextFontSizeProperty = BindableProperty.Create(nameof(ActionButtonTextFontSize), typeof(double), typeof(Banner), 14d);
        public static readonly BindableProperty ActionButtonCommandProperty = BindableProperty.Create(nameof(ActionButtonCommand), typeof(ICommand), typeof(Banner));
        /// <summary>
        /// Defaults to true, so the button stays in the row even with no text or command set; set
        /// it to false to hide it.
        /// </summary>
        public static readonly BindableProperty IsActionButtonVisibleProperty = BindableProperty.Create(nameof(IsActionButtonVisible), typeof(bool), typeof(Banner), true);

        public Banner()
        {
            var icon = new Label { VerticalOptions = LayoutOptions.Center };
            // Using source: this binds to the Banner itself, so a BindingContext set on the
            // Banner, such as a view model, does not redirect these inner bindings.
            icon.SetBinding(Label.TextProperty, new Binding(nameof(Icon), source: this));
            icon.SetBinding(Label.FontSizeProperty, new Binding(nameof(IconFontSize), source: this));
            icon.SetBinding(Label.FontFamilyProperty, new Binding(nameof(IconFontFamily), source: this));
            icon.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
            var message = new Label { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand };
            message.SetBinding(Label.TextProperty, new Binding(nameof(Message), source: this));
            message.SetBinding(Label.FontSizeProperty, new Binding(nameof(MessageFontSize), source: this));
            message.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
            // The transparent background lets the banner's own background show behind the button.
            var actionButton = new Button { BackgroundColor = Color.Transparent };
            actionButton.SetBinding(Button.TextProperty, new Binding(nameof(ActionButtonText), source: this));
            actionButton.SetBinding(Button.FontSizeProperty, new Binding(nameof(ActionButtonTextFontSize), source: this));
            actionButton.SetBinding(Button.TextColorProperty, new Binding(nameof(TextColor), source: this));
            // A bound command whose CanExecute returns false leaves the button disabled.
            actionButton.SetBinding(Button.CommandProperty, new Binding(nameof(ActionButtonCommand), source: this));
            // IsVisibleProperty is the inherited visual element property, applied here to the
            // button; in the stack layout, a hidden button takes no space.
            actionButton.SetBinding(IsVisibleProperty, new Binding(nameof(IsActionButtonVisible), source: this));
            // Children are placed left to right as icon, message, button, with 10 units of padding
            // on every side.
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10), Children = { icon, message, actionButton } };
        }

        /// <summary>
        /// Each CLR property only reads or writes its bindable property, so XAML bindings and code
        /// setters share one value store.
        /// </summary>
        public string Icon { get => (string)GetValue(IconProperty); set => SetValue(IconProperty, value); }

        public double IconFontSize { get => (double)GetValue(IconFontSizeProperty); set => SetValue(IconFontSizeProperty, value); }

        public string IconFontFamily { get => (string)GetValue(IconFontFamilyProperty); set => SetValue(IconFontFamilyProperty, value); }

        public string Message { get => (string)GetValue(MessageProperty); set => SetValue(MessageProperty, value); }

        public double MessageFontSize { get => (double)GetValue(MessageFontSizeProperty); set => SetValue(MessageFontSizeProperty, value); }

        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }

        public string ActionButtonText { get => (string)GetValue(ActionButtonTextProperty); set => SetValue(ActionButtonTextProperty, value); }

        public double ActionButtonTextFontSize { get => (double)GetValue(ActionButtonTextFontSizeProperty); set => SetValue(ActionButtonTextFontSizeProperty, value); }

        public ICommand ActionButtonCommand { get => (ICommand)GetValue(ActionButtonCommandProperty); set => SetValue(ActionButtonCommandProperty, value); }

        public bool IsActionButtonVisible { get => (bool)GetValue(IsActionButtonVisibleProperty); set => SetValue(IsActionButtonVisibleProperty, value); }
    }
}
