/*
 * Backs the CROS/BiCROS tab with two sliders: one for the CROS volume and one for the hearing
 * aids' own volume, the second shown only for a BiCROS fitting. Refresh runs on each navigation to
 * the tab and reads the fitting type, both maxima and both positions from the master side. Each
 * slider's changed command rounds its position to a whole step and writes it, passing tone status
 * errors to the client helper.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using AsyncAwaitBestPractices.MVVM;
using Component.Contracts;
using Microsoft.Extensions.Logging;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SELLATIX.Apps.Component.RemoteControl.Constants;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Enums;
using SELLATIX.Apps.Component.RemoteControl.Helpers.Tab;

namespace SELLATIX.Apps.Component.RemoteControl.ViewModels
{
    /// <summary>
    /// The control tab of a CROS or BiCROS fitting: the volume of the CROS signal and, for BiCROS,
    /// the hearing aids' own volume, both read from the master side and written to both sides.
    /// </summary>
    internal class CrosBiCrosViewModel : TabViewModel
    {
        /// <summary>
        /// Slider maximum until Refresh reads the real ones from the hearing aid.
        /// </summary>
        private const int DefaultMaxValue = 15;
        private readonly ICrosVolumeService _crosVolumeService;
        private readonly IVolumeService _volumeService;
        private readonly IRemoteControlClientHelper _remoteControlClientHelper;
        private HiType _hiType;
        private int _crosMaxValue = DefaultMaxValue;
        private double _crosSliderValue;
        private int _volumeMaxValue = DefaultMaxValue;
        private double _volumeSliderValue;

        public CrosBiCrosViewModel(IHearingSystemProvider hearingSystemProvider,
            IProgramService programService,
            ILogger<CrosBiCrosViewModel> logger,
            ICrosVolumeService crosVolumeService,
            IVolumeService volumeService,
            ILocalizationService localizationService,
            IRemoteControlClientHelper remoteControlClientHelper)
            : base(hearingSystemProvider, programService, logger)
        {
            _crosVolumeService = crosVolumeService;
            _volumeService = volumeService;
            _remoteControlClientHelper = remoteControlClientHelper;
            CrosTitle = localizationService.GetLocalizedString(LocalizationKeys.CrosTitle);
            VolumeTitle = localizationService.GetLocalizedString(LocalizationKeys.VolumeTitle);
            // The sliders start at the services' default positions, so they show a value before
            // the first read.
            _crosSliderValue = crosVolumeService.DefaultValue;
            _volumeSliderValue = volumeService.DefaultValue;
            // The double slider position is rounded to a whole step before writing, e.g. 7.6
            // becomes 8; Math.Round rounds halves to even, so 7.5 becomes 8 and 6.5 becomes 6.
            CrosSliderValueChangedCommand = new AsyncCommand(() => WriteToHearingAidsAsync(() => _crosVolumeService.WriteAsync((int)Math.Round(CrosSliderValue), CancellationToken.None), _remoteControlClientHelper.DisplayToneStatusErrorAsync));
            // The own volume is written to both sides explicitly through ReceiverSide.Both.
            VolumeSliderValueChangedCommand = new AsyncCommand(() => WriteToHearingAidsAsync(() => _volumeService.WriteAsync((int)Math.Round(VolumeSliderValue), CancellationToken.None, ReceiverSide.Both), _remoteControlClientHelper.DisplayToneStatusErrorAsync));
        }

        public string CrosTitle { get; }

        public string VolumeTitle { get; }

        public HiType HiType
        {
            get => _hiType;
            set
            {
                // Set reports a real change, and only then is the visibility re-announced, since
                // IsVolumeSliderVisible is derived from HiType.
                if (Set(ref _hiType, value))
                {
                    OnPropertyChanged(nameof(IsVolumeSliderVisible));
                }
            }
        }

        /// <summary>
        /// Only a BiCROS fitting has a volume of its own.
        /// </summary>
        public bool IsVolumeSliderVisible => HiType == HiType.BiCros;

        public int CrosMaxValue
        {
            get => _crosMaxValue;
            set => Set(ref _crosMaxValue, value);
        }

        public double CrosSliderValue
        {
            get => _crosSliderValue;
            set => Set(ref _crosSliderValue, value);
        }

        public IAsyncCommand CrosSliderValueChangedCommand { get; }

        public int VolumeMaxValue
        {
            get => _volumeMaxValue;
            set => Set(ref _volumeMaxValue, value);
        }

        public double VolumeSliderValue
        {
            get => _volumeSliderValue;
            set => Set(ref _volumeSliderValue, value);
        }

        public IAsyncCommand VolumeSliderValueChangedCommand { get; }

        public override Task OnNavigatedTo() => Refresh();

        /// <summary>
        /// Leaving the tab needs no work; the values are read again on the next visit.
        /// </summary>
        public override Task OnNavigatedFrom() => Task.CompletedTask;

        public override Task Refresh()
        {
            var master = HearingSystemProvider.MasterSide;
            // All five reads run inside one ReadFromHearingAidsAsync call, in this order: fitting
            // type, CROS maximum and position, then volume maximum and position; each maximum is
            // set before its position.
            return ReadFromHearingAidsAsync(async () =>
            {
                HiType = await _crosVolumeService.GetHiType(master);
                CrosMaxValue = await _crosVolumeService.GetMaximumPositionAsync(master, CancellationToken.None);
                // A read without a slider position shows 0.
                CrosSliderValue = (await _crosVolumeService.GetAsync(master, CancellationToken.None)).SliderValue.GetValueOrDefault();
                VolumeMaxValue = await _volumeService.GetMaximalPositionAsync(master);
                // The own volume is read even when the fitting is not BiCROS and its slider is
                // hidden.
                VolumeSliderValue = (await _volumeService.GetAsync(master)).SliderValue.GetValueOrDefault();
            });
        }
    }
}
