// Stand-in for the Bluetooth abstractions of the hearing-aid device layer, which is not served
// here: a hearing system (one or two sides), its features (written as calls, x.Volume()), the
// extension registry, the phone's Bluetooth adapter and the selected-system events. The simulated
// pair in stubs/HearingAidSimulation implements them.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DORVINIX.SAT.Fitting.DeviceAccess.FapiFramework.Contracts;
using FapiProtocol.Core.Contracts;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.General;
using RENBEVIA.Foundation.Shared.Abstractions.Contracts;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace RENBEVIA.Foundation.Bluetooth.Abstractions
{
    /// <summary>
    /// A hearing system reached over Bluetooth: its sides and their features.
    /// </summary>
    public interface IHearingSystem
    {
        event EventHandler<SelectionStatus> SelectionStatusChanged;

        IEnumerable<Side> Sides { get; }

        Side MasterSide { get; }

        bool HasSide(Side side);

        /// <summary>
        /// Names one side of the system, e.g. for a log tag.
        /// </summary>
        string ToString(Side side);

        /// <summary>
        /// The extension of type T for this system, from its registered factory.
        /// </summary>
        T GetExtension<T>() where T : IExtension;

        IDeviceStateFeature DeviceState();

        IFapiFeature Fapi();

        IVolumeFeature Volume();

        ITinnitusFeature Tinnitus();

        ISoundBalanceFeature SoundBalance();

        ICrosVolumeFeature CrosVolume();

        IProgramFeature Program();

        IIntelliZoomFeature IntelliZoom();

        ISlnfFeature Slnf();

        IMaskFeature Mask();

        IBabyBoomerFeature BabyBoomer();

        ITemporaryHearingInstrumentSettingFeature TemporaryHearingInstrumentSetting();

        IStreamingFeature Streaming();

        IPlatformFeature Platform();

        IMotionFeature Motion();

        IFirmwareVersionFeature FirmwareVersion();

        IDiscoveryInformationFeature DiscoveryInformation();

        IOperationTimerFeature OperationTimer();
    }

    public interface IExtension
    {
    }

    public interface IExtensionFactory<T> where T : IExtension
    {
        T GetExtension(IHearingSystem hearingSystem, params object[] arguments);
    }

    public enum SelectionStatus
    {
        Selected,
        Deselected,
    }

    public interface IDeviceStateFeature
    {
        event EventHandler<ConnectionStatusChangedArgs> ConnectionStatusChanged;

        ConnectionStatus GetConnectionStatus(Side side);
    }

    /// <summary>
    /// The fitting-API channel of each side: the services it offers and the requests it handles.
    /// </summary>
    public interface IFapiFeature
    {
        Task<IEnumerable<IFapiContract>> GetContractsAsync(Side side, CancellationToken cancellationToken);

        bool IsSupported(Side side);

        /// <summary>
        /// Sends the request; false (with the request's error code set) when the side did not
        /// handle it. The answers stand in the request afterwards.
        /// </summary>
        Task<bool> WriteDataAsync(Side side, FapiRequest request, CancellationToken cancellationToken);
    }

    /// <summary>
    /// A value each side holds (volume, program, directional mode...). A write to one side also
    /// reaches the other when the sides are coupled; Changed is raised for each side that changed.
    /// </summary>
    public interface ISideSettingFeature<TValue, TArgs>
    {
        event EventHandler<TArgs> Changed;

        Task<TValue> GetAsync(Side side, CancellationToken cancellationToken);

        Task<bool> IsSupportedAsync(Side side, ProgramId programId, CancellationToken cancellationToken);

        Task<bool> WriteAsync(TValue value, CancellationToken cancellationToken, ReceiverSide receiverSide);
    }

    public interface IPositionFeature<TValue, TArgs> : ISideSettingFeature<TValue, TArgs>
    {
        Task<int> GetMaximalPositionAsync(Side side, CancellationToken cancellationToken);
    }

    public interface IVolumeFeature : IPositionFeature<IVolume, VolumeChangedArgs>
    {
        Task<bool> CanAdjustIndependentlyAsync(Side side, CancellationToken cancellationToken);
    }

    public interface ITinnitusFeature : IPositionFeature<ITinnitusVolume, TinnitusVolumeChangedArgs>
    {
        Task<bool> IsDecoupledAsync(Side side, CancellationToken cancellationToken);
    }

    public interface ISoundBalanceFeature : IPositionFeature<ISoundBalance, SoundBalanceChangedArgs>
    {
    }

    public interface ICrosVolumeFeature : IPositionFeature<ICrosVolume, CrosVolumeChangedArgs>
    {
    }

    public interface IProgramFeature : ISideSettingFeature<ProgramId, ProgramInfoChangedArgs>
    {
        Task<IReadOnlyList<ProgramId>> GetProgramsAsync(Side side, CancellationToken cancellationToken);
    }

    public interface IIntelliZoomFeature : ISideSettingFeature<Shared.Abstractions.Models.IntelliZoom, IntelliZoomChangedArgs>
    {
    }

    public interface ISlnfFeature : ISideSettingFeature<Shared.Abstractions.Models.Slnf, SlnfChangedArgs>
    {
    }

    public interface IMaskFeature : ISideSettingFeature<MaskMode, MaskModeChangedArgs>
    {
    }

    public interface IBabyBoomerFeature : ISideSettingFeature<Shared.Abstractions.Models.BabyBoomer, BabyBoomerStateChangedArgs>
    {
    }

    public interface ITemporaryHearingInstrumentSettingFeature : ISideSettingFeature<Shared.Abstractions.Models.TemporaryHearingInstrumentSetting, TemporaryHearingInstrumentSettingsChangedArgs>
    {
    }

    public interface IStreamingFeature
    {
        event EventHandler<StreamingSourceChangedArgs> SourceChanged;

        event EventHandler<StreamingVolumeChangedArgs> VolumeChanged;

        event EventHandler<BondedAccessoriesChangedArgs> DeviceAvailabilityChanged;

        Task<BondedAccessories> GetAvailableDevicesAsync(Side side);

        Task<StreamingSource> GetSourceAsync(Side side);

        Task<StreamingVolume> GetVolumeAsync(Side side);

        Task<bool> WriteVolumeAsync(StreamingVolume volume);

        Task EnableStreamingDeviceAsync(StreamingDevice device);

        Task DisableStreamingDeviceAsync(StreamingDevice device);
    }

    public interface IPlatformFeature
    {
        Task<Shared.Abstractions.Models.Platform> GetAsync(Side side);
    }

    public interface IMotionFeature
    {
        Task<bool> IsMotionSensorAvailableAsync(Side side, CancellationToken cancellationToken);
    }

    public interface IFirmwareVersionFeature
    {
        Task<Version> GetAsync(Side side);
    }

    public interface IDiscoveryInformationFeature
    {
        Task<Brand> GetBrandAsync(Side side);

        string GetSerialNumber(Side side);
    }

    public interface IOperationTimerFeature
    {
        Task<uint> GetAsync(Side side, CancellationToken cancellationToken);
    }

    /// <summary>
    /// The phone's Bluetooth.
    /// </summary>
    public interface IAdapter
    {
        event EventHandler<AdapterState> AdapterStateChanged;

        Task<bool> IsBluetoothTurnedOnAsync();
    }

    /// <summary>
    /// The hearing system the user selected.
    /// </summary>
    public interface IHearingSystemAdapter
    {
        event EventHandler<SelectedHearingSystemChangedEventArgs> SelectedHearingSystemChanged;
    }

    public interface IVolumeProvider
    {
        IVolume FromSlider(int sliderValue);
    }

    public interface ITinnitusVolumeProvider
    {
        ITinnitusVolume FromSlider(int sliderValue);
    }

    public interface ISoundBalanceProvider
    {
        ISoundBalance FromSlider(int sliderValue);
    }

    public interface ICrosVolumeProvider
    {
        ICrosVolume FromSlider(int sliderValue);
    }
}

