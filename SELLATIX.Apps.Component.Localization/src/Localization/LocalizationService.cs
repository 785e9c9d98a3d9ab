/*
 * Returns localized strings from a brand-specific ResourceManager, formats them with optional
 * arguments, and returns the key itself when no resource exists. The constructor captures the
 * current culture once and subscribes to configuration changes. It then reads the brand
 * synchronously to build the first ResourceManager. Later brand changes replace that manager in
 * place. Dispose detaches the change handler.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Resources;
using Component.Contracts;
using Component.Contracts.Models;

namespace Localization
{
    [ExcludeFromCodeCoverage]
    public sealed class LocalizationService : ILocalizationService, IDisposable
    {
        private readonly IConfigurationService _configurationService;
        private readonly CultureInfo _cultureInfo;
        /// <summary>
        /// Not readonly because brand changes replace it; it stays null until a non-null brand is
        /// read.
        /// </summary>
        private ResourceManager _resourceManager;

        public LocalizationService(IConfigurationService configurationService, ICultureInfoService cultureInfoService)
        {
            _configurationService = configurationService;
            _cultureInfo = cultureInfoService.GetCurrentCulture();
            _configurationService.ConfigurationChanged += OnConfigurationChanged;
            var brand = _configurationService.GetConfiguration(ConfigurationKeys.LocalizationBrand).GetAwaiter().GetResult();
            if (brand != null)
            {
                UpdateResourceManager(brand);
            }
        }

        public string GetLocalizedStringByExplicitCultureInfo(CultureInfo culture, string key, params string[] args)
        {
            // A missing resource yields null, so the raw key is returned; for example, "Greeting"
            // comes back as "Greeting".
            var localization = _resourceManager.GetString(key, culture);
            if (localization == null)
            {
                return key;
            }

            // Formatting runs only when arguments are given, so text with literal braces stays as
            // it is when none are passed.
            if (args != null && args.Any())
            {
                localization = string.Format(localization, args.ToArray());
            }

            return localization;
        }

        public string GetLocalizedString(string key, params string[] args)
        {
            return GetLocalizedStringByExplicitCultureInfo(_cultureInfo, key, args);
        }

        public void Dispose()
        {
            _configurationService.ConfigurationChanged -= OnConfigurationChanged;
        }

        private void OnConfigurationChanged(object sender, ConfigurationChangedEventArgs args)
        {
            // Changes that don't include the brand key leave the current manager as it is.
            if (args.TryGetValue(ConfigurationKeys.LocalizationBrand, out var brand))
            {
                UpdateResourceManager(brand);
            }
        }

        private void UpdateResourceManager(string brand)
        {
            _resourceManager = ResourceManagerAccess.ForBrand(brand);
        }
    }
}
