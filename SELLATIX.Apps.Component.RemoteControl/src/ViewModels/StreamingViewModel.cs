/*
 * Backs a streaming tab by reading the Bluetooth hearing system's streaming source, volume and
 * paired accessories, and turning them into localized texts and flags for the view. Data comes in
 * two ways. Setup pulls it on navigation, on refresh and after a hearing-system change. Source,
 * volume, accessory and connection events push it, and those subscriptions follow the current
 * hearing system. Two commands write back: the slider sends a rounded volume, and the TV box
 * button toggles TV box streaming, then stays disabled until a matching source event or a timeout.
 * When Bluetooth is not connected or disconnects, fallback texts replace the streaming state.
 */
using System;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Helpers.Tab;
using SELLATIX.Apps.Component.RemoteControl.Models;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.General;
using System.Threading;
using System.Threading.Tasks;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using Xamarin.Forms;
using Component.Contracts.Models;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using Microsoft.Extensions.Logging;
using Component.Contracts;
using Component.HearingAidConnection.Abstractions;

namespace SELLATIX.Apps.Component.RemoteControl.ViewModels
{
    internal class StreamingViewModel : TabViewModel
    {
        /// <summary>
        /// Upper bound of the volume slider, handed to StreamingData as ObleVolumeSliderMax in the
        /// constructor.
        /// </summary>
        private const int StreamingVolumeStepCount = 19;
        /// <summary>
        /// After this many milliseconds a pending TV box request is resolved with false, so the
        /// button is enabled again even when no source change arrives.
        /// </summary>
        private const int TvBoxButtonDisableTimeout = 3000; // Milliseconds

        private readonly ILocalizationService _localizationService;
        private readonly IDataTrackingService _dataTrackingService;

        /// <summary>
        /// Created anew on each TV box click for the requested direction. A matching source event
        /// completes it with true, and the click's timeout completes it with false. Nothing sets it
        /// back to null, so a completed instance stays until the next click replaces it.
        /// </summary>
        private TaskCompletionSource<bool> _tvBoxButtonEnableTaskCompletionSource;
        private TaskCompletionSource<bool> _tvBoxButtonDisableTaskCompletionSource;

        private StreamingSource _audioStreamingSource;
        private string _streamingText;
        private string _streamingDescription;
        private string _streamingDescriptionTitle;
        private bool _isTvBoxStreamingActive;
        private bool _isTvBoxButtonEnabled;
        private IAsyncCommand _onStreamingValueChangedCommand;
        private byte _streamingVolumeValue;
        private IAsyncCommand _tvBoxCommand;

        /// <summary>
        /// Created once in the constructor and never replaced; holds the slider value and maximum
        /// plus the button-visibility and streaming-stopped flags.
        /// </summary>
        public StreamingData StreamingData { get; }

        public StreamingSource AudioStreamingSource
        {
            get => _audioStreamingSource;
            set => Set(ref _audioStreamingSource, value);
        }

        public string StreamingText
        {
            get => _streamingText;
            set => Set(ref _streamingText, value);
        }

        public string StreamingDescription
        {
            get => _streamingDescription;
            set => Set(ref _streamingDescription, value);
        }

        public string StreamingDescriptionTitle
        {
            get => _streamingDescriptionTitle;
            set => Set(ref _streamingDescriptionTitle, value);
        }

        public bool IsTvBoxStreamingActive
        {
            get => _isTvBoxStreamingActive;
            set => Set(ref _isTvBoxStreamingActive, value);
        }

        public bool IsTvBoxButtonEnabled
        {
            get => _isTvBoxButtonEnabled;
            set => Set(ref _isTvBoxButtonEnabled, value);
        }

        public IAsyncCommand OnStreamingValueChangedCommand
        {
            get => _onStreamingValueChangedCommand;
            set => Set(ref _onStreamingValueChangedCommand, value);
        }

        public byte StreamingVolumeValue
        {
            get => _streamingVolumeValue;
            set => Set(ref _streamingVolumeValue, value);
        }

