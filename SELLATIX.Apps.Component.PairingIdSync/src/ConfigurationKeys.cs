using Component.Contracts.Models;
using SELLATIX.Apps.Component.PairingIdSync.Model;

namespace SELLATIX.Apps.Component.PairingIdSync
{
    /// <summary>
    /// ConfigurationKeys
    /// </summary>
    public static class ConfigurationKeys
    {
        /// <summary>
        /// Every key built by CreateConfigurationKey is stored under this service name, so renaming
        /// it would stop earlier saved PairingId values and flags from being found.
        /// </summary>
        private const string ServiceName = "IParingIdSyncService";

        /// <summary>
        /// Configuration key for BackendConfiguration
        /// </summary>
        private const string ServiceNameBackendConfiguration = "BackendConfiguration";

        /// <summary>
        /// Configuration key for WebHiConfiguration
        /// </summary>
        private const string ServiceNameWebHiConfiguration = "WebHiConfiguration";

        /// <summary>
        /// The key is the pair of service name and config name. Two keys clash only if both parts
        /// match, so the same config name can appear under different service names without a clash.
        /// </summary>
        private static ConfigurationKey<T> CreateConfigurationKey<T>(string configName)
        {
            return new ConfigurationKey<T>(ServiceName, configName);
        }

        #region Used in Mobile

        /// <summary>
        /// Gets or sets whether PairingId generated
        /// </summary>
        public static readonly ConfigurationKey<bool> IsPairingIdGenerated = CreateConfigurationKey<bool>(nameof(IsPairingIdGenerated));

        /// <summary>
        /// Gets or sets whether PairingId sync is required
        /// </summary>
        public static readonly ConfigurationKey<bool> IsPairingIdSyncRequired = CreateConfigurationKey<bool>(nameof(IsPairingIdSyncRequired));

        /// <summary>
        /// Gets or sets PairingId
        /// </summary>
        public static readonly ConfigurationKey<PairingId> PairingId = CreateConfigurationKey<PairingId>(nameof(PairingId));
        #endregion

        #region Used in EasyFit
        /// <summary>
        /// Back end environment
        /// </summary>
        public static readonly ConfigurationKey<string> BackendEnvironment = new ConfigurationKey<string>(ServiceNameBackendConfiguration, nameof(BackendEnvironment));

        /// <summary>
        /// Whether web hi configurations done or not
        /// </summary>
        public static readonly ConfigurationKey<bool> IsWebConfigurationSuccess = new ConfigurationKey<bool>(ServiceNameWebHiConfiguration, nameof(IsWebConfigurationSuccess));

        /// <summary>
        /// Complete Hi device info
        /// </summary>
        public static readonly ConfigurationKey<HiDeviceInfo> HIDeviceInfo = new ConfigurationKey<HiDeviceInfo>(ServiceNameWebHiConfiguration, nameof(HIDeviceInfo));

        /// <summary>
        /// Is fine tuning success.
        /// </summary>
        public static readonly ConfigurationKey<bool> IsFineTuningSuccess = new ConfigurationKey<bool>(ServiceNameWebHiConfiguration, nameof(IsFineTuningSuccess));

        /// <summary>
        /// Is adjust loudness success.
        /// </summary>
        public static readonly ConfigurationKey<bool> IsAdjustLoudnessSuccess = new ConfigurationKey<bool>(ServiceNameWebHiConfiguration, nameof(IsAdjustLoudnessSuccess));

        /// <summary>
        /// Whether the first fit process has started
        /// </summary>
        public static readonly ConfigurationKey<bool> IsFittingStarted = new ConfigurationKey<bool>(ServiceNameBackendConfiguration, nameof(IsFittingStarted));

        /// <summary>
        /// Whether the redo fit process has started
        /// </summary>
        public static readonly ConfigurationKey<bool> IsRedoFittingStarted = new ConfigurationKey<bool>(ServiceNameBackendConfiguration, nameof(IsRedoFittingStarted));

        /// <summary>
        /// Whether Hi Loaded was done manually.
        /// </summary>
        public static readonly ConfigurationKey<bool> IsManual = new ConfigurationKey<bool>(ServiceNameBackendConfiguration, nameof(IsManual));

        /// <summary>
        /// Whether the back button is clicked or not.
        /// </summary>
        public static readonly ConfigurationKey<bool> IsBackButtonClicked = new ConfigurationKey<bool>(ServiceNameWebHiConfiguration, nameof(IsBackButtonClicked));

        /// <summary>
        /// Whether the Re-selection of device is allowed.
        /// </summary>
        public static readonly ConfigurationKey<bool> IsReselectionOfDeviceAllowed = new ConfigurationKey<bool>(ServiceNameWebHiConfiguration, nameof(IsReselectionOfDeviceAllowed));

        /// <summary>
        /// Access token.
        /// </summary>
        public static readonly ConfigurationKey<string> AccessToken = new ConfigurationKey<string>(ServiceNameBackendConfiguration, nameof(AccessToken));
        #endregion
    }
}
