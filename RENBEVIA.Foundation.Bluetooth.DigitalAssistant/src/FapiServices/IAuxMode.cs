using Component.DigitalAssistant.Models;
using FapiAccessLayer.Abstractions;
using System.Collections.Generic;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using FapiProtocol.Core.Contracts;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    /// <summary>
    /// Reads aux mode context and writes actor settings. AddActorSettingsRequest only queues
    /// commands and produces no result to read back.
    /// </summary>
    internal interface IAuxMode
    {
        /// <summary>
        /// Sends a request for AuxMode
        /// </summary>
        /// <param name="contracts">The contracts</param>
        /// <param name="fapiRequestGenerator">The fapi request generator</param>
        void AddContextInformationRequest(
            IEnumerable<IFapiContract> contracts,
            IFapiRequestGenerator fapiRequestGenerator);

        /// <summary>
        /// Updates the AuxMode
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
    }
}
