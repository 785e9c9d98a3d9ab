using System;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Extensions
{
    /// <summary>
    /// The view model of type <see cref="ViewModelType"/> from the wellbeing service provider.
    /// Works without a service provider.
    /// </summary>
    public class ProvideViewModelExtension : IMarkupExtension
    {
        public Type ViewModelType { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return NormeVan.Startup.ServiceProvider.GetRequiredService(ViewModelType);
        }
    }
}
