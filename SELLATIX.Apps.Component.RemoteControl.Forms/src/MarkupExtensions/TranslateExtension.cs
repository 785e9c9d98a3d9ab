using System;
using Component.Contracts;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELLATIX.Apps.Component.RemoteControl.Forms.MarkupExtensions
{
    /// <summary>
    /// The localised text of the key <see cref="Text"/>, read when the view is built.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return Startup.ServiceProvider.GetRequiredService<ILocalizationService>().GetLocalizedString(Text);
        }
    }
}
