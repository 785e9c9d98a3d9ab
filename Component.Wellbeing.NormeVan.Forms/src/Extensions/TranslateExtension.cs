using System;
using Component.Contracts;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Extensions
{
    /// <summary>
    /// The localised text of the key <see cref="Text"/>, read once when the markup is built.
    /// Works without a service provider.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return NormeVan.Startup.ServiceProvider.GetRequiredService<ILocalizationService>().GetLocalizedString(Text);
        }
    }
}
