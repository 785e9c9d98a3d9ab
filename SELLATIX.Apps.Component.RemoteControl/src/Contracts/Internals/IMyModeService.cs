/*
 * Declares the my mode contract for TemporaryHearingInstrumentSetting values: a support check, a
 * write, a per-side read, and CanBeEnabledAsync returning ModeLimitations, each taking a required
 * cancellation token. A separate favorite mode is set and read without a side or token, and it has
 * its own FavoriteModeChanged event beside StateChanged and ChangedByUser.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SELLATIX.Apps.Component.RemoteControl.Helpers.EventArgs;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts.Internals
{
    internal interface IMyModeService
    {
        event EventHandler<TemporaryHearingInstrumentSettingsChangedArgs> StateChanged;
        event EventHandler<TemporaryHearingInstrumentSettingsChangedArgs> ChangedByUser;
        event EventHandler<FavoriteModeChangedEventArgs> FavoriteModeChanged;

        Task<bool> IsFeatureSupportedAsync(CancellationToken cancellationToken);

        Task<bool> WriteAsync(TemporaryHearingInstrumentSetting hearingInstrumentSetting, CancellationToken cancellationToken);

        Task<TemporaryHearingInstrumentSetting> GetAsync(Side side, CancellationToken cancellationToken);

        /// <summary>
        /// SetFavoriteMode returns a plain Task, so unlike WriteAsync it gives no success flag.
        /// </summary>
        Task SetFavoriteMode(TemporaryHearingInstrumentSetting hearingInstrumentSetting);

        Task<TemporaryHearingInstrumentSetting> GetFavoriteMode();

        Task<ModeLimitations> CanBeEnabledAsync(CancellationToken cancellationToken);
    }
}
