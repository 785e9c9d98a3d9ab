/*
 * Turns a XAML text key into a localized string through a localization service, resolved once from
 * the app's static service provider when the extension is constructed.
 */
using System;
using Component.Contracts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.ADB2CAuthorization.Forms.MarkupExtension
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        private readonly ILocalizationService _localizationService;

        public string Text { get; set; }

        public TranslateExtension() : this(() => Startup.ServiceProvider.GetService<ILocalizationService>()) 
        {

        }

        public TranslateExtension(Func<ILocalizationService> resolveLocalizationService)
        {
            _localizationService = resolveLocalizationService();
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A missing key yields null without calling the service.
            if(Text != null)
            { 
                return _localizationService.GetLocalizedString(Text);
            }

            return null;
        }
    }
}
