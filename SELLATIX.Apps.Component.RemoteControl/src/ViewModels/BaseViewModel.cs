using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using RENBEVIA.Foundation.Audio.Abstractions.Exception;
using RENBEVIA.Foundation.General;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Exceptions;
using SELLATIX.Apps.Component.RemoteControl.Helpers;
using RENBEVIA.Foundation.Bluetooth.Abstractions;

namespace SELLATIX.Apps.Component.RemoteControl.ViewModels
{
    /// <summary>
    /// Shared base for screen logic; each screen receives the hearing system provider, program
    /// service and logger through its constructor, as it is built by the service container.
    /// </summary>
    internal abstract class BaseViewModel : BindableBase
    {
        protected IHearingSystemProvider HearingSystemProvider { get; }
        protected IProgramService ProgramService { get; }
        /// <summary>
        /// Read through the provider on every access, so it reflects whatever hearing system the
        /// provider currently holds.
        /// </summary>
        protected IHearingSystem BleHearingSystem => HearingSystemProvider.BleHearingSystem;
        protected ILogger Logger { get; }

        protected BaseViewModel(IHearingSystemProvider hearingSystemProvider, IProgramService programService, ILogger logger)
        {
            HearingSystemProvider = hearingSystemProvider;
            ProgramService = programService;
            Logger = logger;
        }

        /// <summary>
        /// Runs a read from the hearing aids; a missing hearing system or a device error is logged.
        /// </summary>
        protected async Task ReadFromHearingAidsAsync(Func<Task> read)
        {
            await WriteToHearingAidsAsync(async () => { await read(); return true; }, null);
        }

        /// <summary>
        /// Runs a write to the hearing aids: a tone playing is shown by
        /// <paramref name="showToneStatusError"/>, a missing hearing system or another device error
        /// is logged. False unless the write succeeded.
        /// </summary>
        protected async Task<bool> WriteToHearingAidsAsync(Func<Task<bool>> write, Func<ToneStatusException, Task> showToneStatusError)
        {
            try
            {
                return await write();
            }
            catch (ToneStatusException toneStatusException) when (showToneStatusError != null)
            {
                await showToneStatusError(toneStatusException);
            }
            catch (HearingSystemNotAvailableException ex)
            {
                Logger.LogError(ex, $"HearingSystemNotAvailableException at {GetType().Name}");
            }
            catch (AppBaseException ex)
            {
                Logger.LogError(ex, $"AppBaseException at {GetType().Name}");
            }

            return false;
        }
    }
}
