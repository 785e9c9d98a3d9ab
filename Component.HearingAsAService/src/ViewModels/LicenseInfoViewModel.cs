/*
 * Drives the license information page. On navigation or through the Refresh command it clears
 * errors, checks Bluetooth, hearing-aid and internet prerequisites, refreshes the hearing-system
 * contract, and fills bindable properties for license state, expiry date, last successful update
 * and a message banner. Control runs from OnNavigatedTo or RefreshView into
 * InitializeLicenseInfoView, which picks one of three state setters and then calls HandleBanner.
 * The error message service is shared state: ResetErrorMessages clears it,
 * CheckPrerequisiteAndError adds to it, and HandleBanner reads it. The report link reads
 * CurrentPaymentState, so the state setters must run before HandleBanner.
 */
using AsyncAwaitBestPractices.MVVM;
using Component.Contracts;
using Component.Contracts.Models;
using Component.HearingAsAService.Models;
using Component.HearingAsAService.Utils;
using Component.HearingAsAService.Services;
using System;
using System.Drawing;
using System.Globalization;
using System.Threading.Tasks;
using RENBEVIA.Foundation.General;
using RENBEVIA.Foundation.Bluetooth.Abstractions;

namespace Component.HearingAsAService.ViewModels
{
    public class LicenseInfoViewModel : ViewModelBase, INavigatedAware
    {
        private readonly IContractInfoService _contractInfoService;
        private readonly IConfigurationService _configurationService;
        private readonly IApplicationInfo _applicationInfo;
        private readonly ILocalizationService _localizationService;
        private readonly IColorRepository _colorRepository;
        private readonly IDataTrackingService _dataTrackingService;
        private readonly IErrorMessageService _errorMessageService;
        private readonly IAdapter _bleAdapter;
        private readonly IIconService _iconService;
        private readonly IBleHearingSystemService _bleHearingSystemService;
        private readonly IConnectivityService _connectivityService;
        private readonly IDateTimeHelper _dateTimeHelper;
        /// <summary>
        /// Set by the three state setters and read back when the report link is built.
        /// </summary>
        private PaymentState _currentPaymentState;
        private string _errorButtonText;
        private ErrorDefinition _errorDefinition;
        private string _fenroRenUri;
        private bool _isErrorButtonVisible;
        private bool _isLoading;
        private bool _isMessageSectionVisible;
        private string _lastUpdateMessage;
        private string _lastUpdateTime;
        private string _licenseInfoMessage;
        private Color _licenseStateColor;
        private string _licenseStateText;
        private Color _messageBackGroundColor;
        private string _messageIcon;
        private string _messageText;
        private string _paymentExpiryDate;
        private string _reportLink;
        private bool _showWarningIcon;

        public LicenseInfoViewModel(
            IUiThreadService uiThreadService,
            IContractInfoService contractInfoService,
            IConfigurationService configurationService,
            ILocalizationService localizationService,
            IColorRepository colorRepository,
            IDataTrackingService dataTrackingService,
            IApplicationInfo applicationInfo,
            IErrorMessageService errorMessageService,
            IAdapter bleAdapter,
            IIconService iconService,
            IBleHearingSystemService bleHearingSystemService,
            IConnectivityService connectivityService,
            IDateTimeHelper dateTimeHelper) : base(uiThreadService)
        {
            _contractInfoService = contractInfoService;
            _configurationService = configurationService;
            _applicationInfo = applicationInfo;
            _localizationService = localizationService;
            _colorRepository = colorRepository;
            _dataTrackingService = dataTrackingService;
            // Refresh runs the same reset-and-reload path as navigation, but without the
            // page-visit tracking event.
            Refresh = new AsyncCommand(RefreshView);
            _errorMessageService = errorMessageService;
            _bleAdapter = bleAdapter;
            _iconService = iconService;
            _bleHearingSystemService = bleHearingSystemService;
            _connectivityService = connectivityService;
            _dateTimeHelper = dateTimeHelper;
        }

        #region Properties

        public bool IsLoading
        {
            get => _isLoading;
            set => SetValue(ref _isLoading, value);
        }

        public bool IsErrorButtonVisible
        {
            get => _isErrorButtonVisible;
            set => SetValue(ref _isErrorButtonVisible, value);
        }

        public string FenroRenUri
        {
            get => _fenroRenUri;
            set => SetValue(ref _fenroRenUri, value);
        }

        public Color MessageBackGroundColor
        {
            get => _messageBackGroundColor;
            set => SetValue(ref _messageBackGroundColor, value);
        }

        public string MessageIcon
        {
            get => _messageIcon;
            set => SetValue(ref _messageIcon, value);
        }

        public ErrorDefinition ErrorDefinition
        {
            get => _errorDefinition;
            set => SetValue(ref _errorDefinition, value);
        }

