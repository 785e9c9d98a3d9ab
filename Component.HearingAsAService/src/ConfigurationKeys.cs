/*
 * Declares the typed configuration keys this component uses. Each key is built once into a static
 * readonly field through CreateConfigurationKey, so every key carries ServiceName as its owner,
 * plus its own config name and a typed default. Callers share these field instances.
 */
using System;
using Component.Contracts.Models;
using Component.HearingAsAService.Models;
using Component.HearingAsAService.Utils;

namespace Component.HearingAsAService
{
    public class ConfigurationKeys
    {
        public const string ServiceName = "HearingAsAService";

        /// <summary>
        /// The config name comes from nameof, so renaming this field renames the key, unlike the
        /// literal names used by the other keys.
        /// </summary>
        public static readonly ConfigurationKey<Uri> RtAppApiBaseUrl =
            CreateConfigurationKey(nameof(RtAppApiBaseUrl), new Uri("https://rtapp-api.cloudapi-dev.example"));

        /// <summary>
        /// The lookup name is exactly this upper-case literal string, which is spelled differently
        /// from the other key names.
        /// </summary>
        public static readonly ConfigurationKey<string> LeftHearingDeviceSerialNumber =
            CreateConfigurationKey("LEFT_HEARING_DEVICE_SERIAL_NUMBER", "DAL1234");

        public static readonly ConfigurationKey<string> RightHearingDeviceSerialNumber =
            CreateConfigurationKey("RIGHT_HEARING_DEVICE_SERIAL_NUMBER", "DAL4321");

        public static readonly ConfigurationKey<bool> IsLeasingHourUpdatedInHi =
            CreateConfigurationKey("IsLeasingHourUpdatedInHi", false);

        /// <summary>
        /// The explicit type argument is needed because a bare null default gives the compiler
        /// nothing to infer T from.
        /// </summary>
        public static readonly ConfigurationKey<HearingSystemContract> CurrentHearingSystemContract =
            CreateConfigurationKey<HearingSystemContract>("CurrentHearingSystemContract", null);

        public static readonly ConfigurationKey<PaymentState> CurrentPaymentState =
            CreateConfigurationKey("CurrentPaymentState", PaymentState.Active);

        public static readonly ConfigurationKey<bool> IsLeasingModeAlreadyEnabled =
            CreateConfigurationKey("IsLeasingModeAlreadyEnabled", false);

        public static readonly ConfigurationKey<bool> IsLeasingModeAlreadyDisabled =
            CreateConfigurationKey("IsLeasingModeAlreadyDisabled", false);

        public static readonly ConfigurationKey<bool> IsMockDataEnabled =
            CreateConfigurationKey("IsMockDataEnabled", false);

        public static readonly ConfigurationKey<string> MasterSerialNumber =
            CreateConfigurationKey("MasterSerialNumber", string.Empty);

        public static readonly ConfigurationKey<string> SlaveSerialNumber =
            CreateConfigurationKey("SlaveSerialNumber", string.Empty);

        public static readonly ConfigurationKey<bool> IsHaaSSupported = CreateConfigurationKey("IsHaaSSupported", false);

        /// <summary>
        /// Both timestamp keys use DateTime rather than a nullable type, so their default is
        /// DateTime.MinValue, not null.
        /// </summary>
        public static readonly ConfigurationKey<DateTime> HAUpdateDateTime =
            CreateConfigurationKey("HAUpdateDateTime", DateTime.MinValue);

        public static readonly ConfigurationKey<DateTime> SuccessfulAPICallDateTime =
            CreateConfigurationKey("SuccessfulAPICallDateTime", DateTime.MinValue);

        public static readonly ConfigurationKey<bool> IsHAUpdateToBeShownOnUI =
            CreateConfigurationKey("IsHAUpdateToBeShownOnUI", false);

        public static readonly ConfigurationKey<bool> ShowMockErrorMessage =
            CreateConfigurationKey("ShowMockErrorMessage", false);

        /// <summary>
        /// Fixes the owning service name for every key, so only the config name and the default
        /// differ between fields.
        /// </summary>
        private static ConfigurationKey<T> CreateConfigurationKey<T>(string configName, T defaultValue)
        {
            return new ConfigurationKey<T>(ServiceName, configName, defaultValue);
        }
    }
}
