/*
 * Backs the no-internet page with a single retry command. When the network is still down, it shows
 * the network error dialog and the page stays open. Once connected, it navigates back to the
 * previous page.
 */
using Component.ADB2CAuthorization.Service;
using Component.Command;
using Component.Contracts;
using Microsoft.Extensions.Logging;
using System.Windows.Input;

namespace Component.ADB2CAuthorization.ViewModel
{
    public class NoInternetViewModel
    {
        private readonly INetworkService _networkService;
        private readonly INavigationService _navigationService;
        private readonly IDialogService _errorDialogService;
        private readonly ILogger<NoInternetViewModel> _logger;

        public NoInternetViewModel(INetworkService networkService,
                                   INavigationService navigationService,
                                   IDialogService errorDialogService,
                                   ILogger<NoInternetViewModel> logger)
        {
            _networkService = networkService;
            _navigationService = navigationService;
            _errorDialogService = errorDialogService;
            _logger = logger;
        }
        
        /// <summary>
        /// Expression-bodied, so every read of RetryCommand creates a new AsyncCommand instance.
        /// The lambda is not async and returns the dialog or navigation task directly.
        /// </summary>
        public ICommand RetryCommand => new AsyncCommand(_ =>
                                                            {
                                                                _logger.LogInformation("Executing NoInternet Retry commmand");

                                                                if(!_networkService.IsConnected)
                                                                {
                                                                    _logger.LogInformation("On Executing NoInternet Retry commmand-Internet still not connected, hence showing network dialog");
                                                                    
                                                                    // The page stays where it is; the user can retry
                                                                    // again after dismissing the dialog.
                                                                    return _errorDialogService.ShowNetworkErrorDialog();
                                                                }
                                                                
                                                                return _navigationService.GoBackAsync();
                                                            });
    }
}
