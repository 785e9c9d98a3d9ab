/*
 * Holds per-side display strings for the left and right hearing devices: the hearing-as-a-service
 * status, provided usage time, remaining usage time and time until shutdown. It also enables or
 * disables the feature on both sides. Values are read from the connected hearing system through
 * the hearing-system service, and every property setter logs each change. Reads happen at
 * construction, on each navigation and whenever a side connects; a disconnect resets all eight
 * values to "---". A read yields "---" when its side is not connected and "Error" when the call
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using Microsoft.Extensions.Logging;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Bluetooth.HearingAsAService.Abstractions;
using RENBEVIA.Foundation.Bluetooth.HearingAsAService.Abstractions.Models;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using Component.HearingAsAService.Services;

namespace Component.HearingAsAService.ViewModels
{
    [ExcludeFromCodeCoverage]
    public class HearingAsAServiceInfoViewModel : ViewModelBase, INavigatedAware
    {
        /// <summary>
        /// Prefix for every log message written by this view model.
        /// </summary>
        private const string Header = "[HearingAsAServiceDebugViewModel]";

        /// <summary>
        /// Shown when no hearing system is present, when the side is not connected, and after any
        /// disconnect.
        /// </summary>
        private const string NotAvailable = "---";

        /// <summary>
        /// Shown when a read throws; the exception message goes to the log instead of the screen.
        /// </summary>
        private const string Error = "Error";

        private readonly IBleHearingSystemService _bleHearingSystemService;

        private readonly ILogger<HearingAsAServiceInfoViewModel> _logger;

        private string _lengthOfLeaseLeft;

        private string _lengthOfLeaseRight;

        private string _remainingLeasingTimeLeft;

        private string _remainingLeasingTimeRight;

        private string _statusLeft;

        private string _statusRight;

        private string _timeUntilShutDownLeft;

        private string _timeUntilShutDownRight;

        public HearingAsAServiceInfoViewModel(
            ILogger<HearingAsAServiceInfoViewModel> logger,
            IBleHearingSystemService bleHearingSystemService,
            IUiThreadService uiThreadService) : base(uiThreadService)
        {
            _logger = logger;
            _bleHearingSystemService = bleHearingSystemService;
            // Builds the lease choices by mapping every enum member through FromLeaseLength in
            // declaration order, giving seven strings; for example, Hour2 becomes "2 Hours".
            LeaseValues = Enum.GetValues(typeof(LeaseLengthValues)).Cast<LeaseLengthValues>().Select((lease) => FromLeaseLength(lease)).ToList();

            // The subscription lasts for the life of the singleton; the handler refreshes one side
            // on connect and clears both sides on disconnect.
            if (bleHearingSystemService != null)
            {
                bleHearingSystemService.BleHearingSystemConnectionStatusChanged +=
                    BleHearingSystemConnectionStatusChanged;
            }

            // The returned tasks are not awaited, so the constructor returns at once and the two
            // sides are read concurrently, with each property filling in as its own read
            // completes.
            if (BleHearingSystem != null)
            {
                SetValuesAsync(Side.Left, new CancellationToken());
                SetValuesAsync(Side.Right, new CancellationToken());
            }
        }

        /// <summary>
        /// Member order sets the order of LeaseValues, and any new member needs a matching case in
        /// FromLeaseLength or it is shown as "Unknown".
        /// </summary>
        public enum LeaseLengthValues
        {
            Minutes0,
            Minutes30,
            Hour2,
            Hour12,
            Day5,
            Month6,
            Years2
        }

        public string StatusLeft
        {
            get { return _statusLeft; }
            // Logs the old and new value before storing, so every assignment is logged even when
            // the value does not change; the other setters below work the same way.
            set
            {
                _logger.LogInformation($"[{Header}] Status Left: {_statusLeft} -> {value}");
                SetValue(ref _statusLeft, value);
            }
        }

        public string StatusRight
        {
            get { return _statusRight; }
            set
            {
                _logger.LogInformation($"[{Header}] Status Right: {_statusRight} -> {value}");
                SetValue(ref _statusRight, value);
            }
        }

        public string RemainingLeasingTimeLeft
        {
            get { return _remainingLeasingTimeLeft; }
            set
            {
                _logger.LogInformation($"[{Header}] RemainingLeasingTime Left: {_remainingLeasingTimeLeft} -> {value}");
                SetValue(ref _remainingLeasingTimeLeft, value);
            }
        }

        public string RemainingLeasingTimeRight
        {
            get { return _remainingLeasingTimeRight; }
            set
            {
                _logger.LogInformation($"[{Header}] RemainingLeasingTime Right: {_remainingLeasingTimeRight} -> {value}");
                SetValue(ref _remainingLeasingTimeRight, value);
            }
        }

        public string TimeUntilShutDownLeft
        {
            get { return _timeUntilShutDownLeft; }
            set
            {
                _logger.LogInformation($"[{Header}] TimeUntilShutDown Left: {_timeUntilShutDownLeft} -> {value}");
                SetValue(ref _timeUntilShutDownLeft, value);
            }
        }

        public string TimeUntilShutDownRight
        {
            get { return _timeUntilShutDownRight; }
            set
            {
                _logger.LogInformation($"[{Header}] TimeUntilShutDown Right: {_timeUntilShutDownRight} -> {value}");
                SetValue(ref _timeUntilShutDownRight, value);
            }
        }

        /// <summary>
        /// Filled once in the constructor and never refreshed afterwards.
        /// </summary>
        public IEnumerable<string> LeaseValues
        {
            get; set;
        }

        public string LengthOfLeaseLeft
        {
            get { return _lengthOfLeaseLeft; }
            set
            {
                _logger.LogInformation($"[{Header}] LengthOfLease Left: {_lengthOfLeaseLeft} -> {value}");
                SetValue(ref _lengthOfLeaseLeft, value);
            }
        }

        public string LengthOfLeaseRight
        {
            get { return _lengthOfLeaseRight; }
            set
            {
                _logger.LogInformation($"[{Header}] LengthOfLease Right: {_lengthOfLeaseRight} -> {value}");
                SetValue(ref _lengthOfLeaseRight, value);
            }
        }

        /// <summary>
        /// Read through the service on every access, so it always reflects whatever hearing system
        /// the service holds at that moment, including null.
        /// </summary>
        private IHearingSystem BleHearingSystem => _bleHearingSystemService.BleHearingSystem;

        /// <summary>
        /// Re-reads both sides each time the view is navigated to, again without awaiting; when
        /// there is no hearing system, the current values stay as they are.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            if (BleHearingSystem != null)
            {
                SetValuesAsync(Side.Left, new CancellationToken());
                SetValuesAsync(Side.Right, new CancellationToken());
            }
        }

        /// <summary>
        /// Clears both sides, not just the one that disconnected, so a side that is still connected
        /// also shows "---" until its next read.
        /// </summary>
        private void SetDefaultValues()
        {
            StatusLeft = NotAvailable;
            LengthOfLeaseLeft = NotAvailable;
            RemainingLeasingTimeLeft = NotAvailable;
            TimeUntilShutDownLeft = NotAvailable;

            StatusRight = NotAvailable;
            LengthOfLeaseRight = NotAvailable;
            RemainingLeasingTimeRight = NotAvailable;
            TimeUntilShutDownRight = NotAvailable;
        }

        /// <summary>
        /// Reads the four values for one side in sequence, awaiting each read before starting the
        /// next and assigning each property as soon as its read finishes. Each getter catches its
        /// own errors, so one failing read shows "Error" without stopping the rest.
        /// </summary>
        private async Task SetValuesAsync(Side side, CancellationToken cancellationToken)
        {
            if (side == Side.Left)
            {
                StatusLeft = await GetStatusAsync(Side.Left, cancellationToken);
                LengthOfLeaseLeft = await GetProvidedUsageTimeAsync(Side.Left, cancellationToken);
                RemainingLeasingTimeLeft = await GetRemainingUsageTimeAsync(Side.Left, cancellationToken);
                TimeUntilShutDownLeft = await GetTimeUntilShutDownAsync(Side.Left, cancellationToken);
            }
            else
            {
                StatusRight = await GetStatusAsync(Side.Right, cancellationToken);
                LengthOfLeaseRight = await GetProvidedUsageTimeAsync(Side.Right, cancellationToken);
                RemainingLeasingTimeRight = await GetRemainingUsageTimeAsync(Side.Right, cancellationToken);
                TimeUntilShutDownRight = await GetTimeUntilShutDownAsync(Side.Right, cancellationToken);
            }
        }

        /// <summary>
        /// Because this handler is async void, no caller can observe its task, so it must catch
        /// every exception itself. Connecting is ignored, Connected refreshes only the side named
        /// in the event, and Disconnected resets both sides.
        /// </summary>
        private async void BleHearingSystemConnectionStatusChanged(object sender, ConnectionStatusChangedArgs e)
        {
            try
            {
                switch (e.ConnectionStatus)
                {
                    case ConnectionStatus.Connecting:
                        break;
                    case ConnectionStatus.Connected:
                        await SetValuesAsync(e.Side, new CancellationToken());
                        break;
                    case ConnectionStatus.Disconnected:
                        SetDefaultValues();
                        break;
                }
            }
            catch (Exception exception)
            {
                _logger.LogError(exception.Message);
            }
        }

        /// <summary>
        /// Calls the device only when a hearing system exists and this side reports Connected, then
        /// shows the result through ToString. For example, a disconnected right side gives "---",
        /// and a call that throws gives "Error" with its message logged.
        /// </summary>
        private async Task<string> GetStatusAsync(Side side, CancellationToken cancellationToken)
        {
            try
            {
                if (BleHearingSystem != null && BleHearingSystem.DeviceState().GetConnectionStatus(side) == ConnectionStatus.Connected)
                {
                    var status = await BleHearingSystem.HearingAsAService().GetStatusAsync(side, cancellationToken);
                    return status.ToString();
                }

                return NotAvailable;
            }
            catch (Exception exception)
            {
                _logger.LogError(exception.Message);
                return Error;
            }
        }

        /// <summary>
        /// Uses the same guard and fallbacks as GetStatusAsync, but reads the provided usage time,
        /// formatted by its type's own ToString.
        /// </summary>
        private async Task<string> GetProvidedUsageTimeAsync(Side side, CancellationToken cancellationToken)
        {
            try
            {
                if (BleHearingSystem != null && BleHearingSystem.DeviceState().GetConnectionStatus(side) == ConnectionStatus.Connected)
                {
                    var status = await BleHearingSystem.HearingAsAService().GetProvidedUsageTimeAsync(side, cancellationToken);
                    return status.ToString();
                }

                return NotAvailable;
            }
            catch (Exception exception)
            {
                _logger.LogError(exception.Message);
                return Error;
            }
        }

        /// <summary>
        /// Uses the same guard and fallbacks as GetStatusAsync, but reads the remaining usage time.
        /// </summary>
        private async Task<string> GetRemainingUsageTimeAsync(Side side, CancellationToken cancellationToken)
        {
            try
            {
                if (BleHearingSystem != null && BleHearingSystem.DeviceState().GetConnectionStatus(side) == ConnectionStatus.Connected)
                {
                    var status = await BleHearingSystem.HearingAsAService().GetRemainingUsageTimeAsync(side, cancellationToken);
                    return status.ToString();
                }

                return NotAvailable;
            }
            catch (Exception exception)
            {
                _logger.LogError(exception.Message);
                return Error;
            }
        }

        /// <summary>
        /// Uses the same guard and fallbacks as GetStatusAsync, but reads the time until shutdown.
        /// </summary>
        private async Task<string> GetTimeUntilShutDownAsync(Side side, CancellationToken cancellationToken)
        {
            try
            {
                if (BleHearingSystem != null && BleHearingSystem.DeviceState().GetConnectionStatus(side) == ConnectionStatus.Connected)
                {
                    var status = await BleHearingSystem.HearingAsAService().GetTimeUntilShutDownAsync(side, cancellationToken);
                    return status.ToString();
                }

                return NotAvailable;
            }
            catch (Exception exception)
            {
                _logger.LogError(exception.Message);
                return Error;
            }
        }

        /// <summary>
        /// Maps each lease length to its display label; the default branch is reached only for
        /// values outside the declared members.
        /// </summary>
        private string FromLeaseLength(LeaseLengthValues value)
        {
            switch (value)
            {
                case LeaseLengthValues.Minutes0:
                    return "0 Minutes (Expired)";
                case LeaseLengthValues.Minutes30:
                    return "30 Minutes";
                case LeaseLengthValues.Hour2:
                    return "2 Hours";
                case LeaseLengthValues.Hour12:
                    return "12 Hours";
                case LeaseLengthValues.Day5:
                    return "5 Days";
                case LeaseLengthValues.Month6:
                    return "6 Month";
                case LeaseLengthValues.Years2:
                    return "2 Years";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Sends enable or disable to both receiver sides with no cancellation, and failures are
        /// only logged. Being async void, it cannot be awaited, and it does not refresh the
        /// displayed values, which change only on the next navigation or connection event.
        /// </summary>
        public async void OnHaasEnabledToggled(bool haasEnabled)
        {
            try
            {
                if (haasEnabled)
                {
                    await BleHearingSystem.HearingAsAService().EnableAsync(CancellationToken.None, ReceiverSide.Both);
                    _logger.LogInformation($"[{Header}] Enabled Hearing as a service");
                }
                else
                {
                    await BleHearingSystem.HearingAsAService().DisableAsync(CancellationToken.None, ReceiverSide.Both);
                    _logger.LogInformation($"[{Header}] Disabled hearing as a service");
                }
            }
            catch (Exception exception)
            {
                _logger.LogError(exception.Message);
            }
        }
    }
}
