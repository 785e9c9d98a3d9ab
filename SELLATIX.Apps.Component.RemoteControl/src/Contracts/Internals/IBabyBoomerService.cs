/*
 * Declares the baby boomer contract: a support check, CanBeEnabledAsync returning ModeLimitations,
 * a write with a bool result, and a per-side read, alongside StateChanged and ChangedByUser
 * events. Unlike most sibling services, every cancellation token here is required.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts.Internals
{
    internal interface IBabyBoomerService
    {
        event EventHandler<BabyBoomerStateChangedArgs> StateChanged;

        event EventHandler<BabyBoomerStateChangedArgs> ChangedByUser;

        Task<bool> IsFeatureSupportedAsync(CancellationToken cancellationToken);

        Task<ModeLimitations> CanBeEnabledAsync(CancellationToken cancellationToken);

        Task<bool> WriteAsync(BabyBoomer babyBoomer, CancellationToken cancellationToken);

        Task<BabyBoomer> GetAsync(Side side, CancellationToken cancellationToken);
    }
}
