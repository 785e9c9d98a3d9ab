/*
 * Declares the single key this component reads from the WebHiConfiguration service, typed as
 * object with a null default.
 */
using Component.Contracts.Models;

namespace Component.ADB2CAuthorization
{
    public static class ConsumedConfigurationKeys
    {
        private const string ServiceNameWebHiConfiguration = "WebHiConfiguration";
        public static readonly ConfigurationKey<object> HIDeviceInfo = new ConfigurationKey<object>(ServiceNameWebHiConfiguration,
            nameof(HIDeviceInfo),
            null);
    }
}
