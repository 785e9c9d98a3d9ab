/*
 * Abstract base for the view models behind each tab. It passes the hearing system provider,
 * program service and logger on to BaseViewModel.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.ViewModels;

namespace SELLATIX.Apps.Component.RemoteControl.Helpers.Tab
{
    /// <summary>
    ///    The ViewModel corresponding to a tab displayed in the view
    /// </summary>
    internal abstract class TabViewModel : BaseViewModel, ITabAware
    {
        /// <summary>
        /// Each tab must supply its own entry, exit and refresh behaviour as tasks.
        /// </summary>
        public abstract Task OnNavigatedTo();

        public abstract Task OnNavigatedFrom();

        public abstract Task Refresh();

        /// <summary>
        /// Protected, so only derived tab view models can construct one.
        /// </summary>
        protected TabViewModel(IHearingSystemProvider hearingSystemProvider,
            IProgramService programService,
            ILogger logger)
            : base(hearingSystemProvider, programService, logger)
        {
        }
    }
}
