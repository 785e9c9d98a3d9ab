using Microsoft.Extensions.Logging;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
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
    }
}
