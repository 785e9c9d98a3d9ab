/*
 * Counts the device as connected only when Xamarin.Essentials reports full internet access.
 */
using Component.ADB2CAuthorization.Service;
using Xamarin.Essentials;

namespace Component.ADB2CAuthorization.Forms.Services
{
    public class NetworkService : INetworkService
    {
        public bool IsConnected
        {
            get
            {
                return Connectivity.NetworkAccess == NetworkAccess.Internet;
            }
        }
    }
}
