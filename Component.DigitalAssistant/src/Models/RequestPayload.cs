/*
 * Carries a request's untyped backend state, whether a hearing system is connected, an assistant
 * id and context information.
 */
using Component.DigitalAssistant.Wrapper.Model;

namespace Component.DigitalAssistant.Models
{
    public class RequestPayload
    {
        public object BackendState { get; set; }
        public bool IsHearingSystemConnected { get; set; }
        public string DigitalAssistantId { get; set; }
        public ContextInformation ContextInformation { get; set; }
    }
}
