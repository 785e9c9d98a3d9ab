/*
 * Builds the wellbeing debug menu, a list of entries that each pair an id and a label with a
 * command. The commands navigate to a debug page, open a debug popup or simulate a device data
 * readout. Page navigations close the menu through CloseAction after navigating, while the two
 * popups leave it open. The readout simulation announces a start through the readout lifecycle,
 * then a timer reports one progress step per second until PacketsToSimulate steps have been
 * reported and the end is announced.
 */
using System;
using System.Collections.Generic;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.Contracts.Services;
using System.Threading.Tasks;
using System.Timers;

namespace Component.Wellbeing.NormeVan.ViewModel
{
    public class DebugMenuViewModel : ViewModelBase
    {
        private readonly INavigationService _navigationService;
        private readonly IPopupNavigationService _popupNavigationService;
        private readonly IDataReadoutLifecycle _dataReadoutLifecycle;
        /// <summary>
        /// Created only when a timer factory is supplied; only the readout simulation uses it.
        /// </summary>
        private readonly ITimer _debugTimer;
        private ICommand _closeDebugMenuCommand;
        private IList<DebugMenuItem> _debugMenuEntries;
        private int _currentReadoutProgress;
        /// <summary>
        /// Number of progress steps the simulated readout reports before it ends.
        /// </summary>
        private const int PacketsToSimulate = 10;

        public IList<DebugMenuItem> DebugMenuEntries
        {
            get => _debugMenuEntries;
            set => SetValue(ref _debugMenuEntries, value);
        }

        public ICommand CloseDebugMenuCommand
        {
            get => _closeDebugMenuCommand;
            set => SetValue(ref _closeDebugMenuCommand, value);
        }

        public int CurrentReadoutProgress
        {
            get => _currentReadoutProgress;
            private set => SetValue(ref _currentReadoutProgress, value);
        }

        /// <summary>
        /// Set by the host of the menu to close it; the close command skips the call when it is
        /// null.
        /// </summary>
        public Action CloseAction { get; set; }

        public DebugMenuViewModel(IUiThreadService uiThreadService,
            INavigationService navigationService,
            IPopupNavigationService popupNavigationService,
            IDataReadoutLifecycle dataReadoutLifecycle,
            ITimerFactory timerFactory
            ) : base(uiThreadService)
        {
            _navigationService = navigationService;
            _popupNavigationService = popupNavigationService;
            _dataReadoutLifecycle = dataReadoutLifecycle;

            CloseDebugMenuCommand = new Command.Command(param =>
            {
                CloseAction?.Invoke();
            });

            if (timerFactory != null)
            {
                _debugTimer = timerFactory.GetTimer();
            }

            InitializeDebugMenuEntries();
        }

        private void InitializeDebugMenuEntries()
        {
            // The order of entries here is the order of the list handed to the view.
            var debugMenuEntries = new List<DebugMenuItem>
            {
                new DebugMenuItem(WellbeingDebugMenuEntries.WellbeingDebugPage,
                    "Show Wellbeing Debug Page",
                    new AsyncCommand(param => NavigateToWellbeingDebugPage())),

                new DebugMenuItem(WellbeingDebugMenuEntries.DeviceReadoutDebugPage,
                    "Show DeviceReadout Debug Page",
                    new AsyncCommand(param => NavigateToDeviceReadoutDebugPage())),

                new DebugMenuItem(WellbeingDebugMenuEntries.SyncReminderDebugPage,
                    "Show SyncReminder Debug Page",
                    new AsyncCommand(param => NavigateToSyncReminderDebugPage())),
                    
                new DebugMenuItem(WellbeingDebugMenuEntries.ChangeBrand,
                    "Change Brand",
                    new AsyncCommand(param => ChangeBrand())),

                new DebugMenuItem(WellbeingDebugMenuEntries.SimulateDataReadout,
                    "Simulate Data Readout",
                    new Command.Command(param => SimulateDataReadout())),

                new DebugMenuItem(WellbeingDebugMenuEntries.WellbeingFeatureToggle,
                    "Wellbeing Configuration Board",
                    new Command.Command(param => OpenFeatureToggle())),
            };

            DebugMenuEntries = debugMenuEntries;
        }

        /// <summary>
        /// In each of the three page navigations, the menu is closed only after NavigateAsync
        /// completes.
        /// </summary>
        private async Task NavigateToDeviceReadoutDebugPage()
        {
            await _navigationService.NavigateAsync(NavigationPaths.DeviceReadoutDebugPage);
            CloseAction.Invoke();
        }

        private async Task NavigateToWellbeingDebugPage()
        {
            await _navigationService.NavigateAsync(NavigationPaths.FitbitPackagePage);
            CloseAction.Invoke();
        }

        private async Task NavigateToSyncReminderDebugPage()
        {
            await _navigationService.NavigateAsync(NavigationPaths.SyncReminderDebugPage);
            CloseAction.Invoke();
        }

        private async Task ChangeBrand()
        {
            await _popupNavigationService.ShowPopupAsync("/wellbeing.demo/brand-switch-page");
        }
        private async Task OpenFeatureToggle()
        {
            await _popupNavigationService.ShowPopupAsync("/wellbeing.demo/feature-toggle-page");
        }

        /// <summary>
        /// Progress is reset and the start is announced with the packet count before the timer
        /// begins ticking every 1000 ms. The menu closes at once while the ticks go on.
        /// </summary>
        private void SimulateDataReadout()
        {
            CurrentReadoutProgress = 0;
            _dataReadoutLifecycle.InvokeDataReadoutStarted(PacketsToSimulate);
            _debugTimer.Interval = 1000;
            _debugTimer.Start();
            _debugTimer.Elapsed += StartSimulatingDataReadout;
            CloseAction.Invoke();
        }

        /// <summary>
        /// Each tick reports the current value and then increments it, so the lifecycle sees 0
        /// through 9. After the tenth tick the counter reaches 10 and the simulation stops.
        /// </summary>
        private void StartSimulatingDataReadout(object sender, ElapsedEventArgs e)
        {
            _dataReadoutLifecycle.InvokeDataReadoutProgress(CurrentReadoutProgress);
            CurrentReadoutProgress++;
            if (CurrentReadoutProgress == PacketsToSimulate)
            {
                StopSimulatingDataReadout();
            }
        }

        /// <summary>
        /// Stopping the timer and detaching the handler lets a later simulation attach it again
        /// without getting two calls per tick.
        /// </summary>
        private void StopSimulatingDataReadout()
        {
            _debugTimer.Stop();
            _debugTimer.Elapsed -= StartSimulatingDataReadout;
            _dataReadoutLifecycle.InvokeDataReadoutEnded();
        }
    }
    /// <summary>
    /// A menu row: Id and Label can be changed after creation, the command cannot.
    /// </summary>
    public class DebugMenuItem
    {
        public string Label { get; set; }
        public ICommand Command { get; }
        public WellbeingDebugMenuEntries Id { get; set; }

        public DebugMenuItem(WellbeingDebugMenuEntries id, string label, ICommand command)
        {
            Id = id;
            Label = label;
            Command = command;
        }
    }
}
