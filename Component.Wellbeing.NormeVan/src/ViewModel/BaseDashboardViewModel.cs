/*
 * Common base for dashboard view models that react to new wellbeing data. Initialize wires the
 * connection-state, new-data and app-lifecycle handlers and then loads the OVD training feature,
 * and DeregisterEventHandlers removes the same three handlers. Non-null incoming data goes to the
 * abstract Update that each subclass implements. Connection changes record the state and send
 * tracking events, and moving to the background triggers a data refresh.
 */
using Component.Contracts;
using Component.Contracts.Models;
using Component.HearingAidConnection.Abstractions;
using Component.Wellbeing.Contracts.Services;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;
using Component.Wellbeing.Contracts.Models;
using FeatureStatus = Component.Contracts.Models.FeatureStatus;

namespace Component.Wellbeing.NormeVan.ViewModel
{
    public abstract class BaseDashboardViewModel : ViewModelBase
    {
        private readonly IApplicationLifecycle _applicationLifecycle;
        private readonly IConnectionStateProvider _connectionStateProvider;
        private readonly IDataTrackingService _dataTrackingService;
        private readonly IHearingSystemFeatureService _hearingSystemFeatureService;
        private readonly ILogger _logger;
        private HistoryViewModel _historyViewModel;
        protected readonly ILocalizationService LocalizationService;
        protected readonly IWellbeingDataService WellbeingDataService;
        /// <summary>
        /// Set only from connection events in this class, so it keeps the enum's default value
        /// until the first event after Initialize.
        /// </summary>
        protected ConnectionState BleConnectionStatus;
        /// <summary>
        /// Null until Initialize finishes its last await.
        /// </summary>
        protected IHearingSystemFeature OvdFeature;
        public HistoryViewModel HistoryViewModel
        { 
            get => _historyViewModel;
            set => SetValue(ref _historyViewModel, value);
        }

        protected BaseDashboardViewModel(IUiThreadService uiThreadService,
                                   IWellbeingDataService wellbeingDataService,
                                   IConnectionStateProvider connectionStateProvider,
                                   IHearingSystemFeatureService hearingSystemFeatureService,
                                   IDataTrackingService dataTrackingService,
                                   IApplicationLifecycle applicationLifecycle,
                                   HistoryViewModel historyViewModel,
                                   ILocalizationService localizationService,
                                   ILogger logger)
            : base(uiThreadService)
        {
            HistoryViewModel = historyViewModel;
            WellbeingDataService = wellbeingDataService;
            _connectionStateProvider = connectionStateProvider;
            _hearingSystemFeatureService = hearingSystemFeatureService;
            _dataTrackingService = dataTrackingService;
            _applicationLifecycle = applicationLifecycle;
            LocalizationService = localizationService;
            _logger = logger;
        }

        /// <summary>
        /// A state other than Connected sends the Bluetooth warning event and stops; when
        /// connected, the OVD warning event is sent unless the feature reports Active. A null
        /// OvdFeature compares as not Active, so a Connected event arriving before the feature is
        /// loaded sends the OVD warning.
        /// </summary>
        private void OnConnectionStateChanged(object sender, ConnectionStateEventArgs e)
        {
            BleConnectionStatus = e.ConnectionState;
            if (BleConnectionStatus != ConnectionState.Connected)
            {
                _dataTrackingService.TrackEvent(new DataTrackingEvent("WellbeingNormeVan")
                    {{"NormeVanBluetoothWarningShown", "Main Activity"}});
                return;
            }

            if (!(OvdFeature?.Status == FeatureStatus.Active))
            {
                _dataTrackingService.TrackEvent(new DataTrackingEvent("WellbeingNormeVan")
                    { { "NormeVanOvdWarningShown", string.Empty } });
            }
        }

        public override async Task Initialize()
        {
            // Removing before adding keeps a repeated Initialize from attaching this handler
            // twice.
            _connectionStateProvider.ConnectionStateChanged -= OnConnectionStateChanged;
            _connectionStateProvider.ConnectionStateChanged += OnConnectionStateChanged;
            WellbeingDataService.NewDataReceived += WellbeingDataReceived;
            _applicationLifecycle.LifecycleStateChanged += OnLifecycleStateChanged;
            // Loaded after the handlers are attached, so connection events can arrive while
            // OvdFeature is still null.
            OvdFeature = await _hearingSystemFeatureService.GetHearingSystemFeature("OvdTrainingHearingSystemFeature");
        }

        /// <summary>
        /// Removes the three handlers Initialize attached; removing a handler that is not attached
        /// has no effect on a .NET event.
        /// </summary>
        public void DeregisterEventHandlers()
        {
            _connectionStateProvider.ConnectionStateChanged -= OnConnectionStateChanged;
            _applicationLifecycle.LifecycleStateChanged -= OnLifecycleStateChanged;
            WellbeingDataService.NewDataReceived -= WellbeingDataReceived;
        }

        /// <summary>
        /// Only the move to Background refreshes; the refresh task is started and the handler
        /// returns without waiting for it.
        /// </summary>
        private void OnLifecycleStateChanged(object sender, LifecycleState e)
        {
            if (e != LifecycleState.Background)
            {
                return;
            }
            WellbeingDataService.RefreshData().ConfigureAwait(false);
        }

        /// <summary>
        /// Null data is logged and dropped, so Update never receives null.
        /// </summary>
        private void WellbeingDataReceived(object sender, Contracts.Models.WellbeingEventArgs.NewDataReceivedEventArgs e)
        {
            if (e.WellbeingData == null)
            {
                _logger.LogError("WellbeingData is null!");
                return;
            }
            Update(e.WellbeingData);
        }

        /// <summary>
        /// Runs on whatever thread raised NewDataReceived; this base class does not switch to the
        /// UI thread before calling it.
        /// </summary>
        public abstract void Update(WellbeingData wellbeingData);
    }
}
