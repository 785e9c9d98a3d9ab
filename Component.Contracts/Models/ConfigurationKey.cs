namespace Component.Contracts.Models
{
    /// <summary>
    /// A typed setting. Two keys with the same service and name denote the same setting, whatever
    /// their instance or type argument.
    /// </summary>
    public class ConfigurationKey<T>
    {
        public ConfigurationKey(string serviceName, string configName)
            : this(serviceName, configName, default(T))
        {
        }

        public ConfigurationKey(string serviceName, string configName, T defaultValue)
        {
            ServiceName = serviceName;
            ConfigName = configName;
            DefaultValue = defaultValue;
        }

        public string ServiceName { get; }

        public string ConfigName { get; }

        public T DefaultValue { get; }

        /// <summary>
        /// "ServiceName/ConfigName": the identity the store files values under.
        /// </summary>
        public string Id => $"{ServiceName}/{ConfigName}";

        public override string ToString() => Id;
    }
}
