/*
 * Keeps a text that tells the UI how fresh the data is. While a data readout runs the text is a
 * localized updating label. When the readout ends, or when the configuration reports a new latest
 * fit package time, it becomes a humanized time of that package, and each change is announced
 * through DataUpdateChanged. A repeating one-minute timer raises LastSyncChanged so that relative
 * texts such as "minutes ago" keep advancing. The cached text and the in-progress flag are shared
 * by the event handlers, the timer and GetLatestSyncValue, and all subscriptions and the timer are
 * set up in the constructor.
 */
using Component.Contracts;
using Component.Wellbeing.NormeVan.Interfaces;
using Component.Wellbeing.NormeVan.Models;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.Contracts.Models.WellbeingEventArgs;
using Component.Wellbeing.Contracts.Services;
using System;
using System.Threading.Tasks;
using System.Timers;
using IDataReadoutLifecycle = Component.Wellbeing.Contracts.Services.IDataReadoutLifecycle;

namespace Component.Wellbeing.NormeVan.Services
{
    public class DataUpdatingInformationService : IDataUpdatingInformationService
    {
        private readonly IDataReadoutLifecycle _dataReadoutLifecycle;
        private readonly IConfigurationService _configurationService;
        private readonly IPopupNavigationService _popupNavigationService;
        private readonly ILocalizationService _localizationService;
        private readonly IHumanizer _humanizer;
        /// <summary>
        /// Holds either the updating label during a readout or the last humanized sync text; it
        /// stays null until the first event arrives.
        /// </summary>
        private string _lastSyncDate;
        private bool _isDataReadoutInProgress;

        /// <summary>
        /// Timer period in milliseconds, which is one minute.
        /// </summary>
        private const int LastSyncTimerPollingInterval = 60000;
        public event EventHandler<DataUpdateChangedEventArgs> DataUpdateChanged;
        public event EventHandler<LastSyncChangedEventArgs> LastSyncChanged;

        public DataUpdatingInformationService(
            IDataReadoutLifecycle dataReadoutLifecycle,
            IConfigurationService configurationService,
            IPopupNavigationService popupNavigationService,
            ILocalizationService localizationService,
            IHumanizer humanizer,
            ITimerFactory timerFactory
        )
        {
            _dataReadoutLifecycle = dataReadoutLifecycle;
            _configurationService = configurationService;
            _popupNavigationService = popupNavigationService;
            _localizationService = localizationService;
            _humanizer = humanizer;
            // Configuration changes update the cached text directly, independent of the readout
            // start and end events.
            _configurationService.ConfigurationChanged += OnConfigurationChanged;

            // The timer starts right away, so ticks can arrive before the readout subscriptions on
            // the next line are in place.
            SetLastSyncTimer(timerFactory.GetTimer());
            SubscribeOnDataReadoutLifecycleEvents();
        }

        private void SubscribeOnDataReadoutLifecycleEvents()
        {
            _dataReadoutLifecycle.DataReadoutStarted += OnDataReadoutStarted;
            _dataReadoutLifecycle.DataReadoutEnded += OnDataReadoutEnded;
        }

        private void OnDataReadoutStarted(object sender, DataReadoutStartedEventArgs e)
        {
            string updatingString = _localizationService.GetLocalizedString("WellbeingNormeVan_Updating");

            // Overwrites the cached text, so GetLatestSyncValue returns the updating label for as
            // long as the flag is set.
            _lastSyncDate = updatingString;
            _isDataReadoutInProgress = true;
            DataUpdateChanged?.Invoke(this, new DataUpdateChangedEventArgs(_lastSyncDate));
        }

        private async void OnDataReadoutEnded(object sender, DataReadoutEndedEventArgs e)
        {
            // The configuration read is awaited before the flag is cleared, so the updating label
            // stays in place until the new humanized text is ready.
            _lastSyncDate = await GetHumanizedLastSyncDate();
            _isDataReadoutInProgress = false;
            DataUpdateChanged?.Invoke(this, new DataUpdateChangedEventArgs(_lastSyncDate));
        }

        private void OnConfigurationChanged(object sender, Component.Contracts.Models.ConfigurationChangedEventArgs args)
        {
            // Reacts only when the change carries the latest fit package time and ignores other
            // keys; the in-progress flag is left as it is.
            if (args.TryGetValue(Component.Wellbeing.Contracts.ConfigurationKeys.LatestFitPackageReceived, out DateTime utcLatestFitPackage))
            {
                _lastSyncDate = _humanizer.HumanizeDate(utcLatestFitPackage);
                DataUpdateChanged?.Invoke(this, new DataUpdateChangedEventArgs(_lastSyncDate));
            }
        }

        private void SetLastSyncTimer(ITimer timer)
        {
            // AutoReset makes the tick repeat every 60000 ms instead of firing once.
            timer.Interval = LastSyncTimerPollingInterval;
            timer.AutoReset = true;
            timer.Elapsed += OnTimerElapsed;
            timer.Start();
        }

        private async void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Each tick reads the configuration again, so the text moves from "one minute ago" to
            // "2 minutes ago" without any new readout.
            string latestSyncValue = await GetLatestSyncValue();
            LastSyncChanged?.Invoke(this, new LastSyncChangedEventArgs(latestSyncValue));
        }

        public async Task<string> GetLatestSyncValue()
        {
            // Always reads and humanizes the stored time first, even when the cached text is the
            // value returned.
            string likelyToBeUpdatedLastSyncDate = await GetHumanizedLastSyncDate();

            // Before any event has filled the cache, the freshly computed text is the only
            // possible answer.
            if (_lastSyncDate == null)
            {
                return likelyToBeUpdatedLastSyncDate;
            }

            // During a readout the updating label wins; otherwise the fresh text is preferred over
            // the cache, which may be minutes old.
            return _isDataReadoutInProgress ? _lastSyncDate : likelyToBeUpdatedLastSyncDate;
        }

        public async Task ShowDataUpdateInformationPopup()
        {
            await _popupNavigationService.ShowPopupAsync("/wellbeing.normevan/dataupdatepopup");
        }

        private async Task<string> GetHumanizedLastSyncDate()
        {
            var utcLatestFitPackageReceived = await _configurationService.GetConfiguration<DateTime>(Component.Wellbeing.Contracts.ConfigurationKeys.LatestFitPackageReceived);

            // HumanizeDate throws for a time later than the provider's clock, so a stored time in
            // the future makes this call fail.
            return _humanizer.HumanizeDate(utcLatestFitPackageReceived);
        }

        public bool IsDataReadoutInProgress()
        {
            // Reflects the flag set by the readout start and end handlers.
            return _isDataReadoutInProgress;
        }
    }
}
