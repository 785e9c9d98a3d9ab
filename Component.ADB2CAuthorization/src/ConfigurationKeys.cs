/*
 * Declares typed keys for values stored through the configuration system. The two backend keys use
 * the BackendConfiguration service name and a null default. Every other key is made by one of two
 * helpers under the Component.ADB2CAuthorization service name; the helpers differ only in whether
 * the default is default(T) or an explicit value. Each key name comes from its field name via
 * nameof, so renaming a field changes the key that is stored.
 */
using System;
using Component.ADB2CAuthorization.Model;
using Component.Contracts.Models;

namespace Component.ADB2CAuthorization
{
    public static class ConfigurationKeys
    {
        private const string ServiceName = "Component.ADB2CAuthorization";
        private const string ServiceNameBackendConfiguration = "BackendConfiguration";

        public static readonly ConfigurationKey<string> BackendEnvironment = new ConfigurationKey<string>(
            ServiceNameBackendConfiguration,
            nameof(BackendEnvironment),
            null);

        public static readonly ConfigurationKey<BackendConfiguration> BackendConfiguration =
            new ConfigurationKey<BackendConfiguration>(
                ServiceNameBackendConfiguration,
                nameof(BackendConfiguration),
                null);

        /// <summary>
        /// Defaults to null.
        /// </summary>
        public static readonly ConfigurationKey<string> Adb2CUserAccountId =
            CreateConfigurationKey<string>(nameof(Adb2CUserAccountId));

        /// <summary>
        /// Defaults to DateTime.MinValue, which is default(DateTime).
        /// </summary>
        public static readonly ConfigurationKey<DateTime> Adb2CUserSignedInDate =
            CreateConfigurationKey<DateTime>(nameof(Adb2CUserSignedInDate));

        /// <summary>
        /// The explicit false equals default(bool); it only states the default at the declaration.
        /// </summary>
        public static readonly ConfigurationKey<bool> FirstLoginCompleted =
            CreateConfigurationKey(nameof(FirstLoginCompleted), false);

        public static readonly ConfigurationKey<bool> WellbeingIntroductionComplete =
            CreateConfigurationKey(nameof(WellbeingIntroductionComplete), false);

        /// <summary>
        /// T is given explicitly because the one-argument helper has no value to infer it from.
        /// </summary>
        public static readonly ConfigurationKey<bool> IsAppAlphaBuild =
            CreateConfigurationKey<bool>(nameof(IsAppAlphaBuild));

        public static readonly ConfigurationKey<string> ClaimUserId =
            CreateConfigurationKey<string>(nameof(ClaimUserId));

        public static readonly ConfigurationKey<string> ClaimEmailId =
            CreateConfigurationKey<string>(nameof(ClaimEmailId));

        public static readonly ConfigurationKey<string> ClaimUserFirstName =
            CreateConfigurationKey<string>(nameof(ClaimUserFirstName));

        public static readonly ConfigurationKey<bool> OnboardingCompleted =
            CreateConfigurationKey<bool>(nameof(OnboardingCompleted));

        public static readonly ConfigurationKey<bool> AccountDeletedInExternalDevice =
            CreateConfigurationKey<bool>(nameof(AccountDeletedInExternalDevice));

        /// <summary>
        /// default is default(T) here: null for string, false for bool and DateTime.MinValue for
        /// DateTime.
        /// </summary>
        private static ConfigurationKey<T> CreateConfigurationKey<T>(string configName)
        {
            return new ConfigurationKey<T>(ServiceName, configName, default);
        }

        private static ConfigurationKey<T> CreateConfigurationKey<T>(string configName, T defaultValue)
        {
            return new ConfigurationKey<T>(ServiceName, configName, defaultValue);
        }
    }
}
