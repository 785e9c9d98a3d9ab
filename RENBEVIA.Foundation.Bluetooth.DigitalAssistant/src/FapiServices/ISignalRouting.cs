using FapiAccessLayer.Abstractions;
using FapiProtocol.Core.Contracts;
using System.Collections.Generic;
using Component.DigitalAssistant.Models;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    /// <summary>
    /// Covers signal routing context, actor setting writes and the streaming status.
    /// GetStreamingStatusResult returns a tuple of whether streaming is active and which source is
    /// streamed, and it must follow AddStreamingStatusRequest.
    /// </summary>
    internal interface ISignalRouting
    {
        /// <summary>
        /// Sends a request for SignalRouting
        /// </summary>
        /// <param name="contracts">The contracts</param>
        /// <param name="fapiRequestGenerator">The fapi request generator</param>
        void AddContextInformationRequest(
            IEnumerable<IFapiContract> contracts,
            IFapiRequestGenerator fapiRequestGenerator);

        /// <summary>
        /// Updates the SignalRouting
        /// </summary>
        /// <param name="contracts">The contracts</param>
        /// <param name="settingsViewer">The settings viewer</param>
        /// <param name="digitalAssistantContext">The digital assistant context</param>
        void AddContextInformationResult(
            IEnumerable<IFapiContract> contracts,
            IFapiSettingViewer settingsViewer,
            DigitalAssistantContextInformationDto digitalAssistantContext);

        /// <summary>
        /// Sends a request for SetConnectState
        /// </summary>
        /// <param name="actorSettings">The actor settings</param>
        /// <param name="contracts">The contracts</param>
        /// <param name="fapiRequestGenerator">The fapi request generator</param>
        void AddActorSettingsRequest(
            ActorSettings actorSettings,
            IEnumerable<IFapiContract> contracts,
            IFapiRequestGenerator fapiRequestGenerator);

        /// <summary>
        /// Sends a request for StreamingStatus
        /// </summary>
        /// <param name="contracts">Interface</param>
        /// <param name="fapiRequestGenerator">The fapi request data type</param>
        void AddStreamingStatusRequest(IEnumerable<IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator);

        /// <summary>
        /// Sends result for get StreamingStatus
        /// </summary>
        /// <param name="contracts">Interface</param>
        /// <param name="settingsViewer">Interface</param>
        /// <returns>The streaming state and the active streamed source</returns>
        (bool isStreaming, ActiveStreamedSource activeStreamedSource) GetStreamingStatusResult(IEnumerable<IFapiContract> contracts, IFapiSettingViewer settingsViewer);
    }
}
