/*
 * Runs the modes banner, which has three toggles: bass boost, ambient mode and the favourite
 * personal mode. OnNavigatedTo, also run on every host refresh, loads the favourite, asks each
 * service whether its mode is supported, and reads the on/off state only for the supported ones. A
 * tap first checks for the TtsIsOngoing limitation and shows a dialog if it holds. Otherwise it
 * writes the opposite state and updates the flag only when the write succeeds. State-change events
 * from the services keep the active flags in step between reads.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AsyncAwaitBestPractices.MVVM;
using Component.Contracts;
using Component.Contracts.Models;
using Microsoft.Extensions.Logging;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SELLATIX.Apps.Component.RemoteControl.Constants;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Enums;
using SELLATIX.Apps.Component.RemoteControl.Models;

namespace SELLATIX.Apps.Component.RemoteControl.ViewModels
{
    /// <summary>
    /// The one-tap modes of the volume tab: bass boost, ambient mode and the favourite personal
    /// mode, each shown when supported and switched on or off with a tap. It follows the changes
    /// the hearing aids report, and reads them anew when the host refreshes the remote control.
    /// </summary>
    internal class ModesBannerViewModel : BaseViewModel
    {
        private readonly IModesBannerViewModelHelper _modesBannerViewModelHelper;
        private readonly IBabyBoomerService _babyBoomerService;
        private readonly IAmbientModeService _ambientModeService;
        private readonly IMyModeService _myModeService;
        private readonly IDataTrackingService _dataTrackingService;
        private bool _isBabyBoomerVisible;
        private bool _isBabyBoomerActive;
        private bool _isAmbientModeVisible;
        private bool _isAmbientModeActive;
        private bool _isMyModeVisible;
        private bool _isMyModeActive;
        private MyModeModel _favoriteMode;

        public ModesBannerViewModel(IHearingSystemProvider hearingSystemProvider,
            IProgramService programService,
            ILogger<ModesBannerViewModel> logger,
            IModesBannerViewModelHelper modesBannerViewModelHelper,
            IBabyBoomerService babyBoomerService,
            IAmbientModeService ambientModeService,
            IMyModeService myModeService,
            IDataTrackingService dataTrackingService,
            IRemoteControlClientHelper remoteControlClientHelper)
            : base(hearingSystemProvider, programService, logger)
        {
            _modesBannerViewModelHelper = modesBannerViewModelHelper;
            _babyBoomerService = babyBoomerService;
            _ambientModeService = ambientModeService;
            _myModeService = myModeService;
            _dataTrackingService = dataTrackingService;
            // The helper's candidate list must hold at least one entry: First throws on an empty
            // sequence, here and in SetFavoriteMode.
            _favoriteMode = modesBannerViewModelHelper.GetCandidatesOfFavoriteModes().First();
            BabyBoomerCommand = new AsyncCommand(OnBabyBoomerToggle);
            AmbientModeCommand = new AsyncCommand(OnAmbientModeToggle);
            MyModeCommand = new AsyncCommand(OnMyModeToggle);
            OpenMyModeListCommand = new AsyncCommand(() => _modesBannerViewModelHelper.NavigateToMyModeList());
            // These handlers keep the active flags in step with changes the hearing aids report,
            // without waiting for the next read.
            _babyBoomerService.StateChanged += (sender, args) => IsBabyBoomerActive = args.Value == BabyBoomer.On;
            _ambientModeService.StateChanged += (sender, args) => IsAmbientModeActive = args.AmbientMode == AmbientMode.On;
            // My mode counts as active only when the reported setting equals the favourite's
            // setting; any other temporary setting shows it as inactive.
            _myModeService.StateChanged += (sender, args) => IsMyModeActive = args.Value == FavoriteMode.MyMode;
            // A favourite chosen elsewhere is mapped to its candidate right away, which also swaps
            // the image.
            _myModeService.FavoriteModeChanged += (sender, args) => SetFavoriteMode(args.TemporaryHearingInstrumentSetting);
            // A host refresh re-runs the whole read of OnNavigatedTo.
            remoteControlClientHelper.Refresh += async (sender, args) => await OnNavigatedTo();
        }

        /// <summary>
        /// Derived from the three visibility flags; SetVisibility re-announces it whenever one of
        /// them changes.
        /// </summary>
        public bool IsBannerVisible => IsBabyBoomerVisible || IsAmbientModeVisible || IsMyModeVisible;

        public bool IsBabyBoomerVisible
        {
            get => _isBabyBoomerVisible;
            set => SetVisibility(ref _isBabyBoomerVisible, value);
        }

        public bool IsBabyBoomerActive
        {
            get => _isBabyBoomerActive;
            set => Set(ref _isBabyBoomerActive, value);
        }

        public bool IsAmbientModeVisible
        {
            get => _isAmbientModeVisible;
            set => SetVisibility(ref _isAmbientModeVisible, value);
        }

        public bool IsAmbientModeActive
        {
            get => _isAmbientModeActive;
            set => Set(ref _isAmbientModeActive, value);
        }

        public bool IsMyModeVisible
        {
            get => _isMyModeVisible;
            set => SetVisibility(ref _isMyModeVisible, value);
        }

        public bool IsMyModeActive
        {
            get => _isMyModeActive;
            set
            {
                if (Set(ref _isMyModeActive, value))
                {
                    // MyModeImage depends on this flag and on FavoriteMode, so both setters raise
                    // it.
                    OnPropertyChanged(nameof(MyModeImage));
                }
            }
        }

        public MyModeModel FavoriteMode
        {
            get => _favoriteMode;
            set
            {
                if (Set(ref _favoriteMode, value))
                {
                    OnPropertyChanged(nameof(MyModeImage));
                }
            }
        }

        /// <summary>
        /// Example: an active favourite shows its ActiveImage, otherwise its PassiveImage.
        /// </summary>
        public string MyModeImage => IsMyModeActive ? FavoriteMode.ActiveImage : FavoriteMode.PassiveImage;

        public IAsyncCommand BabyBoomerCommand { get; }

        public IAsyncCommand AmbientModeCommand { get; }

        public IAsyncCommand MyModeCommand { get; }

        public IAsyncCommand OpenMyModeListCommand { get; }

        /// <summary>
        /// Reads which modes the hearing aids offer now and which are on.
        /// </summary>
        public async Task OnNavigatedTo()
        {
            var master = HearingSystemProvider.MasterSide;
            // The favourite is loaded first because the My mode state read below compares against
            // it.
            SetFavoriteMode(await _myModeService.GetFavoriteMode());
            // Each support check gives false unless the read assigns a result, so a mode whose
            // check fails stays hidden.
            IsBabyBoomerVisible = await IsSupportedAsync(_babyBoomerService.IsFeatureSupportedAsync);
            IsAmbientModeVisible = await IsSupportedAsync(_ambientModeService.IsFeatureSupportedAsync);
            IsMyModeVisible = await IsSupportedAsync(_myModeService.IsFeatureSupportedAsync);
            // The && short-circuits, so the state of a hidden mode is never read and its flag is
            // set to false.
            await ReadFromHearingAidsAsync(async () => IsBabyBoomerActive = IsBabyBoomerVisible && await _babyBoomerService.GetAsync(master, CancellationToken.None) == BabyBoomer.On);
            await ReadFromHearingAidsAsync(async () => IsAmbientModeActive = IsAmbientModeVisible && await _ambientModeService.GetAsync(master, CancellationToken.None) == AmbientMode.On);
            await ReadFromHearingAidsAsync(async () => IsMyModeActive = IsMyModeVisible && await _myModeService.GetAsync(master, CancellationToken.None) == FavoriteMode.MyMode);
        }

        private async Task OnBabyBoomerToggle()
        {
            // An ongoing stream ends the tap after the dialog, and nothing is written.
            if (await IsStreamingOngoingAsync(_babyBoomerService.CanBeEnabledAsync, LocalizationKeys.BabyboomerOngoingStreamingErrorText))
            {
                return;
            }

            // The target is the opposite of the shown state, e.g. an active boost writes Off.
            var babyBoomer = IsBabyBoomerActive ? BabyBoomer.Off : BabyBoomer.On;
            // The flag and the tracking follow only a successful write, so a failed one leaves the
            // banner as it was.
            if (await WriteAsync(() => _babyBoomerService.WriteAsync(babyBoomer, CancellationToken.None)))
            {
                IsBabyBoomerActive = babyBoomer == BabyBoomer.On;
                await TrackAsync(DataTrackingFieldNames.SoundBoost, babyBoomer);
            }
        }

        /// <summary>
        /// The ambient mode has no limitation check of its own; it is refused while streaming, as
        /// the other modes are.
        /// </summary>
        private async Task OnAmbientModeToggle()
        {
            if (await IsStreamingOngoingAsync(_babyBoomerService.CanBeEnabledAsync, LocalizationKeys.PanoramaEffectOngoingStreamingErrorText))
            {
                return;
            }

            var ambientMode = IsAmbientModeActive ? AmbientMode.Off : AmbientMode.On;
            if (await WriteAsync(() => _ambientModeService.WriteAsync(ambientMode, CancellationToken.None)))
            {
                IsAmbientModeActive = ambientMode == AmbientMode.On;
                await TrackAsync(DataTrackingFieldNames.SoundAmbient, ambientMode);
            }
        }

        /// <summary>
        /// Switches the favourite mode on, or off again (back to the program's own setting).
        /// </summary>
        private async Task OnMyModeToggle()
        {
            if (await IsStreamingOngoingAsync(_myModeService.CanBeEnabledAsync, LocalizationKeys.MyModeOngoingStreamingErrorText))
            {
                return;
            }

            // Switching off writes DefaultPersonalization rather than another mode.
            var setting = IsMyModeActive ? TemporaryHearingInstrumentSetting.DefaultPersonalization : FavoriteMode.MyMode;
            if (await WriteAsync(() => _myModeService.WriteAsync(setting, CancellationToken.None)))
            {
                IsMyModeActive = setting == FavoriteMode.MyMode;
                _modesBannerViewModelHelper.TrackMyModeSelection();
            }
        }

        private void SetFavoriteMode(TemporaryHearingInstrumentSetting setting)
        {
            var candidates = _modesBannerViewModelHelper.GetCandidatesOfFavoriteModes();
            // A stored setting that matches no candidate, or no stored setting, falls back to the
            // first candidate.
            FavoriteMode = candidates.FirstOrDefault(candidate => candidate.MyMode == setting) ?? candidates.First();
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so each visibility setter raises
        /// its own change before IsBannerVisible.
        /// </summary>
        private void SetVisibility(ref bool field, bool value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (Set(ref field, value, propertyName))
            {
                OnPropertyChanged(nameof(IsBannerVisible));
            }
        }

        private async Task<bool> IsStreamingOngoingAsync(Func<CancellationToken, Task<ModeLimitations>> canBeEnabled, string messageKey)
        {
            // Starts at None, so unless the read assigns a result the tap goes ahead.
            var limitation = ModeLimitations.None;
            await ReadFromHearingAidsAsync(async () => limitation = await canBeEnabled(CancellationToken.None));
            // Only TtsIsOngoing blocks the tap; every other limitation lets the write proceed.
            if (limitation == ModeLimitations.TtsIsOngoing)
            {
                await _modesBannerViewModelHelper.ShowStreamingOngoingDialog(messageKey);
                return true;
            }

            return false;
        }

        private async Task<bool> IsSupportedAsync(Func<CancellationToken, Task<bool>> isFeatureSupported)
        {
            var isSupported = false;
            await ReadFromHearingAidsAsync(async () => isSupported = await isFeatureSupported(CancellationToken.None));
            return isSupported;
        }

        private Task<bool> WriteAsync(Func<Task<bool>> write)
        {
            // Tone status errors are shown through the helper with the exception's own message.
            return WriteToHearingAidsAsync(write, toneStatusException => _modesBannerViewModelHelper.DisplayToneStatusErrorAsync(toneStatusException, toneStatusException.Message));
        }

        private Task TrackAsync(string fieldName, object value)
        {
            // The value is sent as its ToString text, such as the enum name On or Off, under the
            // given field name.
            return _dataTrackingService.TrackEvent(new DataTrackingEvent(DataTrackingEvents.BabyBoomer) { { fieldName, value.ToString() } });
        }
    }
}
