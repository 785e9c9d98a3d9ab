/*
 * Backs the no-internet page with a single retry command that either shows the network error
 * dialog again or navigates back once a connection is present.
 */
using System.Windows.Input;
using Component.Command;
using Component.Contracts;
using Microsoft.Extensions.Logging;
using SELLATIX.Apps.Component.ADB2CAuthorization.Service;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.ViewModel
{
    public class NoInternetViewModel
    {
        private readonly INetworkService _networkService;
        private readonly INavigationService _navigationService;
        private readonly IDialogService _errorDialogService;
        private readonly ILogger<NoInternetViewModel> _logger;

        public NoInternetViewModel(INetworkService networkService, INavigationService navigationService, IDialogService errorDialogService, ILogger<NoInternetViewModel> logger)
        {
            _networkService = networkService;
            _navigationService = navigationService;
            _errorDialogService = errorDialogService;
            _logger = logger;
        }

        /// <summary>
        /// The expression-bodied getter builds a new command on every read. The lambda returns the
        /// dialog or navigation task directly rather than awaiting it.
        /// </summary>
        public ICommand RetryCommand => new AsyncCommand(d =>
        {
            _logger.LogInformation($"Executing NoInternet Retry commmand");
            
            // Connectivity is read at the moment of the tap; a restored connection returns the
            // user to the page that sent them here.
            if (!this._networkService.IsConnected)
            {
                _logger.LogInformation($"On Executing NoInternet Retry commmand-Internet still not connected, hence showing network dialog");
                return _errorDialogService.ShowNetworkErrorDialog();
            }
            else
            {
                return _navigationService.GoBackAsync();
            }
        });
    }
}