namespace RENBEVIA.Foundation.Bluetooth.Abstractions.Exceptions
{
    public class HearingAidNotConnectedException : AppBaseException
    {
        public HearingAidNotConnectedException(Side side)
            : base($"The {side} hearing aid is not connected.")
        {
            Side = side;
        }

        public Side Side { get; }
    }
}

namespace RENBEVIA.Foundation.Bluetooth.Abstractions.Models
{
    public enum ConnectionStatus
    {
        Disconnected,
        Connecting,
        Connected,
    }

    public enum AdapterState
    {
        Off,
        On,
    }

    public enum State
    {
        Off,
        On,
    }

    public enum StreamingSource
    {
        None,
        NotAvailable,
        TvBox,
        ConnectClip,
        NfmiStreaming,
        PocketTalker,
        ASHA,
        J_Picus_Stream,
    }

    public enum StreamingDevice
    {
        TvBox,
    }

    /// <summary>
    /// A changed value of one side.
    /// </summary>
    public class SideChangedArgs : EventArgs
    {
        public Side Side { get; set; }
    }

    public class ConnectionStatusChangedArgs : SideChangedArgs
    {
        public ConnectionStatusChangedArgs(Side side, ConnectionStatus connectionStatus)
        {
            Side = side;
            ConnectionStatus = connectionStatus;
        }