        public IAsyncCommand TvBoxCommand
        {
            get => _tvBoxCommand;
            set => Set(ref _tvBoxCommand, value);
        }

        /// <summary>
        /// StreamingData and both commands exist before RegisterToEvents runs, so handlers fired
        /// right after subscribing already find them; the base receives null as its second
        /// argument.
        /// </summary>
        public StreamingViewModel(IHearingSystemProvider hearingSystemProvider, ILocalizationService localizationService, ILogger<StreamingViewModel> logger, IDataTrackingService dataTrackingService)
            : base(hearingSystemProvider, null, logger)
        {
            _localizationService = localizationService;
            _dataTrackingService = dataTrackingService;

            // Only SetIsStreamingStopped clears this flag, and only for TV box, clip, NFMI and
            // PocketTalker sources; while it is set, Setup skips the volume read.
            StreamingData = new StreamingData { ObleVolumeSliderMax = StreamingVolumeStepCount, IsActiveStreamingStopped = true };
            AudioStreamingSource = StreamingSource.None;
            // TvBoxButtonClicked returns at once whenever this is false.
            IsTvBoxButtonEnabled = true;

            OnStreamingValueChangedCommand = new AsyncCommand(StreamingVolumeSliderChanged);
            TvBoxCommand = new AsyncCommand(TvBoxButtonClicked);

            RegisterToEvents();
        }

        /// <summary>
        /// Each navigation to the tab re-reads source, devices and volume from the device.
        /// </summary>
        public override async Task OnNavigatedTo()
        {
            await Setup();
        }

        /// <summary>
        /// Leaving the tab keeps every event subscription in place.
        /// </summary>
        public override Task OnNavigatedFrom()
        {
            return Task.CompletedTask;
        }

        public override async Task Refresh()
        {
            await Setup();
        }

        /// <summary>
        /// Detaches handlers from the old system and attaches them through the BleHearingSystem
        /// property, not through args.NewHearingSystem, then reloads the state in the background.
        /// </summary>
        private void OnBleHearingSystemChanged(object sender, BleHearingSystemChangedEventArgs args)
        {
            Logger.LogInformation("OnBleHearingSystemChanged() : Hearing system changed to " + args.NewHearingSystem);

            // When the system goes away, handlers are only removed; the displayed texts and flags
            // keep their last values.
            if (args.NewHearingSystem == null)
            {
                UnRegisterBluetoothEvents(args.OldHearingSystem);
                return;
            }

            if (args.OldHearingSystem != null)
            {
                UnRegisterBluetoothEvents(args.OldHearingSystem);
            }

            RegisterBluetoothEvents();
            // Runs Setup on the thread pool without awaiting; SafeFireAndForget from
            // AsyncAwaitBestPractices observes the task so a failure in it does not go unobserved.
            Task.Run(Setup).SafeFireAndForget();
        }

        /// <summary>
        /// The source is read before the volume because UpdateStreamingSourceAsync sets
        /// IsActiveStreamingStopped, which gates the volume read. For example, a TvBox source
        /// clears the flag and the slider is loaded, while an ASHA source sets it and the slider
        /// keeps its previous value.
        /// </summary>
        private async Task Setup()
        {
            if (!HearingSystemProvider.BluetoothConnected())
            {
                UpdateUiToFallback();
                return;
            }

            await UpdateStreamingSourceAsync();
            await UpdateStreamingDevicesAsync();

            if (StreamingData.IsActiveStreamingStopped == false)
            {
                try
                {
                    var volumeResult = await BleHearingSystem.Streaming().GetVolumeAsync(HearingSystemProvider.MasterSide);
                    if (volumeResult != null)
                    {
                        // A missing slider value becomes 0 through GetValueOrDefault.
                        StreamingData.ObleVolumeSliderValue = volumeResult.SliderValue.GetValueOrDefault();
                    }
                }
                catch (AppBaseException e)
                {
                    // Only AppBaseException is handled here; other exceptions reach the awaiting
                    // caller or the fire-and-forget wrapper.
                    Logger.LogError(e, "AppBaseException at Setup");
                }
            }
        }

