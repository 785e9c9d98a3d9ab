using Xamarin.Forms;

namespace DRALADEX.Core.DebugPages.Controls
{
    /// <summary>
    /// A Label whose AutomationId can be bound. Changes are copied onto the element's own
    /// AutomationId.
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
            ((Element)(bindable as Label)).AutomationId = newValue as string;
        }
    }
}
