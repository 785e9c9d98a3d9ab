/*
 * Supplies a ChatContext whose two availability checks come from the injected services. Internet
 * availability is whatever the dialog graph service's Ping task yields, and hearing-aid connection
 * is the adapter's IsConnected value at the moment of the call.
 */
using System.Threading.Tasks;
using Component.DigitalAssistant.Models;
using Component.DigitalAssistant.Services;
using Component.DigitalAssistant.Wrapper.Adapter;

namespace Component.DigitalAssistant.Facade
{
    public class DigitalAssistantChatContext : ChatContext
    {
        private readonly IDialogGraphService _graphService;
        private readonly IHearingSystemAdapter _hearingSystemAdapter;

        public DigitalAssistantChatContext(IDialogGraphService graphService, IHearingSystemAdapter hearingSystemAdapter)
        {
            _graphService = graphService;
            _hearingSystemAdapter = hearingSystemAdapter;
        }

        public override Task<bool> IsInternetAvailable()
        {
            return _graphService.Ping();
        }

        public override Task<bool> IsHearingAidConnected()
        {
            // The value is read once and wrapped in an already completed task, so awaiting it
            // never waits.
            return  Task.FromResult(_hearingSystemAdapter.IsConnected);
        }
    }
}
