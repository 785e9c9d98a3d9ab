/*
 * Keeps the latest WellbeingData in _wellbeingData and pushes it to subscribers of
 * NewDataReceived. Data is regenerated when a package arrives, when the mock timer fires, or on
 * RefreshData. It comes either from random mock data or from the activity calculator, depending on
 * UseWellbeingMockData as read at each generation. Package and timer updates raise the event only
 * when the new data differs from the cached data, while RefreshData always raises it. Each new
 * subscriber also gets the current data once, on its own.
 */
using Component.Contracts;
using Component.Wellbeing.Contracts;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;
using Component.Core.Logging;
using Component.Wellbeing.Contracts.Models;
using Component.Wellbeing.Contracts.Models.WellbeingEventArgs;
using Component.Wellbeing.Contracts.Services;
using Component.Wellbeing.Data.Processing.Utils;

namespace Component.Wellbeing.Data.Processing.Services
{
    public class WellbeingDataService : IWellbeingDataService
    {
        public event EventHandler<NewDataReceivedEventArgs> NewDataReceived
        {
            // Besides registering the handler, this starts a task on the task service that sends
            // the current data to the new subscriber only, generating it first if nothing is
            // cached yet.
            add
            {
                _newDataAvailableHandler += value;
                _taskService.Run(async () =>
                {
                    if (_wellbeingData == null)
                    {
                        await UpdateWellbeingData();
                    }
                    _logger.LogInformation("WellBeingDataService sent new data");
                    value?.Invoke(this, new NewDataReceivedEventArgs(_wellbeingData));
                });
            }
            remove => _newDataAvailableHandler -= value;
        }

        public async Task RefreshData()
        {
            // Data is regenerated when nothing is cached or when the start date of the cached
            // Today period differs from the current local date, so the first refresh after
            // midnight recalculates. Otherwise the cached data is sent again.
            if (_wellbeingData == null || GetDayOfActualActivity() != _dateTimeProvider.Now.Date)
            {
                _wellbeingData = await GenerateWellbeingData();
            }

            OnNewDataReceived(new NewDataReceivedEventArgs(_wellbeingData));
        }

        private DateTime GetDayOfActualActivity()
        {
            // Dereferences _wellbeingData, so callers must first make sure it is not null, as
            // RefreshData does.
            return _wellbeingData.ForActualPeriod(ActualPeriod.Today, default(Activity)).PeriodStart.Date;
        }

        private void TriggerSendDataEvent()
        {
            // Runs on the task service so that the package event handler returns without waiting
            // for the calculation.
            _taskService.Run(async () => await SendWellBeingData());
        }

        public WellbeingDataService(IActivityCalculator activityCalculator, IConfigurationService configurationService,
            ILogger<WellbeingDataService> logger, IFitbitPackageRepository fitbitPackageRepository,
            ITaskService taskService, IDateTimeProvider dateTimeProvider, ITimerFactory timerFactory)
        {
            _logger = logger;
            _taskService = taskService;
            _dateTimeProvider = dateTimeProvider;
            _timerFactory = timerFactory;
            _activityCalculator = activityCalculator;
            _configurationService = configurationService;
            _configurationService.ConfigurationChanged += OnConfigurationChanged;
            fitbitPackageRepository.NewFitbitPackageReceived += (o, e) => TriggerSendDataEvent();
            // Blocks on the configuration read, so construction waits until the mock setting is
            // known.
            StartMockTimerIfRequired();
        }

        private void StartMockTimerIfRequired()
        {
            if (_configurationService.GetConfiguration<bool>(ConfigurationKeys.UseWellbeingMockData)
                    .GetAwaiter().GetResult())
            {
                StartMockDataTimer();
            }
        }

        private void OnConfigurationChanged(object sender, Component.Contracts.Models.ConfigurationChangedEventArgs e)
        {
            // Only changes that include UseWellbeingMockData start or stop the mock timer, and
            // other keys are ignored.
            if (e.TryGetValue(ConfigurationKeys.UseWellbeingMockData, out bool useMock))
            {
                if (useMock)
                {
                    StartMockDataTimer();
                }
                else
                {
                    StopMockDataTimer();
                }
            }
        }

        private void StopMockDataTimer()
        {
            // The timer reference is kept after stopping, and StartMockDataTimer replaces it with
            // a new timer from the factory.
            if (_mockDataTimer != null)
            {
                _mockDataTimer.Stop();
                _mockDataTimer.Elapsed -= OnMockTimerElapsed;
            }
        }

        private void StartMockDataTimer()
        {
            _mockDataTimer = _timerFactory.GetTimer();
            _mockDataTimer.Interval = MockDataTimerInterval;
            _mockDataTimer.Elapsed += OnMockTimerElapsed;
            _mockDataTimer.Start();
        }

        private async Task SendWellBeingData()
        {
            // Subscribers are notified only when UpdateWellbeingData reports a change.
            if (await UpdateWellbeingData())
            {
                _logger.LogInformation("WellBeingDataService sent new data");
                OnNewDataReceived(new NewDataReceivedEventArgs(_wellbeingData));
            }
        }

        /// <summary>
        /// Generates new wellbeing data and checks if data is different from previous data.
        /// </summary>
        /// <returns>True if data has changed</returns>
        private async Task<bool> UpdateWellbeingData()
        {
            var generateWellbeingData = await GenerateWellbeingData();
            // The Equals of WellbeingData decides whether the new result counts as changed, so
            // equal results are not sent again.
            if (_wellbeingData == null || !_wellbeingData.Equals(generateWellbeingData))
            {
                _wellbeingData = generateWellbeingData;
                return true;
            }

            return false;
        }

        private async Task<WellbeingData> GenerateWellbeingData()
        {
            if (await _configurationService.GetConfiguration<bool>(ConfigurationKeys.UseWellbeingMockData))
            {
                return WellbeingMockData.GenerateRandomData(_dateTimeProvider);
            }

            // The using block wraps the awaited calculation, so the PerformanceLogger is disposed
            // only after the calculation completes.
            using (new PerformanceLogger(_logger, "Calculate activities")) 
            {
                return await _activityCalculator.CalculateWellbeingData();
            }
        }

        protected virtual void OnNewDataReceived(NewDataReceivedEventArgs e)
        {
            // Invokes every registered handler, and does nothing when none are registered.
            _newDataAvailableHandler?.Invoke(this, e);
        }

        /// <summary>
        /// Each elapse runs a full regeneration and raises the event only if the data changed.
        /// </summary>
        protected async void OnMockTimerElapsed(object sender, EventArgs args)
        {
            await SendWellBeingData();
        }

        /// <summary>
        /// Holds the subscribers added through NewDataReceived, whose add and remove accessors
        /// update this field.
        /// </summary>
        private EventHandler<NewDataReceivedEventArgs> _newDataAvailableHandler;
        private readonly IActivityCalculator _activityCalculator;
        private readonly IConfigurationService _configurationService;
        private readonly ILogger<WellbeingDataService> _logger;
        private readonly ITaskService _taskService;
        private readonly IDateTimeProvider _dateTimeProvider;
        private readonly ITimerFactory _timerFactory;
        /// <summary>
        /// Cache shared by the event accessor, RefreshData and the update path. It stays null until
        /// the first generation.
        /// </summary>
        private WellbeingData _wellbeingData;
        private ITimer _mockDataTimer;

        /// <summary>
        /// Interval given to each mock timer when it starts.
        /// </summary>
        private const long MockDataTimerInterval = 15000;
    }
}
