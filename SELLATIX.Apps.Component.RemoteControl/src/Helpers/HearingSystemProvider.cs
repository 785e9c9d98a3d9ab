/*
 * Combines a Bluetooth and an acoustic hearing system provider behind one interface, and Bluetooth
 * takes precedence wherever both could answer. Side, master-side and binaural queries read the
 * Bluetooth system when it exists, fall back to the acoustic one, and otherwise return empty or
 * Undefined values. Change events from both providers are subscribed in the constructor and
 * re-raised from this object, so listeners see this provider as the sender.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Component.HearingAidConnection.Abstractions;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Helpers
{
    internal class HearingSystemProvider : IHearingSystemProvider
    {
        private readonly IArcHearingSystemProvider _arcHearingSystemProvider;

        private readonly IBleHearingSystemProvider _bleHearingSystemProvider;

        public HearingSystemProvider(IArcHearingSystemProvider arcHearingSystemProvider, IBleHearingSystemProvider bleHearingSystemProvider)
        {
            _arcHearingSystemProvider = arcHearingSystemProvider;
            _arcHearingSystemProvider.ArcHearingSystemChanged += OnArcHearingSystemChanged;

            _bleHearingSystemProvider = bleHearingSystemProvider;
            _bleHearingSystemProvider.BleHearingSystemChanged += OnBleHearingSystemChanged;
        }

        public event EventHandler<BleHearingSystemChangedEventArgs> BleHearingSystemChanged;
        public event EventHandler<ArcHearingSystemChangedEventArgs> ArcHearingSystemChanged;

        public bool AcousticAvailable => ArcHearingSystem != null;

        public RENBEVIA.Foundation.Acoustic.Abstractions.IHearingSystem ArcHearingSystem => _arcHearingSystemProvider.ArcHearingSystem;

        public RENBEVIA.Foundation.Bluetooth.Abstractions.IHearingSystem BleHearingSystem => _bleHearingSystemProvider.BleHearingSystem;

        public bool BluetoothAvailable => BleHearingSystem != null;

        /// <summary>
        /// Exactly two sides means binaural. When Bluetooth is available, the acoustic count is
        /// ignored even if it differs. With neither system present, both IsBinaural and IsMonaural
        /// are false.
        /// </summary>
        public bool IsBinaural => BluetoothAvailable ? BleHearingSystem.Sides.Count() == 2 : AcousticAvailable && ArcHearingSystem.Sides.Count() == 2;
        public bool IsMonaural => BluetoothAvailable ? BleHearingSystem.Sides.Count() == 1 : AcousticAvailable && ArcHearingSystem.Sides.Count() == 1;

        public Side MasterSide => BluetoothAvailable ? BleHearingSystem.MasterSide : AcousticAvailable ? ArcHearingSystem.MasterSide : Side.Undefined;
        public IEnumerable<Side> Sides => BluetoothAvailable ? BleHearingSystem.Sides : AcousticAvailable ? ArcHearingSystem.Sides : new List<Side>();

        /// <summary>
        /// The result is the side opposite the master: master Left gives Right, and master Right
        /// gives Left. Any master other than Left, including Undefined, yields Left. A monaural
        /// system, or no system at all, gives Undefined.
        /// </summary>
        public Side SlaveSide => IsMonaural ? Side.Undefined :
                                 (BluetoothAvailable ? BleHearingSystem.MasterSide != Side.Left ? Side.Left :
                                                       Side.Right :
                                 AcousticAvailable ? ArcHearingSystem.MasterSide != Side.Left ? Side.Left :
                                                     Side.Right : Side.Undefined);

        /// <summary>
        /// Re-raises the event with this object as sender and passes the original event args
        /// through unchanged.
        /// </summary>
        private void OnBleHearingSystemChanged(object sender, BleHearingSystemChangedEventArgs e)
        {
            BleHearingSystemChanged?.Invoke(this, e);
        }

        private void OnArcHearingSystemChanged(object sender, ArcHearingSystemChangedEventArgs e)
        {
            ArcHearingSystemChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Undefined is rejected before the device state is queried, so only a concrete side is
        /// checked against Connected.
        /// </summary>
        public bool BluetoothConnected(Side side)
        {
            if (!BluetoothAvailable) return false;
            if (side == Side.Undefined) return false;
            return BleHearingSystem.DeviceState().GetConnectionStatus(side) == RENBEVIA.Foundation.Bluetooth.Abstractions.Models.ConnectionStatus.Connected;
        }

        /// <summary>
        /// Requires every side reported by the Bluetooth system to be Connected. Because All is
        /// true for an empty sequence, a Bluetooth system that lists no sides counts as connected.
        /// </summary>
        public bool BluetoothConnected()
        {
            if (!BluetoothAvailable) return false;
            return BleHearingSystem.Sides.All(side => BleHearingSystem.DeviceState().GetConnectionStatus(side) == RENBEVIA.Foundation.Bluetooth.Abstractions.Models.ConnectionStatus.Connected);
        }

        public bool HasSide(Side side)
        {
            return BluetoothAvailable ? BleHearingSystem.HasSide(side) : AcousticAvailable && ArcHearingSystem.HasSide(side);
        }
    }
}