        /// <summary>
        /// Streaming handlers are attached only if Bluetooth is available at construction time. The
        /// hearing-system-changed subscription is always made, so a system that appears later still
        /// gets handlers.
        /// </summary>
        private void RegisterToEvents()
        {
            if (HearingSystemProvider.BluetoothAvailable)
            {
                RegisterBluetoothEvents();
            }

            HearingSystemProvider.BleHearingSystemChanged += OnBleHearingSystemChanged;
        }

        /// <summary>
        /// Must attach exactly the handlers that UnRegisterBluetoothEvents removes, or a replaced
        /// system keeps calling into this view model.
        /// </summary>
        private void RegisterBluetoothEvents()
        {
            var streamingFeature = BleHearingSystem.Streaming();
            streamingFeature.SourceChanged += StreamingSourceChanged;
            streamingFeature.VolumeChanged += StreamingVolumeChanged;
            streamingFeature.DeviceAvailabilityChanged += StreamingDeviceAvailabilityChanged;
            BleHearingSystem.DeviceState().ConnectionStatusChanged += HearingSystemConnectionStateChanged;
        }

        /// <summary>
        /// Takes the system as a parameter so handlers are removed from the old instance rather
        /// than from the current one.
        /// </summary>
        private void UnRegisterBluetoothEvents(IHearingSystem bleHearingsystem)
        {
            var streamingFeature = bleHearingsystem.Streaming();
            streamingFeature.SourceChanged -= StreamingSourceChanged;
            streamingFeature.VolumeChanged -= StreamingVolumeChanged;
            streamingFeature.DeviceAvailabilityChanged -= StreamingDeviceAvailabilityChanged;
            bleHearingsystem.DeviceState().ConnectionStatusChanged -= HearingSystemConnectionStateChanged;
        }

        /// <summary>
        /// Connected re-reads the source and then the devices, Disconnected switches to fallback
        /// texts, and other statuses are ignored. Nothing happens while Bluetooth is unavailable.
        /// </summary>
        private async void HearingSystemConnectionStateChanged(object sender, ConnectionStatusChangedArgs e)
        {
            Logger.LogInformation(": HearingSystemConnectionStateChanged(), " +
                                  $"Connection status changed to {e.ConnectionStatus}, side {e.Side}");

            if (!HearingSystemProvider.BluetoothAvailable)
            {
                return;
            }

            switch (e.ConnectionStatus)
            {
                case ConnectionStatus.Connected:
                    await UpdateStreamingSourceAsync();
                    await UpdateStreamingDevicesAsync();
                    break;
                case ConnectionStatus.Disconnected:
                    UpdateUiToFallback();
                    break;
            }
        }

        /// <summary>
        /// A null result turns `?.` into null, and `null &gt; 0` is false, so the connect button is
        /// hidden. A count of 2 TV boxes shows it. Every exception is caught and logged, not only
        /// AppBaseException.
        /// </summary>
        private async Task UpdateStreamingDevicesAsync()
        {
            try
            {
                var bondedAccessories = await BleHearingSystem.Streaming().GetAvailableDevicesAsync(BleHearingSystem.MasterSide);
                Logger.LogInformation($"UpdateStreamingDevicesAsync, Streaming devices: {bondedAccessories}.");
                UpdateTvBoxButton(bondedAccessories?.NumberOfTvBoxes > 0);
            }
            catch (AppBaseException e)
            {
                Logger.LogError(e, "AppBaseException at UpdateStreamingDevicesAsync");
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Exception at UpdateStreamingDevicesAsync");
            }
        }

        /// <summary>
        /// Only AppBaseException is caught; other failures propagate to the caller.
        /// </summary>
        private async Task UpdateStreamingSourceAsync()
        {
            try
            {
                var streamingSource = await BleHearingSystem.Streaming().GetSourceAsync(BleHearingSystem.MasterSide);
                Logger.LogInformation($"UpdateStreamingSourceAsync, Streaming source: {streamingSource}.");
                UpdateStreamingSourceUi(streamingSource);
            }
            catch (AppBaseException e)
            {
                Logger.LogError(e, "AppBaseException at UpdateStreamingSourceAsync");
            }
        }

