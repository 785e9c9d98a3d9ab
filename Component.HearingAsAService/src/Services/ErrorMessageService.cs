/*
 * Turns an error definition into one stored user-facing error record with a category, localized
 * text and icon. Failing operations call AddErrorMessage, the display side reads the pending
 * record through GetErrorMessage, and Reset clears the single shared field so a later failure can
 * be recorded.
 */
namespace Component.HearingAsAService.Services
{
    using Component.Contracts;
    using Component.HearingAsAService.Models;

    /// <summary>
    /// Holds at most one pending error message; the first one added wins until Reset is called.
    /// </summary>
    public class ErrorMessageService : IErrorMessageService
    {
        private readonly IIconService _iconService;
        private readonly ILocalizationService _localizationService;
        /// <summary>
        /// Null means no error is pending; only AddErrorMessage sets it and only Reset clears it.
        /// </summary>
        private ErrorMessage _errorMessage;

        public ErrorMessageService(ILocalizationService localizationService, IIconService iconService)
        {
            this._localizationService = localizationService;
            this._iconService = iconService;
        }

        public void AddErrorMessage(ErrorDefinition errorDefinition)
        {
            // Later errors are dropped while one is pending, so the first failure is the one
            // shown.
            if (this._errorMessage == null)
            {
                // The record is stored before the switch fills it in, so a later add is ignored
                // even when no case matched this definition.
                this._errorMessage = new ErrorMessage { ErrorDefinition = errorDefinition };
                // An unlisted definition keeps only ErrorDefinition, with no type, text or icon.
                switch (errorDefinition)
                {
                    case ErrorDefinition.BluetoothOff:
                        this._errorMessage.ErrorType = ErrorType.User;
                        // The localized text is looked up once here and stored, so GetErrorMessage
                        // returns this string rather than doing a fresh lookup.
                        this._errorMessage.ErrorMessages = this._localizationService.GetLocalizedString("HaaS_License_Bluetooth_Error_Text");
                        this._errorMessage.Icon = this._iconService.Bluetooth;
                        break;

                    case ErrorDefinition.InternetOff:
                        this._errorMessage.ErrorType = ErrorType.User;
                        this._errorMessage.ErrorMessages = this._localizationService.GetLocalizedString("HaaS_License_Internet_Error_Text");
                        this._errorMessage.Icon = this._iconService.Wifi;
                        break;

                    case ErrorDefinition.BackendNotReachable:
                        // Only the unreachable-backend case gets this type; the Bluetooth and
                        // internet cases are User errors, and the failed device update is a System
                        // error.
                        this._errorMessage.ErrorType = ErrorType.LastAPICallFailed;
                        this._errorMessage.ErrorMessages = this._localizationService.GetLocalizedString("HaaS_License_BackendNotReachable_Error_Text");
                        this._errorMessage.Icon = this._iconService.Warning;
                        break;

                    case ErrorDefinition.HearingAidCouldNotBeUpdated:
                        this._errorMessage.ErrorType = ErrorType.System;
                        this._errorMessage.ErrorMessages = this._localizationService.GetLocalizedString("HaaS_License_HACouldNotUpdated_Error_Text");
                        this._errorMessage.Icon = this._iconService.Warning;
                        break;
                }
            }
        }

        /// <summary>
        /// Returns null when no error is pending.
        /// </summary>
        public ErrorMessage GetErrorMessage()
        {
            return this._errorMessage;
        }

        public void Reset()
        {
            // Once this runs, the next AddErrorMessage call builds a new record for its
            // definition.
            this._errorMessage = null;
        }
    }
}
