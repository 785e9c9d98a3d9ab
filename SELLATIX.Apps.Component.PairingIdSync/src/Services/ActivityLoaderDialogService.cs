/*
 * Shows and removes the loader popup through the popup navigation service, logging each step.
 * ShowLoader opens "view/activityLoader" with no view model. DismissLoader names no popup to
 * remove, so callers pair it with an earlier ShowLoader.
 */
using System.Threading.Tasks;
using Component.Contracts;
using Component.Core.Navigation;
using Microsoft.Extensions.Logging;

namespace SELLATIX.Apps.Component.PairingIdSync.Services
{
	public class ActivityLoaderDialogService : IActivityLoaderDialogService
	{
        private readonly IPopupNavigationService _popupNavigationService;
        private readonly ILogger<ActivityLoaderDialogService> _logger;

        public ActivityLoaderDialogService(IPopupNavigationService popupNavigationService, ILogger<ActivityLoaderDialogService> logger)
		{
            _popupNavigationService = popupNavigationService;
            _logger = logger;
        }

        public async Task ShowLoader()
        {
            _logger.LogInformation("Showing loader");
            // Completes once the popup navigation service has finished showing the popup, before
            // any dismissal.
            await _popupNavigationService.ShowPopupAsync("view/activityLoader", null, true);
        }

        public async Task DismissLoader()
        {
            _logger.LogInformation("Dismissing loader");
            await  _popupNavigationService.RemovePopupAsync(true);
        }
    }
}
