// Stand-in for a Bluetooth hearing system: the simulated pair (or one side) and its features,
// each a view over the sides' state (SimulatedHearingInstrument). A feature's Changed event
// follows its setting, whichever path changed it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DORVINIX.SAT.Fitting.DeviceAccess.FapiFramework.Contracts;
using FapiProtocol.Core.Contracts;
using FapiProtocol.Core.Models;
using Microsoft.Extensions.DependencyInjection;
using RENBEVIA.Foundation.Audio.Abstractions.Exception;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Exceptions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Bluetooth.HearingAsAService.Abstractions;
using RENBEVIA.Foundation.Bluetooth.HearingAsAService.Abstractions.Models;
using RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions.Models;
using RENBEVIA.Foundation.Shared.Abstractions.Contracts;
using RENBEVIA.Foundation.Shared.Abstractions.Exceptions;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using Models = RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace HearingAidSimulation
{
    public class SimulatedHearingSystem : IHearingSystem
    {
        private readonly IServiceProvider _services;
        private readonly Dictionary<Side, SimulatedHearingInstrument> _instruments;
        private readonly Dictionary<Type, object> _features = new Dictionary<Type, object>();

        /// <param name="services">Where GetExtension finds the extension factories.</param>
        public SimulatedHearingSystem(IServiceProvider services, params SimulatedHearingInstrument[] instruments)
        {
            _services = services;
            _instruments = instruments.ToDictionary(instrument => instrument.Side);
            var device = new DeviceFeatures(this);
            foreach (var feature in new object[]
            {
                device, new VolumeFeature(this), new TinnitusFeature(this), new SoundBalanceFeature(this), new CrosVolumeFeature(this),
                new ProgramFeature(this), new IntelliZoomFeature(this), new SlnfFeature(this), new MaskFeature(this),
                new BabyBoomerFeature(this), new TemporarySettingFeature(this), new StreamingFeature(this),
                new WellbeingFeature(this), new HearingAsAServiceFeature(this),
            })
            {
                foreach (var type in feature.GetType().GetInterfaces())
                {
                    _features[type] = feature;
                }
            }
        }

        public event EventHandler<SelectionStatus> SelectionStatusChanged;

        public IEnumerable<Side> Sides => _instruments.Keys;

        public Side MasterSide => HasSide(Side.Left) ? Side.Left : Sides.First();

        public IEnumerable<SimulatedHearingInstrument> Instruments => _instruments.Values;

        public bool HasSide(Side side) => _instruments.ContainsKey(side);

        public string ToString(Side side) => $"{side}/{Instrument(side).SerialNumber}";

        /// <summary>
        /// A side's state; throws for a side the system does not have.
        /// </summary>
        public SimulatedHearingInstrument Instrument(Side side)
        {
            return _instruments.TryGetValue(side, out var instrument) ? instrument : throw new OperationNotSupportedException($"{side} is not found.");
        }

        /// <summary>
        /// Sets a setting on every side.
        /// </summary>
        public void SetAll(string key, double value)
        {
            foreach (var instrument in Instruments)
            {
                instrument[key] = value;
            }
        }

        public T GetExtension<T>() where T : IExtension
        {
            var factory = (IExtensionFactory<T>)_services?.GetService(typeof(IExtensionFactory<T>));
            return factory != null ? factory.GetExtension(this) : (T)_features[typeof(T)];
        }

        public IDeviceStateFeature DeviceState() => Feature<IDeviceStateFeature>();

        public IFapiFeature Fapi() => Feature<IFapiFeature>();

        public IVolumeFeature Volume() => Feature<IVolumeFeature>();

        public ITinnitusFeature Tinnitus() => Feature<ITinnitusFeature>();

        public ISoundBalanceFeature SoundBalance() => Feature<ISoundBalanceFeature>();

        public ICrosVolumeFeature CrosVolume() => Feature<ICrosVolumeFeature>();

        public IProgramFeature Program() => Feature<IProgramFeature>();

        public IIntelliZoomFeature IntelliZoom() => Feature<IIntelliZoomFeature>();

        public ISlnfFeature Slnf() => Feature<ISlnfFeature>();

        public IMaskFeature Mask() => Feature<IMaskFeature>();

        public IBabyBoomerFeature BabyBoomer() => Feature<IBabyBoomerFeature>();

        public ITemporaryHearingInstrumentSettingFeature TemporaryHearingInstrumentSetting() => Feature<ITemporaryHearingInstrumentSettingFeature>();

        public IStreamingFeature Streaming() => Feature<IStreamingFeature>();

        public IPlatformFeature Platform() => Feature<IPlatformFeature>();

        public IMotionFeature Motion() => Feature<IMotionFeature>();

        public IFirmwareVersionFeature FirmwareVersion() => Feature<IFirmwareVersionFeature>();

        public IDiscoveryInformationFeature DiscoveryInformation() => Feature<IDiscoveryInformationFeature>();

        public IOperationTimerFeature OperationTimer() => Feature<IOperationTimerFeature>();

        internal void RaiseSelectionStatusChanged(SelectionStatus status) => SelectionStatusChanged?.Invoke(this, status);

        /// <summary>
        /// A connected side's state; throws for a missing or disconnected side.
        /// </summary>
        internal SimulatedHearingInstrument Connected(Side side)
        {
            var instrument = Instrument(side);
            return instrument.ConnectionStatus == ConnectionStatus.Connected ? instrument : throw new HearingAidNotConnectedException(side);
        }

        /// <summary>
        /// Writes a setting to the sides a write addresses: Both writes every side, one side writes
        /// that side, and the other side too unless <paramref name="sidesApart"/>. False when a side
        /// to write is disconnected; a playing tone refuses the write.
        /// </summary>
        internal bool Write(ReceiverSide receiverSide, string key, double value, bool sidesApart = false)
        {
            var side = receiverSide.ToSide();
            var targets = side != Side.Undefined && sidesApart ? new List<SimulatedHearingInstrument> { Instrument(side) } : Instruments.ToList();
            if (targets.Any(target => target.ConnectionStatus != ConnectionStatus.Connected))
            {
                return false;
            }
            if (targets.Any(target => target["TonePlaying"] != 0))
            {
                throw new ToneStatusException("A tone is playing.");
            }
            targets.ForEach(target => target[key] = value);
            return true;
        }

        /// <summary>
        /// Calls <paramref name="handler"/> with the side and new value whenever the setting changes
        /// on a side.
        /// </summary>
        internal void OnChanged(string key, Action<Side, double> handler)
        {
            foreach (var instrument in Instruments)
            {
                instrument.Changed += (sender, changedKey) =>
                {
                    if (changedKey == key)
                    {
                        handler(instrument.Side, instrument[key]);
                    }
                };
            }
        }

        private T Feature<T>() => (T)_features[typeof(T)];
    }

    /// <summary>
    /// A slider position: the value object of volume, tinnitus volume, sound balance and CROS
    /// volume.
    /// </summary>
    public class SliderPosition : IVolume, ITinnitusVolume, ISoundBalance, ICrosVolume
    {
        public SliderPosition(int? sliderValue)
        {
            SliderValue = sliderValue;
        }

        public int? SliderValue { get; }

        public override string ToString() => SliderValue.ToString();
    }

    public class SliderPositionProvider : IVolumeProvider, ITinnitusVolumeProvider, ISoundBalanceProvider, ICrosVolumeProvider
    {
        IVolume IVolumeProvider.FromSlider(int sliderValue) => new SliderPosition(sliderValue);

        ITinnitusVolume ITinnitusVolumeProvider.FromSlider(int sliderValue) => new SliderPosition(sliderValue);

        ISoundBalance ISoundBalanceProvider.FromSlider(int sliderValue) => new SliderPosition(sliderValue);

        ICrosVolume ICrosVolumeProvider.FromSlider(int sliderValue) => new SliderPosition(sliderValue);
    }

    /// <summary>
    /// A value each side holds under one setting, with the programs that support it
    /// ("{name}SupportedPrograms") and, for a position, its maximum ("{name}Max").
    /// </summary>
    internal class SideSettingFeature<TValue, TArgs>
    {
        private readonly SimulatedHearingSystem _system;
        private readonly string _name;
        private readonly string _key;
        private readonly string _independentKey;
        private readonly Func<double, TValue> _fromSetting;
        private readonly Func<TValue, double> _toSetting;

        public SideSettingFeature(SimulatedHearingSystem system, string name, string key, string independentKey, Func<double, TValue> fromSetting, Func<TValue, double> toSetting, Func<Side, TValue, TArgs> changedArgs)
        {
            _system = system;
            _name = name;
            _key = key;
            _independentKey = independentKey;
            _fromSetting = fromSetting;
            _toSetting = toSetting;
            system.OnChanged(key, (side, value) => Changed?.Invoke(this, changedArgs(side, fromSetting(value))));
        }

        public event EventHandler<TArgs> Changed;

        public Task<TValue> GetAsync(Side side, CancellationToken cancellationToken) => Task.FromResult(_fromSetting(_system.Connected(side)[_key]));

        public Task<int> GetMaximalPositionAsync(Side side, CancellationToken cancellationToken) => Task.FromResult((int)_system.Connected(side)[_name + "Max"]);

        public Task<bool> IsSupportedAsync(Side side, ProgramId programId, CancellationToken cancellationToken) => Task.FromResult(_system.Connected(side).Values(_name + "SupportedPrograms").Contains((byte)programId));

        /// <summary>
        /// A write to one side reaches the other too, unless the setting named by the independent
        /// key sets the sides apart.
        /// </summary>
        public Task<bool> WriteAsync(TValue value, CancellationToken cancellationToken, ReceiverSide receiverSide)
        {
            var side = receiverSide.ToSide();
            var apart = _independentKey != null && side != Side.Undefined && _system.Instrument(side)[_independentKey] != 0;
            return Task.FromResult(_system.Write(receiverSide, _key, _toSetting(value), apart));
        }

        protected Task<bool> Flag(Side side, string key) => Task.FromResult(_system.Connected(side)[key] != 0);
    }

    internal class PositionFeature<TValue, TArgs> : SideSettingFeature<TValue, TArgs>
        where TValue : class
    {
        public PositionFeature(SimulatedHearingSystem system, string name, string key, string independentKey, Func<TValue, int?> sliderValue, Func<Side, TValue, TArgs> changedArgs)
            : base(system, name, key, independentKey, value => new SliderPosition((int)value) as TValue, value => sliderValue(value) ?? 0, changedArgs)
        {
        }
    }

    /// <summary>
    /// A mode both sides share.
    /// </summary>
    internal class ModeFeature<TEnum, TArgs> : SideSettingFeature<TEnum, TArgs>
        where TEnum : struct, Enum
    {
        public ModeFeature(SimulatedHearingSystem system, string key, Func<Side, TEnum, TArgs> changedArgs)
            : base(system, key, key, null, value => (TEnum)Enum.ToObject(typeof(TEnum), (int)value), value => Convert.ToDouble(value), changedArgs)
        {
        }
    }

    internal class VolumeFeature : PositionFeature<IVolume, VolumeChangedArgs>, IVolumeFeature
    {
        public VolumeFeature(SimulatedHearingSystem system)
            : base(system, "Volume", "CurrentVcPosition", "VolumeIndependent", value => value.SliderValue, (side, value) => new VolumeChangedArgs { Side = side, Volume = value })
        {
        }

        public Task<bool> CanAdjustIndependentlyAsync(Side side, CancellationToken cancellationToken) => Flag(side, "VolumeIndependent");
    }

    internal class TinnitusFeature : PositionFeature<ITinnitusVolume, TinnitusVolumeChangedArgs>, ITinnitusFeature
    {
        public TinnitusFeature(SimulatedHearingSystem system)
            : base(system, "Tinnitus", "TinnitusVolume", "TinnitusDecoupled", value => value.SliderValue, (side, value) => new TinnitusVolumeChangedArgs { Side = side, TinnitusVolume = value })
        {
        }

        public Task<bool> IsDecoupledAsync(Side side, CancellationToken cancellationToken) => Flag(side, "TinnitusDecoupled");
    }

    internal class SoundBalanceFeature : PositionFeature<ISoundBalance, SoundBalanceChangedArgs>, ISoundBalanceFeature
    {
        public SoundBalanceFeature(SimulatedHearingSystem system)
            : base(system, "SoundBalance", "SoundBalancePosition", null, value => value.SliderValue, (side, value) => new SoundBalanceChangedArgs { Side = side, SoundBalance = value })
        {
        }
    }

    internal class CrosVolumeFeature : PositionFeature<ICrosVolume, CrosVolumeChangedArgs>, ICrosVolumeFeature
    {
        public CrosVolumeFeature(SimulatedHearingSystem system)
            : base(system, "CrosVolume", "CrosVolume", null, value => value.SliderValue, (side, value) => new CrosVolumeChangedArgs { Side = side, CrosVolume = value })
        {
        }
    }

    internal class ProgramFeature : SideSettingFeature<ProgramId, ProgramInfoChangedArgs>, IProgramFeature
    {
        private readonly SimulatedHearingSystem _system;

        public ProgramFeature(SimulatedHearingSystem system)
            : base(system, "Program", "ActiveHearingProgram", null, value => (ProgramId)(byte)value, value => (byte)value, (side, value) => new ProgramInfoChangedArgs { Side = side, ProgramId = value })
        {
            _system = system;
        }

        public Task<IReadOnlyList<ProgramId>> GetProgramsAsync(Side side, CancellationToken cancellationToken)
        {
            return Task.FromResult<IReadOnlyList<ProgramId>>(_system.Connected(side).Values("ProgramSupportedPrograms").Select(program => (ProgramId)(byte)program).ToList());
        }
    }

    internal class IntelliZoomFeature : ModeFeature<Models.IntelliZoom, IntelliZoomChangedArgs>, IIntelliZoomFeature
    {
        public IntelliZoomFeature(SimulatedHearingSystem system)
            : base(system, "IntelliZoom", (side, value) => new IntelliZoomChangedArgs { Side = side, Position = value })
        {
        }
    }

    internal class SlnfFeature : ModeFeature<Models.Slnf, SlnfChangedArgs>, ISlnfFeature
    {
        public SlnfFeature(SimulatedHearingSystem system)
            : base(system, "Slnf", (side, value) => new SlnfChangedArgs { Side = side, Value = value })
        {
        }
    }

    internal class MaskFeature : ModeFeature<MaskMode, MaskModeChangedArgs>, IMaskFeature
    {
        public MaskFeature(SimulatedHearingSystem system)
            : base(system, "MaskMode", (side, value) => new MaskModeChangedArgs { Side = side, Mode = value })
        {
        }
    }

    internal class BabyBoomerFeature : ModeFeature<Models.BabyBoomer, BabyBoomerStateChangedArgs>, IBabyBoomerFeature
    {
        public BabyBoomerFeature(SimulatedHearingSystem system)
            : base(system, "BabyBoomer", (side, value) => new BabyBoomerStateChangedArgs { Side = side, Value = value })
        {
        }
    }

    internal class TemporarySettingFeature : ModeFeature<Models.TemporaryHearingInstrumentSetting, TemporaryHearingInstrumentSettingsChangedArgs>, ITemporaryHearingInstrumentSettingFeature
    {
        public TemporarySettingFeature(SimulatedHearingSystem system)
            : base(system, "TemporaryHearingInstrumentSetting", (side, value) => new TemporaryHearingInstrumentSettingsChangedArgs { Side = side, Value = value })
        {
        }
    }

    internal class StreamingFeature : IStreamingFeature
    {
        private readonly SimulatedHearingSystem _system;

        public StreamingFeature(SimulatedHearingSystem system)
        {
            _system = system;
            system.OnChanged("StreamingSource", (side, value) => SourceChanged?.Invoke(this, new StreamingSourceChangedArgs { Side = side, Source = (StreamingSource)value }));
            system.OnChanged("StreamingVolume", (side, value) => VolumeChanged?.Invoke(this, new StreamingVolumeChangedArgs { Side = side, StreamingVolume = new StreamingVolume((byte)value) }));
            foreach (var key in new[] { "NumberOfTvBoxes", "PhoneClipAvailable" })
            {
                system.OnChanged(key, (side, value) => DeviceAvailabilityChanged?.Invoke(this, new BondedAccessoriesChangedArgs { Side = side, BondedAccessories = Accessories(side) }));
            }
        }

        public event EventHandler<StreamingSourceChangedArgs> SourceChanged;

        public event EventHandler<StreamingVolumeChangedArgs> VolumeChanged;

        public event EventHandler<BondedAccessoriesChangedArgs> DeviceAvailabilityChanged;

        public Task<BondedAccessories> GetAvailableDevicesAsync(Side side) => Task.FromResult(Accessories(side));

        public Task<StreamingSource> GetSourceAsync(Side side) => Task.FromResult((StreamingSource)_system.Connected(side)["StreamingSource"]);

        public Task<StreamingVolume> GetVolumeAsync(Side side) => Task.FromResult(new StreamingVolume((byte)_system.Connected(side)["StreamingVolume"]));

        public Task<bool> WriteVolumeAsync(StreamingVolume volume) => Task.FromResult(_system.Write(ReceiverSide.Both, "StreamingVolume", volume.SliderValue ?? 0));

        public Task EnableStreamingDeviceAsync(StreamingDevice device) => Task.FromResult(_system.Write(ReceiverSide.Both, "StreamingSource", (double)StreamingSource.TvBox));

        public Task DisableStreamingDeviceAsync(StreamingDevice device) => Task.FromResult(_system.Write(ReceiverSide.Both, "StreamingSource", (double)StreamingSource.None));

        private BondedAccessories Accessories(Side side)
        {
            var instrument = _system.Connected(side);
            return new BondedAccessories { NumberOfTvBoxes = (int)instrument["NumberOfTvBoxes"], PhoneClipAvailable = instrument["PhoneClipAvailable"] != 0 };
        }
    }

    /// <summary>
    /// The connection, the fitting-API channel and the identity of each side.
    /// </summary>
    internal class DeviceFeatures : IDeviceStateFeature, IFapiFeature, IPlatformFeature, IMotionFeature, IFirmwareVersionFeature, IDiscoveryInformationFeature, IOperationTimerFeature
    {
        private readonly SimulatedHearingSystem _system;

        public DeviceFeatures(SimulatedHearingSystem system)
        {
            _system = system;
            system.OnChanged("ConnectionStatus", (side, value) => ConnectionStatusChanged?.Invoke(this, new ConnectionStatusChangedArgs(side, (ConnectionStatus)value)));
        }

        public event EventHandler<ConnectionStatusChangedArgs> ConnectionStatusChanged;

        public ConnectionStatus GetConnectionStatus(Side side) => _system.Instrument(side).ConnectionStatus;

        public Task<IEnumerable<IFapiContract>> GetContractsAsync(Side side, CancellationToken cancellationToken)
        {
            return Task.FromResult<IEnumerable<IFapiContract>>(_system.Connected(side).Services.Select(service => new FapiContract(service.Key, service.Value)).ToList());
        }

        public bool IsSupported(Side side) => _system.Instrument(side).Services.Count > 0;

        public Task<bool> WriteDataAsync(Side side, FapiRequest request, CancellationToken cancellationToken) => Task.FromResult(_system.Instrument(side).Execute(request));

        Task<Platform> IPlatformFeature.GetAsync(Side side) => Task.FromResult((Platform)_system.Connected(side)["Platform"]);

        public Task<bool> IsMotionSensorAvailableAsync(Side side, CancellationToken cancellationToken) => Task.FromResult(_system.Connected(side)["MotionSensorAvailable"] != 0);

        Task<Version> IFirmwareVersionFeature.GetAsync(Side side)
        {
            var parts = _system.Connected(side).Values("FirmwareVersion");
            return Task.FromResult(new Version((int)parts[0], (int)parts[1], (int)parts[2]));
        }

        public Task<Brand> GetBrandAsync(Side side) => Task.FromResult((Brand)_system.Connected(side)["BrandIdentifier"]);

        public string GetSerialNumber(Side side) => _system.Instrument(side).SerialNumber;

        Task<uint> IOperationTimerFeature.GetAsync(Side side, CancellationToken cancellationToken) => Task.FromResult((uint)_system.Connected(side)["SystemOperationTime"]);
    }

    internal class WellbeingFeature : IWellbeingExtension
    {
        private readonly SimulatedHearingSystem _system;
        private readonly Dictionary<Side, uint> _offsets = new Dictionary<Side, uint>();

        public WellbeingFeature(SimulatedHearingSystem system)
        {
            _system = system;
        }

        public Task<Side> GetReadoutSide()
        {
            var master = _system.MasterSide;
            var other = _system.Sides.FirstOrDefault(side => side != master);
            var readout = _system.Instrument(master).ConnectionStatus != ConnectionStatus.Connected && other != Side.Undefined && _system.Instrument(other).ConnectionStatus == ConnectionStatus.Connected ? other : master;
            return Task.FromResult(readout);
        }

        public Task<uint> GetDataLoggingResetTimeStampAsync(Side side, CancellationToken cancellationToken) => Task.FromResult((uint)_system.Connected(side)["DataLoggingResetTimeStamp"]);

        public Task<bool> SetCurrentFitPacketOffsetAsync(uint offset, Side side, CancellationToken cancellationToken)
        {
            if (offset >= _system.Connected(side).FitPackets.Count)
            {
                return Task.FromResult(false);
            }
            _offsets[side] = offset;
            return Task.FromResult(true);
        }

        public Task<FitPacketDto> GetFitPacketAsync(Side side, CancellationToken cancellationToken)
        {
            _offsets.TryGetValue(side, out var offset);
            return Task.FromResult(_system.Connected(side).FitPackets[(int)offset]);
        }

        public Task<DataLoggingWellbeingDto> GetSnapshotMobilityClassesAsync(Side side, CancellationToken cancellationToken)
        {
            var instrument = _system.Connected(side);
            var minutes = instrument.Values("MobilityClasses").Select(value => (uint)value).ToArray();
            return Task.FromResult(new DataLoggingWellbeingDto
            {
                MobilityClassMotionless = minutes[0],
                MobilityClassRelaxing = minutes[1],
                MobilityClassLessActive = minutes[2],
                MobilityClassMoreActive = minutes[3],
                MobilityClassSports = minutes[4],
                MobilityClassStrenuousSports = minutes[5],
                StepCounter = instrument["StepCounterSupported"] != 0 ? (uint)instrument["StepCounter"] : (uint?)null,
            });
        }

        public Task<bool> IsOwnVoiceDetectionSupportedAsync(Side side) => Task.FromResult(_system.Connected(side)["OvdSupported"] != 0);

        public Task<bool> GetOwnVoiceDetectionTrainingSuccessfulAsync(Side side, CancellationToken cancellationToken) => Task.FromResult(_system.Connected(side)["OvdTrainingSuccessful"] != 0);

        public Task<bool> IsStepCounterSupportedAsync(Side side, CancellationToken cancellationToken) => Task.FromResult(_system.Connected(side)["StepCounterSupported"] != 0);
    }

    internal class HearingAsAServiceFeature : IHearingAsAServiceExtension
    {
        private readonly SimulatedHearingSystem _system;

        public HearingAsAServiceFeature(SimulatedHearingSystem system)
        {
            _system = system;
        }

        public Task<bool> IsSupportedAsync(Side side, CancellationToken cancellationToken) => Task.FromResult(_system.Connected(side)["HaasSupported"] != 0);

        public Task<HearingAsAServiceStatus> GetStatusAsync(Side side, CancellationToken cancellationToken) => Task.FromResult((HearingAsAServiceStatus)_system.Connected(side)["HaasEnabled"]);

        public Task<TimeSpan> GetProvidedUsageTimeAsync(Side side, CancellationToken cancellationToken) => Minutes(side, "HaasProvidedMinutes");

        public Task<TimeSpan> GetRemainingUsageTimeAsync(Side side, CancellationToken cancellationToken) => Minutes(side, "HaasRemainingMinutes");

        public Task<TimeSpan> GetTimeUntilShutDownAsync(Side side, CancellationToken cancellationToken) => Minutes(side, "HaasTimeUntilShutdownMinutes");

        public Task<bool> WriteProvidedUsageTimeAsync(TimeSpan providedUsageTime, CancellationToken cancellationToken, ReceiverSide receiverSide)
        {
            var minutes = Math.Floor(providedUsageTime.TotalMinutes);
            return Task.FromResult(_system.Write(receiverSide, "HaasProvidedMinutes", minutes, true) && _system.Write(receiverSide, "HaasRemainingMinutes", minutes, true));
        }

        public Task<bool> EnableAsync(CancellationToken cancellationToken, ReceiverSide receiverSide) => Task.FromResult(_system.Write(receiverSide, "HaasEnabled", 1, true));

        public Task<bool> DisableAsync(CancellationToken cancellationToken, ReceiverSide receiverSide) => Task.FromResult(_system.Write(receiverSide, "HaasEnabled", 0, true));

        private Task<TimeSpan> Minutes(Side side, string key) => Task.FromResult(TimeSpan.FromMinutes(_system.Connected(side)[key]));
    }
}