        public string MessageText
        {
            get => _messageText;
            set => SetValue(ref _messageText, value);
        }

        public string LastUpdateMessage
        {
            get => _lastUpdateMessage;
            set => SetValue(ref _lastUpdateMessage, value);
        }

        public string LastUpdateTime
        {
            get => _lastUpdateTime;
            set => SetValue(ref _lastUpdateTime, value);
        }

        public string ErrorButtonText
        {
            get => _errorButtonText;
            set => SetValue(ref _errorButtonText, value);
        }

        public string ReportLink
        {
            get => _reportLink;
            set => SetValue(ref _reportLink, value);
        }

        public bool IsMessageSectionVisible
        {
            get => _isMessageSectionVisible;
            set => SetValue(ref _isMessageSectionVisible, value);
        }

        public PaymentState CurrentPaymentState
        {
            get => _currentPaymentState;
            set => SetValue(ref _currentPaymentState, value);
        }

        public string PaymentExpiryDate
        {
            get => _paymentExpiryDate;
            set => SetValue(ref _paymentExpiryDate, value);
        }

        public bool ShowWarningIcon
        {
            get => _showWarningIcon;
            set => SetValue(ref _showWarningIcon, value);
        }

        public Color LicenseStateColor
        {
            get => _licenseStateColor;
            set => SetValue(ref _licenseStateColor, value);
        }

        public string LicenseStateText
        {
            get => _licenseStateText;
            set => SetValue(ref _licenseStateText, value);
        }

        public string LicenseInfoMessage
        {
            get => _licenseInfoMessage;
            set => SetValue(ref _licenseInfoMessage, value);
        }

        public IAsyncCommand Refresh { get; set; }
        /// <summary>
        /// Assigned from outside this class; while false, SetErrorButtonVisibilityForErrors hides
        /// the error button for all errors other than backend and hearing-aid update failures.
        /// </summary>
        public bool IsAndroid { get; set; }

        #endregion

        #region Members

        /// <summary>
        /// The order is reset, then load, then track, so the load works from a cleared error list
        /// and the visit is recorded only after the view is filled.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            await ResetErrorMessages();
            await InitializeLicenseInfoView();
            var trackingEvent = new DataTrackingEvent("HearingAsAService");
            trackingEvent.Add("LicenseInfoPageVisited", string.Empty);
            await _dataTrackingService.TrackEvent(trackingEvent);
        }

        private async Task RefreshView()
        {
            await ResetErrorMessages();
            await InitializeLicenseInfoView();
        }

        private async Task InitializeLicenseInfoView()
        {
            IsLoading = true;
            // Runs before the contract update so prerequisite errors are already in the error
            // service when HandleBanner reads it.
            await CheckPrerequisiteAndError();
            // The contract is refreshed before it is read back, so the view shows the result of
            // this refresh attempt.
            await _contractInfoService.UpdateHearingSystemContract();
            var hearingSystemContract = await _contractInfoService.GetCurrentHearingSystemContract();
            // With no contract, loading stops and every other property keeps its previous value,
            // including any banner from an earlier load.
            if (hearingSystemContract == null)
            {
                SetIsLoading(false);
                return;
            }

            // Whether the leasing hours were already written to the hearing instruments decides
            // between the two expired presentations.
            var isLeasingHourUpdatedInHi = await _configurationService.GetConfiguration<bool>(ConfigurationKeys.IsLeasingHourUpdatedInHi);

            // Expired but not yet written to the instruments shows the warning-colored expiring
            // view; expired and written shows the error-colored expired view; a non-expired state
            // shows active. Both expired paths set CurrentPaymentState to Expired.
            if (hearingSystemContract.GetCurrentPaymentState() == PaymentState.Expired && !isLeasingHourUpdatedInHi)
            {
                //update when API call fails upon lease expiry
                await SetLicenseInfoExpiring();
            }
            else if (hearingSystemContract.GetCurrentPaymentState() == PaymentState.Expired && isLeasingHourUpdatedInHi)
            {
                // Already updated in hearing instruments
                await SetLicenseInfoExpired();
            }
            else
            {
                await SetLicenseInfoActive();
            }

            // Long date pattern in the current UI culture, which in en-US is the weekday, month
            // name, day and year.
            PaymentExpiryDate = hearingSystemContract.PaymentExpiryDate.ToString("D", CultureInfo.CurrentUICulture);
            var successfulAPICallDateTime = await _configurationService.GetConfiguration<DateTime>(ConfigurationKeys.SuccessfulAPICallDateTime);
            // If the last successful API call fell on today's local date, the text is the
            // localized today prefix followed by the short time, such as 9:15 AM in en-US; on any
            // other day it is the long date alone.
            LastUpdateTime = successfulAPICallDateTime.Date == _dateTimeHelper.Now().Date
                ? _localizationService.GetLocalizedString("HaaS_License_Info_Last_Successful_Api_Call_Today") +
                  successfulAPICallDateTime.ToString("t", CultureInfo.CurrentUICulture)
                : successfulAPICallDateTime.ToString("D", CultureInfo.CurrentUICulture);
            LastUpdateMessage = _localizationService.GetLocalizedString("HaaS_License_Info_Last_Successful_Api_Call");
            // Runs after the state setters so the report link picks up the CurrentPaymentState
            // just chosen.
            await HandleBanner(hearingSystemContract);

            SetIsLoading(false);
        }

