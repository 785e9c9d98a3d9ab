using System.Threading.Tasks;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;

namespace SELLATIX.Apps.Component.RemoteControl.Services
{
    /// <summary>
    /// Starts the feature services when the host shows the remote control, and stops them and
    /// drops the tab views it built when the host clears it.
    /// </summary>
    internal class RemoteControlService : IRemoteControlService
    {
        private readonly IFeatureServicesHandler _featureServicesHandler;
        private readonly IHomeViewModelHelper _homeViewModelHelper;

        public RemoteControlService(IFeatureServicesHandler featureServicesHandler, IHomeViewModelHelper homeViewModelHelper)
        {
            _featureServicesHandler = featureServicesHandler;
            _homeViewModelHelper = homeViewModelHelper;
        }

        public Task Initialize() => _featureServicesHandler.StartServices();

        public async Task Clear()
        {
            await _featureServicesHandler.StopServices();
            _homeViewModelHelper.CachedViewList.Clear();
        }
    }
}
