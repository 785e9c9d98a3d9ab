namespace Component.ADB2CAuthorization.Service
{
    /// <summary>
    /// Provides available network info
    /// </summary>
    public interface INetworkService
    {
        /// <summary>
        /// Checks if device is connected to any network
        /// </summary>
        bool IsConnected { get; }
    }
}