        private void SetIsLoading(bool value)
        {
            IsLoading = value;
        }

        /// <summary>
        /// An error from the error service takes precedence. Only without one can the one-time
        /// hearing-aid update confirmation appear, and when that is not pending the banner is
        /// hidden.
        /// </summary>
        private async Task HandleBanner(HearingSystemContract hearingSystemContract)
        {
            var error = _errorMessageService.GetErrorMessage();
            if (error != null)
            {
                IsMessageSectionVisible = true;
                MessageBackGroundColor = await _colorRepository.Retrieve(ColorKeys.ErrorBackGroundColor);
                MessageText = error.ErrorMessages;
                MessageIcon = error.Icon;
                SetErrorButtonVisibilityForErrors(error);
                ErrorDefinition = error.ErrorDefinition;
                // Only a failed last API call produces a report link. It carries the first five
                // characters of the contract Id, which must be at least five characters long for
                // Substring to succeed. It also carries the app version, both serial numbers
                // (empty when a device is null), the error definition and the license state.
                if (error.ErrorType == ErrorType.LastAPICallFailed)
                {
                    ReportLink = DeepLinks.ReportLink + "?contractid=" + hearingSystemContract.Id.Substring(0, 5)
                               + "&appversion=" + _applicationInfo.GetAppVersion()
                               + "&leftserialno=" + hearingSystemContract.LeftHearingDevice?.SerialNumber
                               + "&rightserialno=" + hearingSystemContract.RightHearingDevice?.SerialNumber
                               + $"&errordefinition={error.ErrorDefinition}"
                               + $"&licensestatus={CurrentPaymentState}";
                }
                // Definitions not listed here keep whatever ErrorButtonText an earlier load set.
                switch (error.ErrorDefinition)
                {
                    case ErrorDefinition.BluetoothOff:
                        ErrorButtonText = _localizationService.GetLocalizedString("HaaS_License_Bluetooth_Error_Button_Text");
                        break;
                    case ErrorDefinition.InternetOff:
                        ErrorButtonText = _localizationService.GetLocalizedString("HaaS_License_Internet_Error_Button_Text");
                        break;
                    case ErrorDefinition.BackendNotReachable:
                    case ErrorDefinition.HearingAidCouldNotBeUpdated:
                        ErrorButtonText = _localizationService.GetLocalizedString("HaaS_License_System_Error_Button_Text");
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // The flag is one-shot: it is cleared right after the message is built. The
                // success banner therefore shows on the first load after an update and not on
                // later refreshes.
                var isHAUpdateToBeShownOnUI = await _configurationService.GetConfiguration<bool>(ConfigurationKeys.IsHAUpdateToBeShownOnUI);
                if (isHAUpdateToBeShownOnUI)
                {
                    var lastSuccessfulHAUpdateTime = await _configurationService.GetConfiguration<DateTime>(ConfigurationKeys.HAUpdateDateTime);
                    var lastUpdateTimeToday = _localizationService.GetLocalizedString("HaaS_License_Info_Last_HA_update_Time") + lastSuccessfulHAUpdateTime.ToString("t", CultureInfo.CurrentUICulture) + ".";
                    var lastUpdateNotToday = _localizationService.GetLocalizedString("HaaS_License_Info_Last_HA_update_Date") + lastSuccessfulHAUpdateTime.ToString("D", CultureInfo.CurrentUICulture) + ".";
                    // Same today-or-other-day rule as LastUpdateTime: only the time for today, the
                    // long date otherwise, each followed by a period.
                    MessageText = lastSuccessfulHAUpdateTime.Date == _dateTimeHelper.Now().Date ? lastUpdateTimeToday : lastUpdateNotToday;
                    await _configurationService.SetConfiguration<bool>(ConfigurationKeys.IsHAUpdateToBeShownOnUI, false);
                    MessageBackGroundColor = await _colorRepository.Retrieve(ColorKeys.SuccessBackGroundColor);
                    IsMessageSectionVisible = true;
                    MessageIcon = _iconService.CheckMark;
                    IsErrorButtonVisible = false;
                }
                else
                {
                    IsMessageSectionVisible = false;
                }
            }
        }

        /// <summary>
        /// Backend and hearing-aid update failures always show the button; other errors show it
        /// only when IsAndroid is true.
        /// </summary>
        private void SetErrorButtonVisibilityForErrors(ErrorMessage errorMessage)
        {
            if (errorMessage.ErrorDefinition == ErrorDefinition.BackendNotReachable || errorMessage.ErrorDefinition == ErrorDefinition.HearingAidCouldNotBeUpdated)
            {
                IsErrorButtonVisible = true;
            }
            else
            {
                IsErrorButtonVisible = IsAndroid;
            }
        }

        /// <summary>
        /// Bluetooth off, or either hearing aid not connected, both map to the BluetoothOff error.
        /// The internet check is independent, so both errors can be added in one pass.
        /// </summary>
        private async Task CheckPrerequisiteAndError()
        {
            var isBluetoothOn = await _bleAdapter.IsBluetoothTurnedOnAsync();
            if (!isBluetoothOn || !_bleHearingSystemService.AreBothHearingAidsConnected())
            {
                _errorMessageService.AddErrorMessage(ErrorDefinition.BluetoothOff);
            }
            if (!await _connectivityService.IsInternetConnectedAsync())
            {
                _errorMessageService.AddErrorMessage(ErrorDefinition.InternetOff);
            }
        }

        /// <summary>
        /// Error-colored expired presentation. Its tracking event is sent after the UI update on
        /// every call, so each load in this state records it again.
        /// </summary>
        private async Task SetLicenseInfoExpired()
        {
            await UiThreadService.ExecuteOnUiThread(async () =>
            {
                CurrentPaymentState = PaymentState.Expired;
                LicenseStateText = _localizationService.GetLocalizedString("HaaS_License_Expired_State");
                LicenseStateColor = await _colorRepository.Retrieve(ColorKeys.ErrorColor);
                ShowWarningIcon = true;
                FenroRenUri = DeepLinks.LicenseExpiredDeepLink;
                LicenseInfoMessage = _localizationService.GetLocalizedString("HaaS_License_Red_Status_Message") +
                                     " " + System.Environment.NewLine +
                                     _localizationService.GetLocalizedString("HaaS_License_More_Info") +
                                     " ";
            });
            var trackingEvent = new DataTrackingEvent("HearingAsAService");
            trackingEvent.Add("HearingAidMutingStarted", string.Empty);
            await _dataTrackingService.TrackEvent(trackingEvent);
        }

        /// <summary>
        /// Same payment state and state text as the expired view, but with the warning color, the
        /// expiring deep link and a different tracking event, also sent on every call.
        /// </summary>
        private async Task SetLicenseInfoExpiring()
        {
            await UiThreadService.ExecuteOnUiThread(async () =>
            {
                CurrentPaymentState = PaymentState.Expired;
                LicenseStateText = _localizationService.GetLocalizedString("HaaS_License_Expired_State");
                LicenseStateColor = await _colorRepository.Retrieve(ColorKeys.WarningColor);
                ShowWarningIcon = true;
                FenroRenUri = DeepLinks.LicenseExpiringDeepLink;
                LicenseInfoMessage = _localizationService.GetLocalizedString("HaaS_License_Yellow_Status_Message") +
                                     " " + System.Environment.NewLine +
                                     _localizationService.GetLocalizedString("HaaS_License_More_Info") +
                                     " ";
            });
            var trackingEvent = new DataTrackingEvent("HearingAsAService");
            trackingEvent.Add("HearingAidBeepingStarted", string.Empty);
            await _dataTrackingService.TrackEvent(trackingEvent);
        }

        /// <summary>
        /// Active presentation with the success color and no warning icon; unlike the two expired
        /// setters it sends no tracking event.
        /// </summary>
        private async Task SetLicenseInfoActive()
        {
            await UiThreadService.ExecuteOnUiThread(async () =>
            {
                CurrentPaymentState = PaymentState.Active;
                LicenseStateText = _localizationService.GetLocalizedString("HaaS_License_Active_State");
                LicenseStateColor = await _colorRepository.Retrieve(ColorKeys.SuccessColor);
                ShowWarningIcon = false;
                FenroRenUri = DeepLinks.LicenseActiveDeepLink;
                LicenseInfoMessage = _localizationService.GetLocalizedString("HaaS_License_More_Info") + " ";
            });
        }

        /// <summary>
        /// When the mock-error flag is set, existing errors are kept so injected messages reach the
        /// banner; otherwise the error list is cleared before each load.
        /// </summary>
        private async Task ResetErrorMessages()
        {
            var showMockErrorMessage = await _configurationService.GetConfiguration<bool>(ConfigurationKeys.ShowMockErrorMessage);
            if (!showMockErrorMessage)
            {
                _errorMessageService.Reset();
            }
        }
        #endregion
    }
}
