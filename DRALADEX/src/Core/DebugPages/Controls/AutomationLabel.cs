using Xamarin.Forms;

namespace DRALADEX.Core.DebugPages.Controls
{
    /// <summary>
    /// A Label whose AutomationId can be bound. The first value is copied onto the element's own
    /// AutomationId, which can only be set once.
    /// </summary>
    public class AutomationLabel : Label
    {
        public static readonly BindableProperty AutomationIdProperty =
            BindableProperty.Create("AutomationId", typeof(string), typeof(AutomationLabel), null,
                BindingMode.OneWay, null, OnAutomationIdChanged);

        public new string AutomationId
        {
            get => (string)GetValue(AutomationIdProperty);
            set => SetValue(AutomationIdProperty, value);
        }

        private static void OnAutomationIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var element = (Element)(bindable as Label);
            if (element.AutomationId == null)
                element.AutomationId = newValue as string;
        }
    }
}
