/*
 * Holds the title, message, icon, button text, visibility flags and commands that a dialog popup
 * binds to. The constructor sets ConfirmText to the localized "Ok", and ImageSource starts as a
 * warning glyph until a caller assigns an image path. The properties raise no change
 * notifications, so values are set before the popup is shown.
 */
using System.Windows.Input;
using Component.Contracts;

namespace Component.ADB2CAuthorization.ViewModel
{
    public class DialogAndPopUpPageViewModel
    {
        private readonly ILocalizationService _localizationService;

        public DialogAndPopUpPageViewModel(ILocalizationService localizationService)
        {
            _localizationService = localizationService;
            ConfirmText         = _localizationService.GetLocalizedString("Ok");
        }
        public string    ImageSource  { get; set; } = "⚠";
        public bool      IsCancelButtonVisible { get; set; }
        public string    Title         { get; set; }
        public string    Message       { get; set; }
        public ICommand  ConfirmCommand { get; set; }
        public ICommand  CancelCommand  { get; set; }
        public string    ConfirmText    { get; set; }
        public bool      IsDestructive  { get; set; }
    }
}
