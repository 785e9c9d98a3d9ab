/*
 * Decides when fit packets should be read from the hearing aid and announces it through
 * PollFitPackets. The constructor starts a repeating one-minute timer and subscribes to
 * configuration and connection changes. Each of these three sources calls
 * RaiseFitPacketReadoutEvent with its own reason, which raises the event only while the hearing
 * aids are connected and wellbeing is active.
 */
using System;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using Component.HearingAidConnection.Abstractions;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.Data.DeviceReadout.Interfaces;
using Component.Wellbeing.Data.DeviceReadout.Models;
using Microsoft.Extensions.Logging;

namespace Component.Wellbeing.Data.DeviceReadout.Services
{
    public class FitPacketReadoutTrigger : IFitPacketReadoutTrigger
    {
        private readonly IConnectionStateProvider _connectionStateProvider;
        private readonly ILogger<FitPacketReadoutTrigger> _logger;
        private readonly IConfigurationService _configurationService;
        private const int PollingIntervalInMilliseconds = 60000; // every minute

        public event EventHandler<FitPacketReadoutTriggerEventArgs> PollFitPackets;

        public FitPacketReadoutTrigger(ITimerFactory timerFactory, IConfigurationService configurationService, IConnectionStateProvider connectionStateProvider, ILogger<FitPacketReadoutTrigger> logger)
        {
            _logger = logger;
            _configurationService = configurationService;
            _connectionStateProvider = connectionStateProvider;

            var timer = timerFactory.GetTimer();
            timer.Interval = PollingIntervalInMilliseconds;
            // AutoReset keeps it firing every interval; ticks while disconnected or inactive are
            // filtered out by ShouldPollFitPackets.
            timer.AutoReset = true;
            timer.Elapsed += OnTimerElapsed;
            timer.Start();
            _logger.LogDebug("Start PollingTimer");

            _configurationService.ConfigurationChanged += OnConfigurationChanged;
            _connectionStateProvider.ConnectionStateChanged += OnConnectionStateChanged;
        }

        private async void OnConnectionStateChanged(object sender, ConnectionStateEventArgs e)
        {
            // Only a change to Connected triggers a readout; disconnections are ignored.
            if (e.ConnectionState == ConnectionState.Connected)
            {
                await RaiseFitPacketReadoutEvent(FitPacketReadoutTriggerReason.HearingAidConnected);
            }
        }

        private async void OnConfigurationChanged(object sender, ConfigurationChangedEventArgs e)
        {
            // Triggers only when the change carries IsWellbeingActive set to true; switching it
            // off or changing other keys does nothing.
            if (e.TryGetValue(Component.Wellbeing.Contracts.ConfigurationKeys.IsWellbeingActive, out bool isWellbeingActive) && isWellbeingActive)
                await RaiseFitPacketReadoutEvent(FitPacketReadoutTriggerReason.ConfigurationChanged);
        }

        private async void OnTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            await RaiseFitPacketReadoutEvent(FitPacketReadoutTriggerReason.Timer);
        }

        internal async Task RaiseFitPacketReadoutEvent(string readoutReason)
        {
            if (await ShouldPollFitPackets())
            {
                // With no subscribers nothing happens; the reason string reaches handlers
                // unchanged.
                PollFitPackets?.Invoke(this, new FitPacketReadoutTriggerEventArgs(readoutReason));
            }
        }

        private async Task<bool> ShouldPollFitPackets()
        {
            var hearingAidsConnected = _connectionStateProvider.ConnectionState == ConnectionState.Connected;
            // Wellbeing state is read from configuration on every call rather than taken from the
            // triggering event.
            var isWellBeingActive = await _configurationService.GetConfiguration<bool>(Component.Wellbeing.Contracts.ConfigurationKeys.IsWellbeingActive);

            var shouldPollFitPackets = hearingAidsConnected && isWellBeingActive;

            _logger.LogDebug($"ShouldPollFitPackets is {shouldPollFitPackets} because " +
                             $"HearingAidsConnected is {hearingAidsConnected} and " +
                             $"WellbeingActive: {isWellBeingActive}");

            return shouldPollFitPackets;
        }
    }
}
