/*
 * Starts and stops the remote control's feature services, which here means the mask service. Each
 * call logs first and then awaits the service. A RemoteControlException or AppBaseException is
 * logged and swallowed, so the returned task completes normally. Any other exception type
 * propagates to the caller.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Exceptions;
using RENBEVIA.Foundation.General;

namespace SELLATIX.Apps.Component.RemoteControl.Handlers
{
    internal class FeatureServicesHandler : IFeatureServicesHandler
    {
        private readonly IMaskService _maskService;
        private readonly ILogger<FeatureServicesHandler> _logger;
        /// <summary>
        /// Words placed into the shared error message so that start and stop failures read alike.
        /// </summary>
        private const string Starting = "Starting";
        private const string Stopping = "Stopping";

        public FeatureServicesHandler(IMaskService maskService, ILogger<FeatureServicesHandler> logger)
        {
            _maskService = maskService;
            _logger = logger;
        }

        public async Task StartServices()
        {
            _logger.LogInformation($"{nameof(StartServices)}() : Starting all feature services");

            try
            {
                // Two catch clauses are needed because RemoteControlException derives directly
                // from Exception, not from AppBaseException.
                await _maskService.StartAsync();
            }
            catch (RemoteControlException remoteControlException)
            {
                _logger.LogError(remoteControlException, $"Exception while {Starting} service in {typeof(FeatureServicesHandler)}");
            }
            catch (AppBaseException appBaseException)
            {
                _logger.LogError(appBaseException, $"Exception while {Starting} service in {typeof(FeatureServicesHandler)}");
            }
        }

        public async Task StopServices()
        {
            _logger.LogInformation($"{nameof(StopServices)}() : Stopping all feature services");

            try
            {
                // Stop failures are handled the same way, so these two exception types never fail
                // the returned task.
                await _maskService.StopAsync();
            }
            catch (RemoteControlException remoteControlException)
            {
                _logger.LogError(remoteControlException, $"Exception while {Stopping} service in {typeof(FeatureServicesHandler)}");
            }
            catch (AppBaseException appBaseException)
            {
                _logger.LogError(appBaseException, $"Exception while {Stopping} service in {typeof(FeatureServicesHandler)}");
            }
        }
    }
}
