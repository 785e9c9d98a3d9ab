/*
 * Holds the title, message, button commands and flags for a generic dialog or popup, with the
 * confirm caption localized once at construction.
 */
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Contracts.Models;
using System.Windows.Input;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.ViewModel
{
    public class DialogAndPopUpPageViewModel
    {
        private readonly ILocalizationService _localizationService;

        /// <summary>
        /// Defaults to a single Unicode symbol character rather than a file path; callers may
        /// replace it.
        /// </summary>
        public string ImageSource { get; set; } = "\u26A0";
        public DialogAndPopUpPageViewModel(ILocalizationService localizationService)
        {
            _localizationService = localizationService;
            // ConfirmText is resolved once here, and none of these properties raise change
            // notification. Values must therefore be set before the view binds.
            ConfirmText = _localizationService.GetLocalizedString("Ok");
        }
        public bool IsCancelButtonVisible { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public ICommand ConfirmCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public string ConfirmText { get; set; }
        public bool IsDestructive { get; set; }
    }
}
