/*
 * Reads and writes the assistant's data on the hearing aids of whatever system the provider
 * currently holds. Every device call goes through AccessAsync, which fetches the system's
 * assistant extension on each call, logs failures and marks whether the last call failed.
 * GetContextInformationAsync gathers one context DTO per side and maps it to the assistant's
 * model. Fields that differ per side become left/right pairs, and the others come from ValueSide's
 * DTO. Writes to all sides go through OnEachSideAsync, which combines the results. IdentifyAsync
 * stores type identifications and firmware through the digital assistant adapter's settings. All
 * device calls are awaited one after another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Component.Contracts;
using Component.DigitalAssistant.Facade;
using Component.DigitalAssistant.Models;
using Component.DigitalAssistant.Utils;
using Component.DigitalAssistant.Wrapper.Adapter;
using Component.DigitalAssistant.Wrapper.Model;
using Component.HearingAidConnection.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using Xamarin.Forms;
using IHearingSystemAdapter = Component.DigitalAssistant.Wrapper.Adapter.IHearingSystemAdapter;
using StreamingSource = Component.DigitalAssistant.Wrapper.Model.StreamingSource;

namespace Component.DigitalAssistant.Forms.Services
{
    /// <summary>
    /// The assistant's hearing aids: the selected hearing system's digital assistant extension,
    /// called for each side the system has. Values of both sides become left/right pairs; a single
    /// value is the right side's, or the left's when there is no right side.
    /// </summary>
    public class HearingSystemAdapter : IHearingSystemAdapter
    {
        /// <summary>
        /// Public so that the code reading the firmware version looks it up under this same name.
        /// </summary>
        public const string FirmwareVersionKey = "FirmwareVersion";

        /// <summary>
        /// Read anew through HearingSystem on every use, so a system selected later is picked up
        /// without rebuilding this adapter.
        /// </summary>
        private readonly IBleHearingSystemProvider _hearingSystemProvider;
        private readonly IDigitalAssistantAdapter _digitalAssistantAdapter;
        private readonly IApplicationInfo _applicationInfo;
        private readonly ILogAdapter _logger;

        public HearingSystemAdapter(IBleHearingSystemProvider hearingSystemProvider, IDigitalAssistantAdapter digitalAssistantAdapter, IApplicationInfo applicationInfo, ILogAdapter logger)
        {
            _hearingSystemProvider = hearingSystemProvider;
            _digitalAssistantAdapter = digitalAssistantAdapter;
            _applicationInfo = applicationInfo;
            _logger = logger;
        }

        /// <summary>
        /// Every side of the selected hearing system is connected.
        /// </summary>
        public bool IsConnected => HearingSystem != null && HearingSystem.Sides.All(side => HearingSystem.DeviceState().GetConnectionStatus(side) == ConnectionStatus.Connected);

        /// <summary>
        /// Reset at the start of each AccessAsync and set when it throws, so it reflects only the
        /// most recent device call. After GetContextInformationAsync it reflects the streaming
        /// status read, which is awaited last.
        /// </summary>
        public bool DidErrorOccurOnLastDeviceAccess { get; set; }

        /// <summary>
        /// Not cached. Each access asks the provider again.
        /// </summary>
        private IHearingSystem HearingSystem => _hearingSystemProvider.BleHearingSystem;

        /// <summary>
        /// The side whose value stands for the system where the assistant takes one value.
        /// </summary>
        private Side ValueSide => HearingSystem.HasSide(Side.Right) ? Side.Right : Side.Left;

        public async Task<ContextInformation> GetContextInformationAsync()
        {
            // One DTO per side, read left and right in turn. If any read throws, the whole method
            // throws and no context is built.
            var contexts = new Dictionary<Side, DigitalAssistantContextInformationDto>();
            foreach (var side in HearingSystem.Sides)
            {
                contexts[side] = await AccessAsync(side, (extension, token) => extension.GetContextInformationAsync(side, 0, token));
            }
            var context = contexts[ValueSide];
            // The snapshot class enum as a number. For example, 3 gives Class3 a share of 100 and
            // all the others 0, and a value outside 1 to 6 leaves every class at 0.
            var soundClass = (int)context.SnapshotClasses;
            // Per-side fields take each side's DTO, and the rest use ValueSide's. The level meter
            // drops its None band. Two more device calls run while the object is built:
            // availability, which throws on failure, and the streaming source, which falls back to
            // Unknown.
            return new ContextInformation
            {
                CapabilitiesContext = new CapabilitiesContext
                {
                    AppContextInformation = await GetAppContextInformationAsync(),
                    FeatureAvailability = new FeatureAvailability
                    {
                        NaturalFocusAvailable = context.IsNaturalFocusAvailable,
                        CBFSEnabled = context.IsCbfsEnabled,
                        MicMode = PerSide(contexts, dto => dto.MicMode.ToString()),
                        OVDEnabled = context.IsOvdApplicationEnabled,
                        OVDTrained = context.IsOvdTrainingSuccessful,
                        SBSSEnable = context.SbssEnable,
                        NELEAvailable = context.NearEndListeningEnhancementAvailable,
                    },
                },
                // The snapshot tells the current sound class (1 to 6): it has the whole share.
                AcousticalContextCurrent = new AcousticalContextCurrent
                {
                    Classes = new Classes
                    {
                        Class1 = soundClass == 1 ? 100 : 0,
                        Class2 = soundClass == 2 ? 100 : 0,
                        Class3 = soundClass == 3 ? 100 : 0,
                        Class4 = soundClass == 4 ? 100 : 0,
                        Class5 = soundClass == 5 ? 100 : 0,
                        Class6 = soundClass == 6 ? 100 : 0,
                    },
                    MeanLevel = (int)context.SnapshotLevels,
                    WindActivity = (int)context.SnapshotWindActivity,
                    SignalToNoiseRatio = (int)context.SnapshotEstimatedSnr,
                    LevelMeter4Channel = context.DigitalAssistantFourBandLevelMeter.FourBandLevels.Where(level => level.Key != Configuration.DigitalAssistant.FourBandLevelMeter.None).ToDictionary(level => level.Key, level => level.Value),
                },
                PersonalContext = new PersonalContext
                {
                    HearingLoss = new HearingLoss
                    {
                        AudiogramDataAvailable = PerSide(contexts, dto => dto.AudiogramDataAvailable),
                        AudiogramAc = PerSide(contexts, dto => dto.AudiogramAc.AirConditioningValues),
                    },
                    ExperienceLevel = context.ExperienceLevel.ToString(),
                },
                HiSettingsContext = new HiSettingsContext
                {
                    ActorSettings = new ActorSettings
                    {
                        CBFS_GainOffsets = Offsets(context.CbfsGainOffsetsRelax, context.CbfsGainOffsetsChallenging, context.CbfsGainOffsetsMusic, context.CbfsGainOffsetsCar),
                        CBFS_CR1Offsets = Offsets(context.CbfsCr1OffsetsRelax, context.CbfsCr1OffsetsChallenging, context.CbfsCr1OffsetsMusic, context.CbfsCr1OffsetsCar),
                        CBFS_CR2Offsets = Offsets(context.CbfsCr2OffsetsRelax, context.CbfsCr2OffsetsChallenging, context.CbfsCr2OffsetsMusic, context.CbfsCr2OffsetsCar),
                        OwnVoiceStrength = context.OvdStrength.ToString(),
                        NaturalFocusStrength = context.NaturalFocusStrengthPreset.ToString(),
                        Sbss = new Sbss
                        {
                            NearEndListeningEnhancementUserDisable = context.NearEndListeningEnhancementUserDisable,
                            Audio = Streaming(context.SbssMicAttenuationForAudioStreamingEnable, context.SbssMicAttenuationForAudioStreaming, context.SbssGainOffsetAudio),
                            Telephone = Streaming(context.SbssMicAttenuationForTelephoneStreamingEnable, context.SbssMicAttenuationForTelephoneStreaming, context.SbssGainOffsetTelephone),
                            TV = Streaming(context.SbssMicAttenuationForTvStreamingEnable, context.SbssMicAttenuationForTvStreaming, context.SbssGainOffsetTv),
                        },
                    },
                    DigitalAssistantStatus = new DigitalAssistantStatus
                    {
                        DigitalAssistantAvailable = await AccessAsync(ValueSide, (extension, token) => extension.IsAvailableAsync(ValueSide, token)),
                        DigitalAssistantGUID = context.DigitalAssistantGuid.ToString(),
                        DigitalAssistantSettingsChanged = context.DigitalAssistantSettingsChanged,
                    },
                    FittingContext = new FittingContext
                    {
                        ChannelGain = context.PhysicalGains.Select(gain => gain.Value).ToList(),
                        GainLimit = new GainLimit { BroadbandGainLimit = context.BroadbandGainLimit, GainLimitOffsets = context.GainLimitOffsets.Select(gain => gain.Value).ToList() },
                    },
                },
                HiStatus = new HiStatus { StreamingSource = await GetStreamingSource() },
                DeviceInformationContext = new DeviceInformationContext
                {
                    ReceiverType = PerSide(contexts, dto => dto.ReceiverTypePreset.ToString()),
                    OperationTimeCounter = PerSide(contexts, dto => dto.SystemOperationTime),
                    FapiRulesetVersion = PerSide(contexts, dto => $"{dto.FapiRulesetVersionInfoMajor}.{dto.FapiRulesetVersionInfoMinor}.{dto.FapiRulesetVersionInfoBuild}.{dto.FapiRulesetVersionInfoRevision}"),
                    BrandId = PerSide(contexts, dto => (int)dto.BrandIdentifier),
                    DeviceType = new DeviceType { HiShellType = PerSide(contexts, dto => dto.HiShellType.ToString()), IsSuperPowerHi = PerSide(contexts, dto => dto.IsSuperPowerHi) },
                    AcousticCoupling = new AcousticCoupling { EarHook = context.AcpEarhook.ToString(), EarMold = context.AcpEarMold.ToString(), Vent = context.AcpVent.ToString() },
                },
            };
        }

        /// <summary>
        /// Every side is asked to reset, and the result is true only when each side reports
        /// success.
        /// </summary>
        public async Task<bool> ResetUserConfigurableFeaturesToDefaultAsync() =>
            await OnEachSideAsync((extension, side, token) => extension.ResetUserConfigurableFeatureAsync(side, token));

        /// <summary>
        /// The same actor settings are written to each side in turn.
        /// </summary>
        public async Task<bool> SetDigitalAssistantActorSettingsAsync(ActorSettings actorSettings) =>
            await OnEachSideAsync((extension, side, token) => extension.SetActorSettingsAsync(actorSettings, side, token));

        /// <summary>
        /// Goes through the program interface for both receivers at once rather than through
        /// AccessAsync, so a failure here is neither logged nor marked in
        /// DidErrorOccurOnLastDeviceAccess.
        /// </summary>
        public Task ResetHearingProgramToDefault() => HearingSystem.Program().WriteAsync(ProgramId.Universal, CancellationToken.None, ReceiverSide.Both);

        /// <summary>
        /// Unknown when the hearing aids can't tell.
        /// </summary>
        public async Task<StreamingSource> GetStreamingSource()
        {
            // Any exception, already logged by AccessAsync, gives Unknown, and the error flag
            // stays set. The first tuple element is ignored, and the source is converted to the
            // wrapper's enum by its numeric value.
            try
            {
                var (_, source) = await AccessAsync(ValueSide, (extension, token) => extension.GetStreamingStatusAsync(ValueSide, token));
                return (StreamingSource)source;
            }
            catch (Exception)
            {
                return StreamingSource.Unknown;
            }
        }

        /// <summary>
        /// Touches no device and completes at once. RuntimePlatform is the Forms platform name, for
        /// example "iOS" or "Android".
        /// </summary>
        public Task<AppContextInformation> GetAppContextInformationAsync() => Task.FromResult(new AppContextInformation
        {
            AppVersion = _applicationInfo.GetAppVersion(),
            MobileDevicePlatform = Device.RuntimePlatform,
        });

        /// <summary>
        /// True only when the flag was newly set on every side.
        /// </summary>
        public async Task<bool> SetDigitalAssistantWasChangedAsync() =>
            await OnEachSideAsync((extension, side, token) => extension.WasChangedAsync(side, token));

        /// <summary>
        /// Combined like the other writes: true only when every side reports success.
        /// </summary>
        public async Task<bool> ResetDigitalAssistantWasChangedAsync() =>
            await OnEachSideAsync((extension, side, token) => extension.ResetChangedAsync(side, token));

        /// <summary>
        /// Null when the hearing aids can't tell, so nothing is kept under a wrong id.
        /// </summary>
        public async Task<string> GetDigitalAssistantGuidAsync()
        {
            try
            {
                // Any exception gives null after AccessAsync has logged it. A read id is returned
                // in the Guid's default hyphenated text form.
                return (await AccessAsync(ValueSide, (extension, token) => extension.GetIdAsync(ValueSide, token))).ToString();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// What the assistant keeps of hearing aids that just connected: whether they are ready
        /// for it (assistant enabled, with an id), their type identification per side (the HI
        /// type URIs the dialog graph is asked for) and their firmware version.
        /// </summary>
        public async Task IdentifyAsync(IDigitalAssistantFacade facade)
        {
            // Fixed once, so the enabled flag, the id and the firmware all come from the same
            // side.
            var side = ValueSide;
            // The enabled flag is read before the id. If either throws, nothing is handed to the
            // facade and no settings below are written.
            await facade.InitializeHiConnection(
                await AccessAsync(side, (extension, token) => extension.IsEnabledAsync(side, token)),
                await AccessAsync(side, (extension, token) => extension.GetIdAsync(side, token)));
            // Both keys are always written. A side the system lacks stores null, so no earlier
            // system's type stays behind.
            foreach (var (typeSide, key) in new[] { (Side.Left, "LeftHiTypeUri"), (Side.Right, "RightHiTypeUri") })
            {
                // The text has the form hi-type:company/high/low/receiver size, with each part
                // taken from the matching property in that order.
                var type = HearingSystem.HasSide(typeSide) ? await AccessAsync(typeSide, (extension, token) => extension.GetHiTypeAsync(typeSide, token)) : null;
                await _digitalAssistantAdapter.SetConfiguration(key, type == null ? null : $"hi-type:{type.IdentifiedCompanyCode}/{type.IdentifiedHiTypeHigh}/{type.IdentifiedHiTypeLow}/{type.ConfiguredReceiverSize}");
            }
            // Read through the firmware interface rather than AccessAsync, so a failure here is
            // not logged or flagged, and it propagates.
            await _digitalAssistantAdapter.SetConfiguration(FirmwareVersionKey, (await HearingSystem.FirmwareVersion().GetAsync(side)).ToString());
        }

        /// <summary>
        /// Runs the call on each side in turn. The &amp;= operator evaluates every call, so a false
        /// on the left still lets the right side run, and left true with right false gives false.
        /// An exception ends the loop and propagates, leaving sides already called changed.
        /// </summary>
        private async Task<bool> OnEachSideAsync(Func<IDigitalAssistantExtension, Side, CancellationToken, Task<bool>> call)
        {
            var done = true;
            foreach (var side in HearingSystem.Sides)
            {
                done &= await AccessAsync(side, (extension, token) => call(extension, side, token));
            }
            return done;
        }

        /// <summary>
        /// A device call through the assistant's extension; one that throws is logged, noted in
        /// DidErrorOccurOnLastDeviceAccess and thrown on.
        /// </summary>
        private async Task<T> AccessAsync<T>(Side side, Func<IDigitalAssistantExtension, CancellationToken, Task<T>> call)
        {
            // Cleared first, so a success after an earlier failure clears the flag.
            DidErrorOccurOnLastDeviceAccess = false;
            try
            {
                // The extension is fetched on every call. CancellationToken.None means these
                // device calls cannot be cancelled from here.
                return await call(HearingSystem.DigitalAssistant(), CancellationToken.None);
            }
            catch (Exception exception)
            {
                DidErrorOccurOnLastDeviceAccess = true;
                // The side is logged as a property. The bare throw below keeps the original stack
                // trace.
                _logger.Exception(exception, new Dictionary<string, string> { { "Side", side.ToString() } });
                throw;
            }
        }

        /// <summary>
        /// A side missing from the dictionary gets default(T): null for strings, false for bools, 0
        /// for ints.
        /// </summary>
        private static HearingSystemValue<T> PerSide<T>(IDictionary<Side, DigitalAssistantContextInformationDto> contexts, Func<DigitalAssistantContextInformationDto, T> value) => new HearingSystemValue<T>
        {
            LeftHearingSystemValue = contexts.TryGetValue(Side.Left, out var left) ? value(left) : default,
            RightHearingSystemValue = contexts.TryGetValue(Side.Right, out var right) ? value(right) : default,
        };

        /// <summary>
        /// Expects exactly four dictionaries, in the order relax, challenging, music, car. Each
        /// drops its None band, orders the remaining bands by enum value and keys them by enum
        /// name, so a map with None and two bands keeps only the two bands, in enum order.
        /// </summary>
        private static ClassBasedFrequencyOffset Offsets(params IDictionary<ClassBasedFrequencyBands, int>[] relaxChallengingMusicCar)
        {
            var classes = relaxChallengingMusicCar.Select(bands => bands.Where(band => band.Key != ClassBasedFrequencyBands.None).OrderBy(band => band.Key).ToDictionary(band => band.Key.ToString(), band => band.Value)).ToList();
            return new ClassBasedFrequencyOffset { Relax = classes[0], Challenging = classes[1], Music = classes[2], Car = classes[3] };
        }

        /// <summary>
        /// The enable flag becomes 1 for true and 0 for false. The gain offsets are copied into a
        /// new list.
        /// </summary>
        private static SbssStreamingSettings Streaming(bool micAttenuationEnable, int micAttenuation, IEnumerable<uint> gainOffsets) =>
            new SbssStreamingSettings { MicAttenuationEnable = micAttenuationEnable ? 1 : 0, MicAttenuation = micAttenuation, GainOffsets = gainOffsets.ToList() };
    }
}
