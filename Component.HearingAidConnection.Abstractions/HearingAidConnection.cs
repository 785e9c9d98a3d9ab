using System;

namespace Component.HearingAidConnection.Abstractions
{
    public enum ConnectionState
    {
        Disconnected,

        /// <summary>
        /// The master hearing aid is connected, the other not yet.
        /// </summary>
        DeviceMainConnected,

        /// <summary>
        /// Every hearing aid of the system is connected.
        /// </summary>
        Connected,
    }

    public class ConnectionStateEventArgs : EventArgs
    {
        public ConnectionStateEventArgs(ConnectionState connectionState)
        {
            ConnectionState = connectionState;
        }

        public ConnectionState ConnectionState { get; }
    }

    /// <summary>
    /// The connection state of the selected hearing system.
    /// </summary>
    public interface IConnectionStateProvider
    {
        event EventHandler<ConnectionStateEventArgs> ConnectionStateChanged;

        ConnectionState ConnectionState { get; }
    }

    /// <summary>
    /// The hearing system selected over Bluetooth; null while none is selected.
    /// </summary>
    public interface IBleHearingSystemProvider
    {
        event EventHandler<BleHearingSystemChangedEventArgs> BleHearingSystemChanged;

        RENBEVIA.Foundation.Bluetooth.Abstractions.IHearingSystem BleHearingSystem { get; }
    }

    public class BleHearingSystemChangedEventArgs : EventArgs
    {
        public RENBEVIA.Foundation.Bluetooth.Abstractions.IHearingSystem OldHearingSystem { get; set; }

        public RENBEVIA.Foundation.Bluetooth.Abstractions.IHearingSystem NewHearingSystem { get; set; }
    }

    /// <summary>
    /// The hearing system driven by tones (acoustic remote control); null while there is none.
    /// </summary>
    public interface IArcHearingSystemProvider
    {
        event EventHandler<ArcHearingSystemChangedEventArgs> ArcHearingSystemChanged;

        RENBEVIA.Foundation.Acoustic.Abstractions.IHearingSystem ArcHearingSystem { get; }
    }

    public class ArcHearingSystemChangedEventArgs : EventArgs
    {
    }
}

namespace Component.HearingAidConnection.Abstractions.Configuration
{
    /// <summary>
    /// Declares the namespace that the wellbeing settings view models import; nothing from it is
    /// used.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
