/*
 * Decides whether the sync reminder banner is shown and records when it was dismissed.
 * CheckAndSetSyncReminder combines two triggers. The first is a sync gap of more than a day since
 * the last dismissal. The second is a rise in missed operation time hours beyond the value saved
 * when the popup last appeared. It stores the combined result in configuration and hands the
 * banner view model a callback that saves the current missed hours and dismissal time, which both
 * triggers read on the next check. Completion of the initial readout also stamps the dismissal
 * time.
 */
using System.Threading.Tasks;
using Component.Contracts;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.NormeVan.Interfaces;
using Component.Wellbeing.NormeVan.ViewModel;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.Contracts.Models.WellbeingEventArgs;
using Component.Wellbeing.Contracts.Services;

namespace Component.Wellbeing.NormeVan.Services
{
    public class SyncReminderService : ISyncReminderService
    {
        private readonly IConfigurationService _configurationService;
        private readonly IDateTimeProvider _dateTimeProvider;
        private readonly IDataTrackingService _dataTrackingService;
        private readonly ISyncTimeSpanCalculator _syncTimeSpanCalculator;
        private readonly ITaskService _taskService;

        public SyncReminderService(IConfigurationService configurationService, IDateTimeProvider dateTimeProvider,
            IDataTrackingService dataTrackingService, ISyncTimeSpanCalculator syncTimeSpanCalculator,
            IFitDataService fitDataService, ITaskService taskService)
        {
            _configurationService = configurationService;
            _dateTimeProvider = dateTimeProvider;
            _dataTrackingService = dataTrackingService;
            _syncTimeSpanCalculator = syncTimeSpanCalculator;
            _taskService = taskService;
            // Only the event subscription ties this service to the fit data service; the parameter
            // itself is not stored.
            fitDataService.InitialReadoutComplete += OnInitialReadoutComplete;
        }

        private void OnInitialReadoutComplete(object sender, InitialReadoutCompleteEventArgs e)
        {
            if (e.IsInitialReadoutComplete)
            {
                // Starts the write on the task service without awaiting it, so the event handler
                // returns immediately.
                _taskService.Run(() => SetInitialLastSyncReminderDismissal(), System.Threading.CancellationToken.None);
            }
        }

        public async Task CheckAndSetSyncReminder(InfoBannerViewModel infoBannerViewModel)
        {
            // Both checks are awaited before they are combined, so the missed-hours check, and its
            // tracking event, runs even when the sync time check is already true.
            bool syncTimeTrigger = await CheckSyncTimeTrigger();
            bool missingOperationTimeHoursTrigger = await CheckMissingOperationTimeTrigger();
            // The combined flag is stored before the banner is initialized, and it is stored even
            // when the view model is null.
            await _configurationService.SetConfiguration(ConfigurationKeys.ShowSyncReminderBanner, syncTimeTrigger || missingOperationTimeHoursTrigger);
            if (infoBannerViewModel != null)
            {
                // Passes UpdatePopupShownForMissedOperationTimeHours as the callback, and that
                // callback resets both triggers.
                await infoBannerViewModel.InitializeWithCallback(NormeVanCategory.SyncReminder, UpdatePopupShownForMissedOperationTimeHours);
            }
        }

        private async Task<bool> CheckSyncTimeTrigger()
        {
            var lastSyncReminderDismissed = await _configurationService.GetConfiguration<System.DateTime>(ConfigurationKeys.LastSyncReminderDismissal);
            // Within one day of the last dismissal the sync gap is not checked, so a dismissal 20
            // hours ago gives false.
            if ((_dateTimeProvider.UtcNow - lastSyncReminderDismissed).TotalDays < 1)
            {
                return false;
            }
           
            var longestSyncTimeSpan = await _syncTimeSpanCalculator.CalculateLongestSyncTimeSpan(lastSyncReminderDismissed);
            // Needs strictly more than one day between syncs since the dismissal; a gap of exactly
            // one day does not trigger.
            return longestSyncTimeSpan.TotalDays > 1;
        }

        private async Task<bool> CheckMissingOperationTimeTrigger()
        {
            var missedOperationTimeHours = await _configurationService.GetConfiguration<double>(Component.Wellbeing.Contracts.ConfigurationKeys.MissedOperationTimeHours);
            var popupShownForMissingOperationTimeHours = await _configurationService.GetConfiguration<double>(ConfigurationKeys.PopupShownForMissedOperationTimeHours);

            // Triggers only when missed hours have grown past the saved value: 5 saved and 7 now
            // gives true, while equal values give false.
            var showSyncReminderBasedOnMissedOperationTimeHours = missedOperationTimeHours > popupShownForMissingOperationTimeHours;

            if (showSyncReminderBasedOnMissedOperationTimeHours)
            {
                // The tracking event is sent on every check that triggers, so repeated checks
                // before a dismissal send it again.
                await SyncReminderShownOnMissingOperationTimeHoursTrackingEvent(missedOperationTimeHours);
            }

            return showSyncReminderBasedOnMissedOperationTimeHours;
        }

        private async Task SyncReminderShownOnMissingOperationTimeHoursTrackingEvent(double missingOperationTimeHours)
        {
            var dataTrackingEvent = new Component.Contracts.Models.DataTrackingEvent("WellbeingNormeVan");
            dataTrackingEvent.Add("SyncReminderShownOnMissingOperationTimeHours", missingOperationTimeHours);

            await _dataTrackingService.TrackEvent(dataTrackingEvent);
        }

        private async Task UpdatePopupShownForMissedOperationTimeHours()
        {
            var missedOperationTimeHours = await _configurationService.GetConfiguration<double>(Component.Wellbeing.Contracts.ConfigurationKeys.MissedOperationTimeHours);
            // Saving the current missed hours keeps the missed-hours trigger false until the value
            // grows again, and stamping the dismissal time holds off the sync gap check for a day.
            await _configurationService.SetConfiguration(ConfigurationKeys.PopupShownForMissedOperationTimeHours, missedOperationTimeHours);
            await _configurationService.SetConfiguration(ConfigurationKeys.LastSyncReminderDismissal, _dateTimeProvider.UtcNow);
        }

        internal async Task SetInitialLastSyncReminderDismissal()
        {
            // Sets the dismissal time to now, which starts the one-day quiet period that
            // CheckSyncTimeTrigger observes.
            await _configurationService.SetConfiguration(ConfigurationKeys.LastSyncReminderDismissal, _dateTimeProvider.UtcNow);
        }
    }
}
