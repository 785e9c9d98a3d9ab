using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Extensions
{
    /// <summary>
    /// Binds to the themed wellbeing colour "Wellbeing." + ColorKey of the app's resources. The
    /// colour is read when the binding is applied, so it is the one the loader stored by then.
    /// Works without a service provider.
    /// </summary>
    public class ColorExtension : IMarkupExtension<BindingBase>
    {
        public string ColorKey { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            return new Binding(nameof(ThemedColor.Value), source: new ThemedColor("Wellbeing." + ColorKey));
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);

        /// <summary>
        /// Binding source of one themed colour.
        /// </summary>
        private sealed class ThemedColor
        {
            private readonly string _resourceKey;

            public ThemedColor(string resourceKey)
            {
                _resourceKey = resourceKey;
            }

            public object Value => Application.Current != null && Application.Current.Resources.TryGetValue(_resourceKey, out var value) ? value : null;
        }
    }
}
