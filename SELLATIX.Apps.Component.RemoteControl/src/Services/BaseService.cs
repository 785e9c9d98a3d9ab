using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Exceptions;

namespace SELLATIX.Apps.Component.RemoteControl.Services
{
    /// <summary>
    /// Base of the feature services: the hearing systems of the provider, the logger, and the
    /// steps the Bluetooth-only features share.
    /// </summary>
    internal abstract class BaseService
    {
        protected BaseService(IHearingSystemProvider hearingSystemProvider, ILogger logger)
        {
            HearingSystemProvider = hearingSystemProvider;
            Logger = logger;
        }

        protected IHearingSystemProvider HearingSystemProvider { get; }

        protected ILogger Logger { get; }

        protected IHearingSystem BleHearingSystem => HearingSystemProvider.BleHearingSystem;

        protected RENBEVIA.Foundation.Acoustic.Abstractions.IHearingSystem ArcHearingSystem => HearingSystemProvider.ArcHearingSystem;

        /// <summary>
        /// Reads one side of a feature only the Bluetooth link offers; throws when that side is
        /// not connected.
        /// </summary>
        protected Task<TValue> GetOverBluetoothAsync<TValue, TArgs>(Func<IHearingSystem, ISideSettingFeature<TValue, TArgs>> feature, Side side, CancellationToken cancellationToken)
        {
            EnsureBluetoothConnected(side);
            return feature(BleHearingSystem).GetAsync(side, cancellationToken);
        }

        protected Task<bool> IsSupportedOverBluetoothAsync<TValue, TArgs>(Func<IHearingSystem, ISideSettingFeature<TValue, TArgs>> feature, ProgramId programId, Side side, CancellationToken cancellationToken)
        {
            EnsureBluetoothConnected(side);
            return feature(BleHearingSystem).IsSupportedAsync(side, programId, cancellationToken);
        }

        /// <summary>
        /// Writes both sides at once; every side has to be connected over Bluetooth.
        /// </summary>
        protected Task<bool> WriteOverBluetoothAsync<TValue, TArgs>(Func<IHearingSystem, ISideSettingFeature<TValue, TArgs>> feature, TValue value, CancellationToken cancellationToken)
        {
            if (!HearingSystemProvider.Sides.Any() || !HearingSystemProvider.BluetoothConnected())
            {
                throw new HearingSystemNotAvailableException("Hearing system not connected over Bluetooth");
            }
            Logger.LogInformation($"Writing {value} to both sides over Bluetooth.");
            return feature(BleHearingSystem).WriteAsync(value, cancellationToken, ReceiverSide.Both);
        }

        protected void EnsureBluetoothConnected(Side side)
        {
            if (!HearingSystemProvider.BluetoothConnected(side))
            {
                throw new HearingSystemNotAvailableException($"{side} hearing aid not connected over Bluetooth");
            }
        }

        /// <summary>
        /// A mode cannot be switched on while the master side streams audio.
        /// </summary>
        protected async Task<ModeLimitations> GetModeLimitationsAsync()
        {
            var master = HearingSystemProvider.MasterSide;
            if (!HearingSystemProvider.BluetoothConnected(master))
            {
                return ModeLimitations.None;
            }
            var source = await BleHearingSystem.Streaming().GetSourceAsync(master);
            return source == StreamingSource.None || source == StreamingSource.NotAvailable ? ModeLimitations.None : ModeLimitations.TtsIsOngoing;
        }

        /// <summary>
        /// Attaches <paramref name="subscribe"/> to the selected Bluetooth system and to each one
        /// selected later, and detaches <paramref name="unsubscribe"/> from the one deselected.
        /// </summary>
        protected void FollowBleHearingSystem(Action<IHearingSystem> subscribe, Action<IHearingSystem> unsubscribe)
        {
            if (HearingSystemProvider.BluetoothAvailable)
            {
                subscribe(BleHearingSystem);
            }

            HearingSystemProvider.BleHearingSystemChanged += (sender, args) =>
            {
                if (args.OldHearingSystem != null)
                {
                    unsubscribe(args.OldHearingSystem);
                }

                if (args.NewHearingSystem != null)
                {
                    subscribe(args.NewHearingSystem);
                }
            };
        }
    }
}
