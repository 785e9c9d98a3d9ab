/*
 * Keeps the hearing aids' leasing state in step with the backend contract. After
 * RegisterEventsToUpdateLeasingContracts, every app foreground or background transition, and every
 * connection change that leaves both aids connected, runs UpdateHearingSystemContract. That
 * routine checks device support and fetches the contract by master, then slave, serial number. It
 * compares the result with the stored copy, enables or disables leasing on the aids, stores the
 * contract and payment state, and writes the remaining hours to the aids. After a successful write
 * it pushes device and contract hours to the backend, records a tracking event and may flag a UI
 * message; configuration flags remember finished steps so repeated triggers skip them.
 */
namespace Component.HearingAsAService.Services
{
    using System;
    using System.Threading.Tasks;
    using Component.Contracts;
    using Component.Contracts.Models;
    using Component.HearingAsAService.Models;
    using Component.HearingAsAService.Utils;
    using Microsoft.Extensions.Logging;
    using Newtonsoft.Json;
    using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
    using RENBEVIA.Foundation.Shared.Abstractions.Models;

    public class ContractInfoService : IContractInfoService
    {
        private readonly IBleHearingSystemService _bleHearingSystemService;
        private readonly IConfigurationService _configurationService;
        private readonly IContractDataAccessService _contractDataAccessService;
        private readonly IDataTrackingService _dataTrackingService;
        private readonly IDateTimeHelper _dateTimeHelper;
        private readonly IApplicationLifecycle _applicationLifecycle;
        private readonly ILogger<ContractInfoService> _logger;

        public ContractInfoService(
            IBleHearingSystemService bleHearingSystemService,
            IContractDataAccessService contractDataAccessService,
            IConfigurationService configurationService,
            IApplicationLifecycle applicationLifecycle,
            IDataTrackingService dataTrackingService,
            ILogger<ContractInfoService> logger,
            IDateTimeHelper dateTimeHelper)
        {
            this._bleHearingSystemService = bleHearingSystemService;
            this._contractDataAccessService = contractDataAccessService;
            this._configurationService = configurationService;
            this._applicationLifecycle = applicationLifecycle;
            this._dataTrackingService = dataTrackingService;
            this._logger = logger;
            this._dateTimeHelper = dateTimeHelper;
        }

        /// <summary>
        /// Never throws: any exception is logged with its stack trace. This matters because it is
        /// started from async void event handlers, where an escaping exception could not be caught
        /// by the caller.
        /// </summary>
        public async Task UpdateHearingSystemContract()
        {
            try
            {
                this._logger.LogInformation("Started updating hearing system contract");

                var isHaasSupported = await this._bleHearingSystemService.IsHaaSSupported();
                this._logger.LogInformation($"Hearing system support HaaS :{isHaasSupported}");

                // Unsupported devices stop here, as do devices whose support is unknown, leaving
                // the stored contract and all flags untouched.
                if (!isHaasSupported)
                {
                    return;
                }

                var newHearingSystemContract = await this.GetHearingSystemContract();
                this._logger.LogInformation($"Contract received:{JsonConvert.SerializeObject(newHearingSystemContract)}");

                var currentHearingSystemContract = await this._configurationService.GetConfiguration<HearingSystemContract>(ConfigurationKeys.CurrentHearingSystemContract);
                var isLeasingHourUpdatedInHi = await this._configurationService.GetConfiguration<bool>(ConfigurationKeys.IsLeasingHourUpdatedInHi);

                // No new and no stored contract ends the update. A failed fetch, or a contract
                // equal to the stored one by HearingSystemContract.Equals, ends it only if the
                // hours were already written to the aids. Otherwise the flow continues, so an
                // unchanged contract whose earlier hour write failed is written again.
                if (newHearingSystemContract == null && currentHearingSystemContract == null)
                {
                    return;
                }
                else if (newHearingSystemContract == null || newHearingSystemContract.Equals(currentHearingSystemContract))
                {
                    if (isLeasingHourUpdatedInHi)
                    {
                        return;
                    }
                }

                // Updates the contract when there is an error while calling the API. Old contract is used in that case.
                newHearingSystemContract = newHearingSystemContract ?? currentHearingSystemContract;

                // An inactive contract disables leasing and returns before anything is stored. The
                // stored contract and the hour-written flag stay as they were, unless the disable
                // succeeds and clears the stored contract.
                if (newHearingSystemContract.IsActive)
                {
                    // A failed enable is not fatal: the contract is still stored and the hour
                    // write is still attempted, and the unset flag makes the next run retry
                    // enabling.
                    await this.EnableLeasingOnHearingAid();
                }
                else
                {
                    await this.DisableLeasingOnHearingAid();
                    return;
                }

                // The contract is stored before the hour write, so stored data matches the backend
                // even when the aids refuse the update; the false written flag then makes the next
                // trigger retry.
                await this._configurationService.SetConfiguration<HearingSystemContract>(ConfigurationKeys.CurrentHearingSystemContract, newHearingSystemContract);
                await this._configurationService.SetConfiguration<PaymentState>(ConfigurationKeys.CurrentPaymentState, newHearingSystemContract.GetCurrentPaymentState());

                // The stored contract read earlier is passed as the previous one, so the UI check
                // can compare old and new hours even though storage now holds the new contract.
                var isHiUpdateSuccessful = await this.UpdateRemainingUsageInHi(newHearingSystemContract, currentHearingSystemContract);
                await this._configurationService.SetConfiguration<bool>(ConfigurationKeys.IsLeasingHourUpdatedInHi, isHiUpdateSuccessful);

                this._logger.LogInformation($"Finished updating hearing system contract");
                this._logger.LogInformation(
                        $"HI update status : {isHiUpdateSuccessful}, " +
                        $"Payment State: {newHearingSystemContract.GetCurrentPaymentState()}");
            }
            catch (Exception ex)
            {
                var errorMessage = $"{ex.Message} {ex.StackTrace}";
                this._logger.LogError(errorMessage);
            }
        }