        /// <summary>
        /// Resolves a waiting TV box click before refreshing the texts, so the button is enabled
        /// again on the same event that updates the UI.
        /// </summary>
        private void StreamingSourceChanged(object sender, StreamingSourceChangedArgs e)
        {
            var streamingSource = e.Source;
            Logger.LogInformation($"StreamingSourceChanged: {streamingSource}; {e.Side}");

            SetTvBoxButtonTaskCompletionSource(e);
            UpdateStreamingSourceUi(streamingSource);
        }

        /// <summary>
        /// TvBox completes an enable wait and None completes a disable wait; other sources complete
        /// neither. For example, a stop request answered by a switch to ConnectClip leaves the
        /// disable wait open until the 3000 ms timeout sets false.
        /// </summary>
        private void SetTvBoxButtonTaskCompletionSource(StreamingSourceChangedArgs e)
        {
            switch (e.Source)
            {
                // Set result for tv box button
                case StreamingSource.TvBox when _tvBoxButtonEnableTaskCompletionSource != null:
                    _tvBoxButtonEnableTaskCompletionSource.TrySetResult(true);
                    break;
                // Set result for tv box button
                case StreamingSource.None when _tvBoxButtonDisableTaskCompletionSource != null:
                    _tvBoxButtonDisableTaskCompletionSource.TrySetResult(true);
                    break;
            }
        }

        /// <summary>
        /// Each setter switches on the source by itself, and a source missing from a setter's cases
        /// leaves that setter's values unchanged. For instance, TvBox updates the text and flags
        /// but keeps the previous description.
        /// </summary>
        private void UpdateStreamingSourceUi(StreamingSource source)
        {
            SetStreamingText(source);
            SetDescriptionText(source);
            SetStreamingState(source);
            SetIsStreamingStopped(source);

            Logger.LogInformation($"Updated UI: StreamingText: {StreamingText}; " +
                                  $"Description: {StreamingDescriptionTitle} - {StreamingDescription}; " +
                                  $"IsTvBoxStreamingActive: {IsTvBoxStreamingActive}; " +
                                  $"StreamingStopped: {StreamingData.IsActiveStreamingStopped}");
        }

        private void StreamingDeviceAvailabilityChanged(object sender, BondedAccessoriesChangedArgs e)
        {
            Logger.LogInformation($"StreamingDeviceAvailabilityChanged: {e.BondedAccessories}; {e.Side}");
            // Uses the same rule as UpdateStreamingDevicesAsync: any TV box count above zero shows
            // the connect button.
            UpdateTvBoxButton(e.BondedAccessories.NumberOfTvBoxes > 0);
        }

        /// <summary>
        /// Controls only whether the connect button is shown; IsTvBoxButtonEnabled is handled
        /// separately by the click flow.
        /// </summary>
        private void UpdateTvBoxButton(bool state)
        {
            StreamingData.IsConnectTvBoxButtonVisible = state;
        }

        private void StreamingVolumeChanged(object sender, StreamingVolumeChangedArgs e)
        {
            Logger.LogInformation($"StreamingVolumeChanged: {e.StreamingVolume}; {e.Side}");
            // A volume pushed by the device moves the slider; a null slider value becomes 0.
            StreamingData.ObleVolumeSliderValue = e.StreamingVolume.SliderValue.GetValueOrDefault();
        }

        /// <summary>
        /// Math.Round rounds halves to even, so a slider value of 7.6 is written as 8, 4.5 as 4 and
        /// 5.5 as 6. The result is then cast to byte.
        /// </summary>
        private async Task StreamingVolumeSliderChanged()
        {
            StreamingVolumeValue = (byte)Math.Round(StreamingData.ObleVolumeSliderValue);

            bool isWriteSucceed = false;
            try
            {
                isWriteSucceed = await BleHearingSystem.Streaming().WriteVolumeAsync(new StreamingVolume(StreamingVolumeValue));
                Logger.LogInformation($"StreamingVolumeSliderChanged, WriteVolumeAsync {StreamingVolumeValue}" +
                                      $", Result {isWriteSucceed}");
            }
            catch (AppBaseException e)
            {
                Logger.LogError(e, "AppBaseException at StreamingVolumeSliderChanged");
            }

            // Tracking happens only after a confirmed write; a failed or throwing write is logged
            // and nothing else is reported.
            if (isWriteSucceed)
            {
                TrackStreamingVolume();
            }
        }

