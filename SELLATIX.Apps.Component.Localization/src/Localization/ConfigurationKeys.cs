/*
 * Holds configuration keys for the localization service; each key is built through one helper, so
 * it shares the same service name.
 */
using Component.Contracts.Models;

namespace Localization
{
    public static class ConfigurationKeys
    {
        private const string ServiceName = "Localization";
        private static ConfigurationKey<T> CreateConfigurationKey<T>(string configName) => new ConfigurationKey<T>(ServiceName, configName, default(T));

        public static readonly ConfigurationKey<string> LocalizationBrand = CreateConfigurationKey<string>(nameof(LocalizationBrand));
    }
}