        public async Task<HearingSystemContract> GetCurrentHearingSystemContract()
        {
            return await this._configurationService.GetConfiguration<HearingSystemContract>(ConfigurationKeys.CurrentHearingSystemContract);
        }

        /// <summary>
        /// Attaches the two triggers. Each call adds the handlers again, so calling it twice would
        /// run every update twice per event.
        /// </summary>
        public void RegisterEventsToUpdateLeasingContracts()
        {
            this._applicationLifecycle.LifecycleStateChanged += this.OnAppStateChanged;
            this._bleHearingSystemService.BleHearingSystemConnectionStatusChanged += this.BleHearingSystem_ConnectionStatusChanged;
        }

        private async Task EnableLeasingOnHearingAid()
        {
            // Sends the enable command only while the flag is false, and sets the flag only on
            // success, so a failed attempt is retried next time. Clearing the disabled flag lets a
            // later inactive contract disable leasing again.
            var isLeasingModeAlreadyEnabled = await this._configurationService.GetConfiguration<bool>(ConfigurationKeys.IsLeasingModeAlreadyEnabled);
            if (!isLeasingModeAlreadyEnabled)
            {
                var isEnabled = await this._bleHearingSystemService.EnableLeasingOnHearingAid();
                if (isEnabled)
                {
                    await this._configurationService.SetConfiguration<bool>(ConfigurationKeys.IsLeasingModeAlreadyEnabled, true);
                    await this._configurationService.SetConfiguration<bool>(ConfigurationKeys.IsLeasingModeAlreadyDisabled, false);
                }
            }
        }

        private async Task DisableLeasingOnHearingAid()
        {
            // Mirrors the enable logic. On success it also resets payment state to Active and
            // clears the stored contract, so a later active contract is handled as new, with no
            // previous contract to compare against.
            var isLeasingModeAlreadyDisabled = await this._configurationService.GetConfiguration<bool>(ConfigurationKeys.IsLeasingModeAlreadyDisabled);
            if (!isLeasingModeAlreadyDisabled)
            {
                var isDisabled = await this._bleHearingSystemService.DisableLeasingOnHearingAid();
                if (isDisabled)
                {
                    await this._configurationService.SetConfiguration<bool>(ConfigurationKeys.IsLeasingModeAlreadyDisabled, true);
                    await this._configurationService.SetConfiguration<bool>(ConfigurationKeys.IsLeasingModeAlreadyEnabled, false);
                    await this._configurationService.SetConfiguration<PaymentState>(ConfigurationKeys.CurrentPaymentState, PaymentState.Active);
                    await this._configurationService.SetConfiguration<HearingSystemContract>(ConfigurationKeys.CurrentHearingSystemContract, null);
                }
            }
        }

        /// <summary>
        /// The both-connected check is repeated here because one event arrives per side: if left
        /// connects first, only the right side's later event passes. Switching to an already
        /// connected system raises two initial events, and each passes this check.
        /// </summary>
        private async void BleHearingSystem_ConnectionStatusChanged(object sender, ConnectionStatusChangedArgs e)
        {
            if (this._bleHearingSystemService.AreBothHearingAidsConnected())
            {
                this._logger.LogInformation($"HearingSystemChanged event received. Connection Status :{e}");

                await this.UpdateHearingSystemContract();
            }
        }

        /// <summary>
        /// Background and foreground transitions both refresh the contract; other lifecycle states
        /// are only logged.
        /// </summary>
        private async void OnAppStateChanged(object sender, LifecycleState e)
        {
            this._logger.LogInformation($"AppStateChanged event received. Connection Status :{e}");

            if (e == LifecycleState.AppBackground || e == LifecycleState.AppForeground)
            {
                await this.UpdateHearingSystemContract();
            }
        }

