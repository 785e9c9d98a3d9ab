/*
 * Declares get and store pairs keyed by an assistant id string, one for OriginalFittingSetting and
 * one for an untyped backend state object, which leaves casting to callers, as in the adapter's
 * backend-state methods.
 */
namespace Component.DigitalAssistant.Services
{
    using System.Threading.Tasks;
    using Component.DigitalAssistant.Chat;

    public interface ICloudPersistencyService
    {
        Task<OriginalFittingSetting> GetOriginalFittingSetting(string digitalAssistantId);

        Task StoreOriginalFittingSetting(string digitalAssistantId, OriginalFittingSetting originalFittingSetting);

        Task<object> GetChatbotBackendState(string digitalAssistantGuid);

        Task StoreChatbotBackendState(string digitalAssistantGuid, object backendState);
    }
}
