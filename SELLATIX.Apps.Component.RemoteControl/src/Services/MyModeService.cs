/*
 * Reads and writes the personal mode, a temporary setting laid over the current program, through
 * the shared Bluetooth setting base, and keeps the user's favourite mode in the configuration
 * store. Support depends on the configuration flag and on the master side's current program: when
 * connected, the answer comes from the hearing aid and, for the universal program, is saved; when
 * not connected, only that saved answer counts. Setting the favourite stores it and raises
 * FavoriteModeChanged, which the modes banner follows.
 */
using System;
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
using SELLATIX.Apps.Component.RemoteControl.Helpers.EventArgs;
using SELLATIX.Apps.Component.RemoteControl.Helpers.Extensions;

namespace SELLATIX.Apps.Component.RemoteControl.Services
{
    /// <summary>
    /// The personal modes (temporary settings over the current program) and the user's favourite
    /// one, which the modes banner offers.
    /// </summary>
    internal class MyModeService : BluetoothSettingService<TemporaryHearingInstrumentSetting, TemporaryHearingInstrumentSettingsChangedArgs>, IMyModeService
    {
        private readonly IConfigurationService _configurationService;

        public MyModeService(IHearingSystemProvider hearingSystemProvider, IProgramService programService, IConfigurationService configurationService, ILogger<MyModeService> logger)
            : base(hearingSystemProvider, programService, logger)
        {
            _configurationService = configurationService;
            // FollowStateChanges runs once, at construction, rather than on a separate start call.
            FollowStateChanges();
        }

        public event EventHandler<FavoriteModeChangedEventArgs> FavoriteModeChanged;

        /// <summary>
        /// Asks the master side when it is connected; the answer for the universal program is
        /// kept, so without a connection only the universal program offers the modes, as last
        /// read.
        /// </summary>
        public async Task<bool> IsFeatureSupportedAsync(CancellationToken cancellationToken)
        {
            // With the feature switched off in configuration, nothing else is read or written.
            if (!await _configurationService.GetConfiguration(RcConfigurationKeys.IsMyModeFeatureAvailable))
            {
                return false;
            }

            var master = HearingSystemProvider.MasterSide;
            // When the master side is not connected, this is the program id last stored, not a
            // fresh read.
            var programId = await ProgramService.GetCurrentProgramIdAsync(master, cancellationToken);
            if (!HearingSystemProvider.BluetoothConnected(master))
            {
                // Example: disconnected, with the stored program universal and the saved flag
                // true, gives true; any other stored program gives false without reading the flag.
                return programId.IsUniversal() && await _configurationService.GetConfiguration(InternalConfigurationKeys.IsMyModeSupportedForUniversal);
            }

            var isSupported = await IsSupportedAsync(programId, master, cancellationToken);
            if (programId.IsUniversal())
            {
                // Only the universal program's answer is saved, so it is refreshed each time
                // support is checked while connected on that program.
                await _configurationService.SetConfiguration(InternalConfigurationKeys.IsMyModeSupportedForUniversal, isSupported);
            }

            return isSupported;
        }

        public Task<TemporaryHearingInstrumentSetting> GetAsync(Side side, CancellationToken cancellationToken) => ReadAsync(side, cancellationToken);

        public async Task SetFavoriteMode(TemporaryHearingInstrumentSetting hearingInstrumentSetting)
        {
            await _configurationService.SetConfiguration(InternalConfigurationKeys.FavouriteMode, hearingInstrumentSetting);
            // The event is raised only after the store call completes, and it carries the setting
            // as passed.
            FavoriteModeChanged?.Invoke(this, new FavoriteModeChangedEventArgs(hearingInstrumentSetting));
        }

        public Task<TemporaryHearingInstrumentSetting> GetFavoriteMode() => _configurationService.GetConfiguration(InternalConfigurationKeys.FavouriteMode);

        public Task<ModeLimitations> CanBeEnabledAsync(CancellationToken cancellationToken) => GetModeLimitationsAsync();

        protected override ISideSettingFeature<TemporaryHearingInstrumentSetting, TemporaryHearingInstrumentSettingsChangedArgs> Feature(IHearingSystem hearingSystem) => hearingSystem.TemporaryHearingInstrumentSetting();

        protected override TemporaryHearingInstrumentSettingsChangedArgs ChangedArgs(Side side, TemporaryHearingInstrumentSetting value) => new TemporaryHearingInstrumentSettingsChangedArgs { Side = side, Value = value };
    }
}
