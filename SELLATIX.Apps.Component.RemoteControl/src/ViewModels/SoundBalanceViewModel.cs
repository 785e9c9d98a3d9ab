/*
 * Keeps one slider for the sound balance of both hearing aids, with its maximum and value read
 * from the master side. A moved slider is rounded, converted by the sound balance provider and
 * written to both sides, and a tracking event is sent only when that write succeeds. Subscriptions
 * to the hearing system's sound balance and program change events keep the slider in step with the
 * devices. When the provider reports a new hearing system, the subscriptions move to it and the
 * values are read again. Setup also runs on navigation to the tab, on refresh and after a
 * master-side program change.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using AsyncAwaitBestPractices.MVVM;
using Component.Contracts;
using Component.Contracts.Models;
using Component.HearingAidConnection.Abstractions;
using Microsoft.Extensions.Logging;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SELLATIX.Apps.Component.RemoteControl.Constants;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Helpers.Tab;

namespace SELLATIX.Apps.Component.RemoteControl.ViewModels
{
    /// <summary>
    /// Screen state for the sound balance: one slider for both sides, read from the master side
    /// and written to both. It follows the changes the hearing aids report.
    /// </summary>
    internal class SoundBalanceViewModel : TabViewModel
    {
        /// <summary>
        /// Maximum used until a read from the hearing aids replaces it.
        /// </summary>
        private const int DefaultMaxValue = 8;
        private readonly ISoundBalanceService _soundBalanceService;
        private readonly ISoundBalanceProvider _soundBalanceProvider;
        private readonly IRemoteControlClientHelper _remoteControlClientHelper;
        private readonly IDataTrackingService _dataTrackingService;
        private int _maxValue = DefaultMaxValue;
        private double _sliderValue;

        public SoundBalanceViewModel(IHearingSystemProvider hearingSystemProvider,
            IProgramService programService,
            ILogger<SoundBalanceViewModel> logger,
            ISoundBalanceService soundBalanceService,
            ISoundBalanceProvider soundBalanceProvider,
            IRemoteControlClientHelper remoteControlClientHelper,
            IDataTrackingService dataTrackingService)
            : base(hearingSystemProvider, programService, logger)
        {
            _soundBalanceService = soundBalanceService;
            _soundBalanceProvider = soundBalanceProvider;
            _remoteControlClientHelper = remoteControlClientHelper;
            _dataTrackingService = dataTrackingService;
            // Starts at the service's default, so the slider has a value before the first read.
            _sliderValue = soundBalanceService.DefaultValue;
            SliderValueChangedCommand = new AsyncCommand(SliderValueChanged);

            // Subscribes at once only if Bluetooth is available; otherwise the
            // hearing-system-changed handler below does the subscribing later.
            if (HearingSystemProvider.BluetoothAvailable)
            {
                RegisterBluetoothEvents(BleHearingSystem);
            }

            // Subscribed in every case, so a hearing system that appears later gets its events
            // registered and its values read.
            HearingSystemProvider.BleHearingSystemChanged += OnBleHearingSystemChanged;
        }

        public int MaxValue
        {
            get => _maxValue;
            set => Set(ref _maxValue, value);
        }

        public double SliderValue
        {
            get => _sliderValue;
            set => Set(ref _sliderValue, value);
        }

        public IAsyncCommand SliderValueChangedCommand { get; }

        public override Task OnNavigatedTo() => Setup();

        /// <summary>
        /// Leaving the tab keeps the event subscriptions, so the value still follows what the
        /// hearing aids report.
        /// </summary>
        public override Task OnNavigatedFrom() => Task.CompletedTask;

        public override Task Refresh() => Setup();

        /// <summary>
        /// Without a connection the maximum stays as it was and the value is the one kept.
        /// </summary>
        private async Task Setup()
        {
            var master = HearingSystemProvider.MasterSide;
            // The maximum is read before the value, so the slider's range is set by the time the
            // value arrives.
            await ReadFromHearingAidsAsync(async () => MaxValue = await _soundBalanceService.GetMaximumPositionAsync(master, CancellationToken.None));
            // A missing slider value in the reply becomes 0.
            await ReadFromHearingAidsAsync(async () => SliderValue = (await _soundBalanceService.GetAsync(master, CancellationToken.None)).SliderValue.GetValueOrDefault());
        }

        private async Task SliderValueChanged()
        {
            // Rounded to whole steps, so 3.6 becomes 4; Math.Round sends midpoints to the even
            // neighbour, so 2.5 becomes 2.
            var sliderValue = (int)Math.Round(SliderValue);
            var isWritten = await WriteToHearingAidsAsync(
                () => _soundBalanceService.WriteAsync(_soundBalanceProvider.FromSlider(sliderValue), CancellationToken.None, ReceiverSide.Both),
                _remoteControlClientHelper.DisplayToneStatusErrorAsync);
            if (isWritten)
            {
                // Tracks the rounded step that was written, not the raw slider position.
                await _dataTrackingService.TrackEvent(new DataTrackingEvent(DataTrackingEvents.RCChange) { { DataTrackingFieldNames.SoundBalanceChange, sliderValue.ToString() } });
            }
        }

        private void RegisterBluetoothEvents(IHearingSystem hearingSystem)
        {
            hearingSystem.SoundBalance().Changed += OnSoundBalanceChanged;
            hearingSystem.Program().Changed += OnProgramChanged;
        }

        private void UnRegisterBluetoothEvents(IHearingSystem hearingSystem)
        {
            hearingSystem.SoundBalance().Changed -= OnSoundBalanceChanged;
            hearingSystem.Program().Changed -= OnProgramChanged;
        }

        /// <summary>
        /// Old subscriptions are removed before new ones are added, so a dropped system's events no
        /// longer reach this view model; the values are read again only when a new system exists.
        /// </summary>
        private async void OnBleHearingSystemChanged(object sender, BleHearingSystemChangedEventArgs args)
        {
            if (args.OldHearingSystem != null)
            {
                UnRegisterBluetoothEvents(args.OldHearingSystem);
            }

            if (args.NewHearingSystem != null)
            {
                RegisterBluetoothEvents(args.NewHearingSystem);
                await Setup();
            }
        }

        private void OnSoundBalanceChanged(object sender, SoundBalanceChangedArgs args)
        {
            // Only master-side reports move the slider, the same side its value is read from.
            if (args.Side == HearingSystemProvider.MasterSide)
            {
                SliderValue = args.SoundBalance.SliderValue.GetValueOrDefault();
            }
        }

        private async void OnProgramChanged(object sender, ProgramInfoChangedArgs args)
        {
            // A program change on the master side triggers a full re-read of both the maximum and
            // the value.
            if (args.Side == HearingSystemProvider.MasterSide)
            {
                await Setup();
            }
        }
    }
}
