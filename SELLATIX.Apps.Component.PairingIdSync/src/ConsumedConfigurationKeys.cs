using Component.Contracts.Models;

namespace SELLATIX.Apps.Component.PairingIdSync
{
    /// <summary>
    /// Keys for configurations consumed from other component
    /// </summary>
    public static class ConsumedConfigurationKeys
    {
        /// <summary>
        /// Service name of hi device configs consumed component
        /// </summary>
        public const string HiDeviceConfigsServiceName = "HiDeviceConfigs";

        /// <summary>
        /// Hi renamed key.
        /// </summary>
        public static readonly ConfigurationKey<bool> IsHiRenamed = new ConfigurationKey<bool>(HiDeviceConfigsServiceName, "IsHiRenamed");
    }
}