        /// <summary>
        /// Falls back to the slave serial whenever the master lookup yields null. That covers an
        /// empty serial, a failed call and a null body alike, while mock mode already answers the
        /// master lookup.
        /// </summary>
        private async Task<HearingSystemContract> GetHearingSystemContract()
        {
            var masterSerialNumber = await this._configurationService.GetConfiguration<string>(ConfigurationKeys.MasterSerialNumber);
            var hearingSystemContract = await this._contractDataAccessService.GetHearingSystemContracts(masterSerialNumber);

            // When call fail with Master
            if (hearingSystemContract == null)
            {
                var slaveSerialNumber = await this._configurationService.GetConfiguration<string>(ConfigurationKeys.SlaveSerialNumber);
                hearingSystemContract = await this._contractDataAccessService.GetHearingSystemContracts(slaveSerialNumber);
            }

            return hearingSystemContract;
        }

        private async Task<bool> UpdateRemainingUsageInHi(HearingSystemContract newHearingSystemContract, HearingSystemContract currentHearingSystemContract)
        {
            // Stays zero when the aids are not both connected, so the tracked device hours then
            // read 0. Only the left aid's remaining time is read.
            var remainingUsageHoursInHi = default(TimeSpan);
            if (this._bleHearingSystemService.AreBothHearingAidsConnected())
            {
                remainingUsageHoursInHi = await this._bleHearingSystemService.GetCurrentUsageTime(Side.Left);
            }

            // Whole contract hours become a TimeSpan, for example 12 becomes 12:00:00, which is
            // written to both aids.
            var remainingUsageTime = TimeSpan.FromHours(newHearingSystemContract.RemainingUsageHours);
            var isHiUpdateSuccessful = await this._bleHearingSystemService.UpdateRemainingUsageTime(remainingUsageTime);
            if (isHiUpdateSuccessful)
            {
                // Tracking and the UI flag follow only a successful write. remainingUsageHoursInHi
                // was read before the write, so the push reports the device's previous hours next
                // to the contract's new ones.
                await this.TrackRemainingUsageTime(newHearingSystemContract, remainingUsageHoursInHi);
                await this.ConfigureFlagToHandleHaUpdateSuccessMessage(newHearingSystemContract, currentHearingSystemContract);
            }

            return isHiUpdateSuccessful;
        }

        /// <summary>
        /// Two cases raise the message. With no stored contract, a payment expiry later than now
        /// raises it. With a stored contract, more hours raise it: stored 10 and new 15 sets it,
        /// while new 10 against stored 15 does not. A null stored contract makes the lifted int
        /// comparison false, so only the expiry clause applies then.
        /// </summary>
        private async Task ConfigureFlagToHandleHaUpdateSuccessMessage(
            HearingSystemContract newHearingSystemContract,
            HearingSystemContract currentHearingSystemContract)
        {
            // Launch the UI alert when there is a new contract or existing contract with more leasing hour.
            if (currentHearingSystemContract == null && newHearingSystemContract.PaymentExpiryDate > this._dateTimeHelper.UtcNow()
                || newHearingSystemContract.RemainingUsageHours > currentHearingSystemContract?.RemainingUsageHours)
            {
                await this._configurationService.SetConfiguration<DateTime>(
                    ConfigurationKeys.HAUpdateDateTime,
                    this._dateTimeHelper.Now());
                await this._configurationService.SetConfiguration<bool>(ConfigurationKeys.IsHAUpdateToBeShownOnUI, true);
            }
        }

        private async Task TrackRemainingUsageTime(HearingSystemContract newHearingSystemContract, TimeSpan remainingUsageHoursInHi)
        {
            var hearingSystemContractWithUsageHour = new HearingSystemContractWithUsageHour
            {
                RemainingUsageHoursInHA = (int)remainingUsageHoursInHi.TotalHours,
                Id = newHearingSystemContract.Id,
                RemainingUsageHours = newHearingSystemContract.RemainingUsageHours,
                LeftHearingDevice = newHearingSystemContract.LeftHearingDevice,
                RightHearingDevice = newHearingSystemContract.RightHearingDevice,
                IsActive = newHearingSystemContract.IsActive,
                PaymentExpiryDate = newHearingSystemContract.PaymentExpiryDate,
                ContractExpiryDate = newHearingSystemContract.ContractExpiryDate,
                CreateDate = newHearingSystemContract.CreateDate,
                UpdateDate = newHearingSystemContract.UpdateDate,
            };

            // A failed push is only logged inside the data-access service, so the tracking event
            // is still recorded.
            await this._contractDataAccessService.PushUsageHours(hearingSystemContractWithUsageHour);

            var trackingEvent = new DataTrackingEvent("HearingAsAService");
            trackingEvent.Add("RemainingUsageTimeByContract", newHearingSystemContract.RemainingUsageHours);
            trackingEvent.Add("RemainingUsageTimeByDevice", remainingUsageHoursInHi.TotalHours);
            await this._dataTrackingService.TrackEvent(trackingEvent);
        }
    }
}
