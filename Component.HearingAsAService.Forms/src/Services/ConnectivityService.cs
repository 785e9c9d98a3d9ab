/*
 * Answers whether the phone has internet access, using Xamarin.Essentials' IConnectivity.
 */
using System.Threading.Tasks;
using Component.HearingAsAService.Services;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;

namespace Component.HearingAsAService.Forms.Services
{
    /// <summary>
    /// Whether the phone has internet access.
    /// </summary>
    public class ConnectivityService : IConnectivityService
    {
        private readonly IConnectivity _connectivity;

        public ConnectivityService(IConnectivity connectivity)
        {
            _connectivity = connectivity;
        }

        /// <summary>
        /// Only NetworkAccess.Internet counts, so ConstrainedInternet, Local, None and Unknown all
        /// give false. The check runs synchronously and is wrapped in a completed task.
        /// </summary>
        public Task<bool> IsInternetConnectedAsync() => Task.FromResult(_connectivity.NetworkAccess == NetworkAccess.Internet);
    }
}
