/*
 * Backs a popup whose only action, ClosePopupCommand, asks the popup navigation service to remove
 * the current popup, passing true to that call.
 */
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;

namespace Component.Wellbeing.NormeVan.ViewModel
{
    public class DataUpdatePopupViewModel : ViewModelBase
    {
        public IAsyncCommand ClosePopupCommand { get; }

        public DataUpdatePopupViewModel(IUiThreadService uiThreadService, IPopupNavigationService popUpNavigationService) : base(uiThreadService)
        {
            ClosePopupCommand = new AsyncCommand(_ => popUpNavigationService.RemovePopupAsync(true));
        }
    }
}
