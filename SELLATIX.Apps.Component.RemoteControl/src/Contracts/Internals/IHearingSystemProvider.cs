/*
 * Declares the source of two hearing system connections, ArcHearingSystem and BleHearingSystem,
 * each with an availability flag and a change event. It also exposes binaural and monaural flags,
 * the sides present with the master and slave side, and Bluetooth connection checks, either
 * overall or for one side.
 */
using System;
using System.Collections.Generic;
using Component.HearingAidConnection.Abstractions;
using RENBEVIA.Foundation.Acoustic.Abstractions;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using BleHearingSystem = RENBEVIA.Foundation.Bluetooth.Abstractions.IHearingSystem;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts.Internals
{
    internal interface IHearingSystemProvider
    {
        event EventHandler<BleHearingSystemChangedEventArgs> BleHearingSystemChanged;

        event EventHandler<ArcHearingSystemChangedEventArgs> ArcHearingSystemChanged;

        bool AcousticAvailable { get; }

        IHearingSystem ArcHearingSystem { get; }

        BleHearingSystem BleHearingSystem { get; }

        bool BluetoothAvailable { get; }

        bool IsBinaural { get; }

        bool IsMonaural { get; }

        Side MasterSide { get; }

        IEnumerable<Side> Sides { get; }

        Side SlaveSide { get; }

        bool BluetoothConnected(Side side);

        bool BluetoothConnected();

        bool HasSide(Side side);
    }
}