        public ConnectionStatus ConnectionStatus { get; }
    }

    public class VolumeChangedArgs : SideChangedArgs
    {
        public IVolume Volume { get; set; }
    }

    public class TinnitusVolumeChangedArgs : SideChangedArgs
    {
        public ITinnitusVolume TinnitusVolume { get; set; }
    }

    public class SoundBalanceChangedArgs : SideChangedArgs
    {
        public ISoundBalance SoundBalance { get; set; }
    }

    public class CrosVolumeChangedArgs : SideChangedArgs
    {
        public ICrosVolume CrosVolume { get; set; }
    }

    public class ProgramInfoChangedArgs : SideChangedArgs
    {
        public ProgramId ProgramId { get; set; }
    }

    public class IntelliZoomChangedArgs : SideChangedArgs
    {
        public IntelliZoom Position { get; set; }
    }

    public class SlnfChangedArgs : SideChangedArgs
    {
        public Slnf Value { get; set; }
    }

    public class MaskModeChangedArgs : SideChangedArgs
    {
        public MaskMode Mode { get; set; }
    }

    public class BabyBoomerStateChangedArgs : SideChangedArgs
    {
        public BabyBoomer Value { get; set; }
    }

    public class TemporaryHearingInstrumentSettingsChangedArgs : SideChangedArgs
    {
        public TemporaryHearingInstrumentSetting Value { get; set; }
    }

    public class StreamingSourceChangedArgs : SideChangedArgs
    {
        public StreamingSource Source { get; set; }
    }

    public class StreamingVolume
    {
        public StreamingVolume(byte value)
        {
            SliderValue = value;
        }

        public int? SliderValue { get; }

        public override string ToString() => SliderValue.ToString();
    }

    public class StreamingVolumeChangedArgs : SideChangedArgs
    {
        public StreamingVolume StreamingVolume { get; set; }
    }

    /// <summary>
    /// The streaming accessories bonded to a side.
    /// </summary>
    public class BondedAccessories
    {
        public int NumberOfTvBoxes { get; set; }

        public bool PhoneClipAvailable { get; set; }

        public override string ToString() => $"TV boxes: {NumberOfTvBoxes}, phone clip: {PhoneClipAvailable}";
    }

    public class BondedAccessoriesChangedArgs : SideChangedArgs
    {
        public BondedAccessories BondedAccessories { get; set; }
    }

    public class SelectedHearingSystemChangedEventArgs : EventArgs
    {
        public IHearingSystem OldHearingSystem { get; set; }

        public IHearingSystem NewHearingSystem { get; set; }
    }
}
