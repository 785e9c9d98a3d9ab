/*
 * Exposes the BabyBoomer setting through the shared Bluetooth setting base. Reads go to one side,
 * and writes go to both sides and raise ChangedByUser. The constructor's FollowStateChanges call
 * relays the hearing system's own changes as StateChanged.
 */
using System.Threading;
using System.Threading.Tasks;
using Component.Contracts;
using Microsoft.Extensions.Logging;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SELLATIX.Apps.Component.RemoteControl.Constants;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;

namespace SELLATIX.Apps.Component.RemoteControl.Services
{
    /// <summary>
    /// The bass boost mode of the hearing aids; offered when the app enables it and the current
    /// program of the master side supports it.
    /// </summary>
    internal class BabyBoomerService : BluetoothSettingService<BabyBoomer, BabyBoomerStateChangedArgs>, IBabyBoomerService
    {
        private readonly IConfigurationService _configurationService;

        public BabyBoomerService(IHearingSystemProvider hearingSystemProvider, IProgramService programService, IConfigurationService configurationService, ILogger<BabyBoomerService> logger)
            : base(hearingSystemProvider, programService, logger)
        {
            _configurationService = configurationService;
            // Without this call StateChanged is never raised. It also subscribes to each Bluetooth
            // hearing system selected later.
            FollowStateChanges();
        }

        public async Task<bool> IsFeatureSupportedAsync(CancellationToken cancellationToken)
        {
            // The configuration switch is checked first. Only when it is on is the master side's
            // current program queried, and that query throws HearingSystemNotAvailableException if
            // the master side is not connected over Bluetooth.
            return await _configurationService.GetConfiguration(RcConfigurationKeys.IsBabyBoomerFeatureAvailable)
                   && await IsSupportedAsync(HearingSystemProvider.MasterSide, cancellationToken);
        }

        /// <summary>
        /// Limitations come only from streaming. The result is TtsIsOngoing while the master side
        /// streams, and None otherwise or when the master side is not connected.
        /// </summary>
        public Task<ModeLimitations> CanBeEnabledAsync(CancellationToken cancellationToken) => GetModeLimitationsAsync();

        public Task<BabyBoomer> GetAsync(Side side, CancellationToken cancellationToken) => ReadAsync(side, cancellationToken);

        protected override ISideSettingFeature<BabyBoomer, BabyBoomerStateChangedArgs> Feature(IHearingSystem hearingSystem) => hearingSystem.BabyBoomer();

        protected override BabyBoomerStateChangedArgs ChangedArgs(Side side, BabyBoomer value) => new BabyBoomerStateChangedArgs { Side = side, Value = value };
    }
}
