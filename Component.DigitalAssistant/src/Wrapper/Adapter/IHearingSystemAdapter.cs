/*
 * Declares device access: async reads of context, app context, streaming source and the assistant
 * GUID, and async writes returning bool, for actor settings, feature and program resets, and
 * setting or resetting the was-changed marker.
 */
namespace Component.DigitalAssistant.Wrapper.Adapter
{
    using System.Threading.Tasks;
    using Component.DigitalAssistant.Models;
    using Component.DigitalAssistant.Wrapper.Model;

    public interface IHearingSystemAdapter
    {
        Task<ContextInformation> GetContextInformationAsync();

        Task<bool> ResetUserConfigurableFeaturesToDefaultAsync();

        Task<bool> SetDigitalAssistantActorSettingsAsync(ActorSettings actorSettings);

        bool IsConnected { get; }

        /// <summary>
        /// The public setter lets callers, not only implementations, set or clear this flag between
        /// device accesses.
        /// </summary>
        bool DidErrorOccurOnLastDeviceAccess { get; set; }

        Task ResetHearingProgramToDefault();

        Task<StreamingSource> GetStreamingSource();

        Task<AppContextInformation> GetAppContextInformationAsync();

        Task<bool> SetDigitalAssistantWasChangedAsync();

        Task<bool> ResetDigitalAssistantWasChangedAsync();

        Task<string> GetDigitalAssistantGuidAsync();
    }
}
