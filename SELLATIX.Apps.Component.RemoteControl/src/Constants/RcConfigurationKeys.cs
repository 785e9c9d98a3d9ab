/*
 * Public configuration keys for feature availability, plus the factory that builds every key of
 * this component under the "RemoteControl" service name.
 */
using Component.Contracts.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Constants
{
    public static class RcConfigurationKeys
    {
        /// <summary>
        /// Scope shared by all keys here and in InternalConfigurationKeys, because the factory
        /// always passes it.
        /// </summary>
        internal const string ServiceName = "RemoteControl";

        public static readonly ConfigurationKey<bool> IsMaskModeFeatureAvailable = CreateConfigurationKey<bool>(nameof(IsMaskModeFeatureAvailable));

        public static readonly ConfigurationKey<bool> IsBabyBoomerFeatureAvailable = CreateConfigurationKey<bool>(nameof(IsBabyBoomerFeatureAvailable));

        public static readonly ConfigurationKey<bool> IsAmbientModeFeatureAvailable = CreateConfigurationKey<bool>(nameof(IsAmbientModeFeatureAvailable));

        public static readonly ConfigurationKey<bool> IsMyModeFeatureAvailable = CreateConfigurationKey<bool>(nameof(IsMyModeFeatureAvailable));

        public static readonly ConfigurationKey<bool> IsCrosBicrosFeatureAvailable = CreateConfigurationKey<bool>(nameof(IsCrosBicrosFeatureAvailable));

        /// <summary>
        /// Without an explicit defaultValue the key falls back to default(T), so the feature flags
        /// above carry false as their default.
        /// </summary>
        internal static ConfigurationKey<T> CreateConfigurationKey<T>(string configName, T defaultValue = default)
        {
            return new ConfigurationKey<T>(ServiceName, configName, defaultValue);
        }
    }
}
