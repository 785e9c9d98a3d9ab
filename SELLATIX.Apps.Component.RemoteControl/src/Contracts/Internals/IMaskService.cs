/*
 * Declares the mask contract on top of IFeatureService start and stop. It exposes the current mask
 * mode and enable status, each with its own change event, and offers a per-program support check,
 * a toggle with a bool result, and CanBeEnabledAsync returning ModeLimitations.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SELLATIX.Apps.Component.RemoteControl.Enums;
using SELLATIX.Apps.Component.RemoteControl.Helpers.EventArgs;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts.Internals
{
    internal interface IMaskService : IFeatureService
    {
        MaskMode CurrentMaskMode { get; }

        MaskEnableStatus CurrentMaskEnableStatus { get; }

        event EventHandler<MaskModeChangedArgs> MaskModeStateChanged;

        event EventHandler<MaskEnableStatusChangedEventArgs> MaskEnableStateChanged;

        Task<bool> IsFeatureSupportedAsync(ProgramId programId);

        /// <summary>
        /// NotifyMaskModeChanged takes a MaskMode and returns nothing.
        /// </summary>
        void NotifyMaskModeChanged(MaskMode maskMode);

        Task<bool> ToggleMaskModeAsync();

        Task<ModeLimitations> CanBeEnabledAsync(CancellationToken cancellationToken = default);
    }
}
