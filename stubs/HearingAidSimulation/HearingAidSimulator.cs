// Stand-in for the phone's Bluetooth and the hearing-aid connection: a simulated left/right pair
// that the host selects and connects once the app runs (ConnectPair), offered as the selected
// Bluetooth hearing system (there is no acoustic system), with the connection state, the phone's
// Bluetooth switch and controls for tests and the host (connect, disconnect, select, the simulated
// clock).
using System;
using System.Linq;
using System.Threading.Tasks;
using Component.HearingAidConnection.Abstractions;
using FapiAccessLayer;
using FapiProtocol.Core.Contracts;
using Microsoft.Extensions.DependencyInjection;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Logger;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace HearingAidSimulation
{
    public class HearingAidSimulator : IBleHearingSystemProvider, IArcHearingSystemProvider, IHearingSystemAdapter, IConnectionStateProvider, IAdapter
    {
        private ConnectionState _connectionState;

        public HearingAidSimulator(IServiceProvider services)
        {
            Pair = new SimulatedHearingSystem(services, new SimulatedHearingInstrument(Side.Left, "SIM0001L"), new SimulatedHearingInstrument(Side.Right, "SIM0001R"));
            Pair.DeviceState().ConnectionStatusChanged += (sender, args) => UpdateConnectionState();
        }

        public event EventHandler<BleHearingSystemChangedEventArgs> BleHearingSystemChanged;

        public event EventHandler<ArcHearingSystemChangedEventArgs> ArcHearingSystemChanged;

        public event EventHandler<SelectedHearingSystemChangedEventArgs> SelectedHearingSystemChanged;

        public event EventHandler<ConnectionStateEventArgs> ConnectionStateChanged;

        public event EventHandler<AdapterState> AdapterStateChanged;

        /// <summary>
        /// The simulated pair, selected or not.
        /// </summary>
        public SimulatedHearingSystem Pair { get; }

        public IHearingSystem BleHearingSystem { get; private set; }

        public RENBEVIA.Foundation.Acoustic.Abstractions.IHearingSystem ArcHearingSystem => null;

        public ConnectionState ConnectionState => _connectionState;

        public bool BluetoothOn { get; private set; } = true;

        /// <summary>
        /// Registers the simulator as the phone's Bluetooth and hearing-aid connection, with the
        /// fitting-API layer it answers.
        /// </summary>
        public static void Register(IServiceCollection services)
        {
            services.AddSingleton<HearingAidSimulator>();
            services.AddSingleton<IBleHearingSystemProvider>(provider => provider.GetRequiredService<HearingAidSimulator>());
            services.AddSingleton<IArcHearingSystemProvider>(provider => provider.GetRequiredService<HearingAidSimulator>());
            services.AddSingleton<IHearingSystemAdapter>(provider => provider.GetRequiredService<HearingAidSimulator>());
            services.AddSingleton<IConnectionStateProvider>(provider => provider.GetRequiredService<HearingAidSimulator>());
            services.AddSingleton<IAdapter>(provider => provider.GetRequiredService<HearingAidSimulator>());
            services.AddSingleton<IVolumeProvider, SliderPositionProvider>();
            services.AddSingleton<ITinnitusVolumeProvider, SliderPositionProvider>();
            services.AddSingleton<ISoundBalanceProvider, SliderPositionProvider>();
            services.AddSingleton<ICrosVolumeProvider, SliderPositionProvider>();
            services.AddSingleton<IFapiRequestGeneratorFactory, FapiRequestGeneratorFactory>();
            services.AddSingleton<IFapiSettingViewerFactory, FapiSettingViewerFactory>();
        }

        public Task<bool> IsBluetoothTurnedOnAsync() => Task.FromResult(BluetoothOn);

        public void SetBluetooth(bool on)
        {
            BluetoothOn = on;
            Log.Message($"Bluetooth {(on ? "on" : "off")}.", "Simulator");
            AdapterStateChanged?.Invoke(this, on ? AdapterState.On : AdapterState.Off);
        }

        /// <summary>
        /// What the phone does when the pair comes into reach: selects it, then connects the master
        /// side and the other side.
        /// </summary>
        public void ConnectPair()
        {
            Select(Pair);
            foreach (var side in Pair.Sides.OrderBy(side => side != Pair.MasterSide))
            {
                Connect(side);
            }
        }

        public void Connect(Side side) => SetConnectionStatus(side, ConnectionStatus.Connected);

        public void Disconnect(Side side) => SetConnectionStatus(side, ConnectionStatus.Disconnected);

        /// <summary>
        /// Selects the pair (again) or, with null, deselects it.
        /// </summary>
        public void Select(SimulatedHearingSystem system)
        {
            var old = BleHearingSystem;
            if (old == system)
            {
                return;
            }
            BleHearingSystem = system;
            Log.Message(system == null ? "Hearing system deselected." : $"Hearing system {string.Join(", ", system.Sides.Select(system.ToString))} selected.", "Simulator");
            (old as SimulatedHearingSystem)?.RaiseSelectionStatusChanged(SelectionStatus.Deselected);
            system?.RaiseSelectionStatusChanged(SelectionStatus.Selected);
            BleHearingSystemChanged?.Invoke(this, new BleHearingSystemChangedEventArgs { OldHearingSystem = old, NewHearingSystem = system });
            SelectedHearingSystemChanged?.Invoke(this, new SelectedHearingSystemChangedEventArgs { OldHearingSystem = old, NewHearingSystem = system });
            UpdateConnectionState();
        }

        /// <summary>
        /// Lets the simulated clock run: datalogging and leasing time of every side.
        /// </summary>
        public void AdvanceTime(int minutes)
        {
            for (var minute = 0; minute < minutes; minute++)
            {
                foreach (var instrument in Pair.Instruments)
                {
                    instrument.AdvanceMinute();
                }
            }
        }

        /// <summary>
        /// Connected when every side of the selected system is, DeviceMainConnected when its
        /// master side is.
        /// </summary>
        private ConnectionState State()
        {
            var system = BleHearingSystem;
            if (system == null || system.DeviceState().GetConnectionStatus(system.MasterSide) != ConnectionStatus.Connected)
            {
                return ConnectionState.Disconnected;
            }
            return system.Sides.All(side => system.DeviceState().GetConnectionStatus(side) == ConnectionStatus.Connected) ? ConnectionState.Connected : ConnectionState.DeviceMainConnected;
        }

        private void SetConnectionStatus(Side side, ConnectionStatus status)
        {
            Log.Message($"{Pair.ToString(side)} {status}.", "Simulator");
            Pair.Instrument(side)["ConnectionStatus"] = (double)status;
        }

        private void UpdateConnectionState()
        {
            var state = State();
            if (state != _connectionState)
            {
                _connectionState = state;
                ConnectionStateChanged?.Invoke(this, new ConnectionStateEventArgs(state));
            }
        }
    }
}