        private async Task TvBoxButtonClicked()
        {
            // Ignores taps while a previous request is still waiting for its source change.
            if (!IsTvBoxButtonEnabled)
            {
                return;
            }

            try
            {
                var isTvBoxStreaming = await IsTvBoxStreaming();
                // The direction comes from the source read live from the device, not from
                // IsTvBoxStreamingActive, so a stale UI flag cannot invert the toggle.
                var newState = isTvBoxStreaming ? State.Off : State.On;

                TrackingEventData("RCChange", "TVStreaming", newState == State.On ? "start" : "stop");

                // The wait is created before the command is sent, so a source event arriving
                // during the send already finds it.
                if (newState == State.On)
                {
                    _tvBoxButtonEnableTaskCompletionSource = new TaskCompletionSource<bool>();
                }
                else
                {
                    _tvBoxButtonDisableTaskCompletionSource = new TaskCompletionSource<bool>();
                }

                // Once 3000 ms have passed, the callback completes the wait for this direction
                // with false. TrySetResult does nothing if the source event already completed it
                // with true.
                var cancellationToken = new CancellationTokenSource(TvBoxButtonDisableTimeout).Token;
                cancellationToken.Register(() =>
                {
                    Logger.LogInformation("Did not receive the streaming source update.");
                    GetTvBoxTaskCompletionSource(newState)?.TrySetResult(false);
                });

                var streamingFeature = BleHearingSystem.Streaming();
                if (newState == State.On)
                {
                    await streamingFeature.EnableStreamingDeviceAsync(StreamingDevice.TvBox);
                }
                else
                {
                    await streamingFeature.DisableStreamingDeviceAsync(StreamingDevice.TvBox);
                }

                // The button is disabled only after the command returns. If the command throws
                // AppBaseException, the button stays enabled.
                IsTvBoxButtonEnabled = false;
                // A true (event) or false (timeout) result is treated the same way: the button is
                // enabled again either way.
                await GetTvBoxTaskCompletionSource(newState).Task;
                IsTvBoxButtonEnabled = true;
            }
            catch (AppBaseException e)
            {
                Logger.LogError(e, "AppBaseException at TvBoxButtonClicked");
            }
        }

        /// <summary>
        /// On selects the enable wait and Off selects the disable wait, which matches how the click
        /// created them.
        /// </summary>
        private TaskCompletionSource<bool> GetTvBoxTaskCompletionSource(State state)
        {
            return state == State.On ? _tvBoxButtonEnableTaskCompletionSource : _tvBoxButtonDisableTaskCompletionSource;
        }

        /// <summary>
        /// Exceptions from the read propagate to TvBoxButtonClicked, which catches
        /// AppBaseException.
        /// </summary>
        private async Task<bool> IsTvBoxStreaming()
        {
            return await BleHearingSystem.Streaming().GetSourceAsync(BleHearingSystem.MasterSide) == StreamingSource.TvBox;
        }

        /// <summary>
        /// Hides the connect button, clears the TV box flag and marks streaming stopped, so Setup
        /// will not read the volume until a streaming source appears.
        /// </summary>
        private void UpdateUiToFallback()
        {
            UpdateTvBoxButton(false);
            IsTvBoxStreamingActive = false;
            StreamingData.IsActiveStreamingStopped = true;

            StreamingText = GetLocalizedString("Fallback_Mode_Streaming_Title");
            StreamingDescription = GetLocalizedString("Fallback_Mode_Streaming_Description");
            StreamingDescriptionTitle = string.Empty;
        }

