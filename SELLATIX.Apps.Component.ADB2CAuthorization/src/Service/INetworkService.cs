namespace SELLATIX.Apps.Component.ADB2CAuthorization.Service
{
	/// <summary>
	/// Checks the network status.
	/// </summary>
	public interface INetworkService
	{
		/// <summary>
		/// Gets a value indicating whether this is connected.
		/// </summary>
		bool IsConnected { get; }
	}
}