        private void TrackStreamingVolume()
        {
            // Tracks the slider value rather than the written byte; Convert.ToInt32 also rounds
            // halves to even, so both give the same number.
            TrackingEventData("RCChange", "VolumeChangeValue", Convert.ToInt32(StreamingData.ObleVolumeSliderValue).ToString());
        }

        private void SetStreamingState(StreamingSource source)
        {
            // True only for TvBox; any other source clears the flag.
            IsTvBoxStreamingActive = source == StreamingSource.TvBox;
        }

        /// <summary>
        /// TV box, clip, NFMI, PocketTalker and unlisted sources return early and keep the previous
        /// description. Only None and NotAvailable set a non-empty title; the other listed sources
        /// clear it.
        /// </summary>
        private void SetDescriptionText(StreamingSource source)
        {
            string descriptionKey;
            string descriptionTitle;
            switch (source)
            {
                case StreamingSource.ASHA:
                    descriptionKey = "Streaming_IOS_ABLE_Description";
                    descriptionTitle = string.Empty;
                    break;
                case StreamingSource.TvBox:
                case StreamingSource.ConnectClip:
                case StreamingSource.NfmiStreaming:
                case StreamingSource.PocketTalker:
                    return;
                case StreamingSource.J_Picus_Stream:
                    descriptionKey = "Streaming_ASHA_Description";
                    descriptionTitle = string.Empty;
                    break;
                case StreamingSource.None:
                case StreamingSource.NotAvailable:
                    descriptionKey = "No_Connection_Active_Message";
                    descriptionTitle = GetLocalizedString("No_Connection_Active");
                    break;
                default:
                    return;
            }

            StreamingDescription = GetLocalizedString(descriptionKey);
            StreamingDescriptionTitle = descriptionTitle;
        }

        private void SetStreamingText(StreamingSource source)
        {
            // Prefix for active sources. TvBox, for example, becomes the Connected_Streaming_Title
            // text, a space, then the TV_Box_Title text. Sources missing from the switch keep the
            // previous StreamingText.
            var connected = GetLocalizedString("Connected_Streaming_Title");
            switch (source)
            {
                case StreamingSource.ASHA:
                    StreamingText = GetLocalizedString("Streaming_IOS_ABLE_Title");
                    break;
                case StreamingSource.TvBox:
                    StreamingText = connected + " " + GetLocalizedString("TV_Box_Title");
                    break;
                case StreamingSource.ConnectClip:
                case StreamingSource.NfmiStreaming:
                    StreamingText = connected + " " + GetLocalizedString("PhoneClip_Title");
                    break;
                case StreamingSource.PocketTalker:
                    StreamingText = connected + " " + GetLocalizedString("Streaming_Phone_call");
                    break;
                case StreamingSource.J_Picus_Stream:
                    StreamingText = GetLocalizedString("Streaming_ASHA_Title");
                    break;
                case StreamingSource.None:
                case StreamingSource.NotAvailable:
                    StreamingText = GetLocalizedString("Not_Connected_Title");
                    break;
            }
        }

        /// <summary>
        /// Sources missing from both case groups leave the flag unchanged.
        /// </summary>
        private void SetIsStreamingStopped(StreamingSource source)
        {
            switch (source)
            {
                case StreamingSource.TvBox:
                case StreamingSource.ConnectClip:
                case StreamingSource.PocketTalker:
                case StreamingSource.NfmiStreaming:
                    StreamingData.IsActiveStreamingStopped = false;
                    break;
                case StreamingSource.None:
                case StreamingSource.NotAvailable:
                case StreamingSource.ASHA:
                case StreamingSource.J_Picus_Stream:
                    StreamingData.IsActiveStreamingStopped = true;
                    break;
            }
        }

        private void TrackingEventData(string eventType, string eventName, string value)
        {
            // Each event carries its type plus a single name/value pair.
            _dataTrackingService.TrackEvent(new DataTrackingEvent(eventType) { { eventName, value } });
        }

        private string GetLocalizedString(string localizationKey)
        {
            return _localizationService.GetLocalizedString(localizationKey);
        }
    }
}
