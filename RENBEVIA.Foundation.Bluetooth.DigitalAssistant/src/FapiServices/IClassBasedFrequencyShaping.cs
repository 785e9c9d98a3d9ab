using System.Collections.Generic;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using Component.DigitalAssistant.Models;
using FapiAccessLayer.Abstractions;
using FapiProtocol.Core.Contracts;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    /// <summary>
    /// Frequency shaping is read per program, so the request and result calls must share the same
    /// programId. AddActorSettingsRequest writes settings taken from actorSettings and takes no
    /// program id.
    /// </summary>
    internal interface IClassBasedFrequencyShaping
    {
        /// <summary>
        /// Sends a request for SetClassBasedFrequencyShaping
        /// </summary>
        /// <param name="contracts">The contracts</param>
        /// <param name="fapiRequestGenerator">the fapi request generator</param>
        /// <param name="programId">The program id</param>
        void AddContextInformationRequest(
            IEnumerable<IFapiContract> contracts,
            IFapiRequestGenerator fapiRequestGenerator,
            int programId);

        /// <summary>
        /// Updates ClassBasedFrequencyShaping
        /// </summary>
        /// <param name="contracts">The contracts</param>
        /// <param name="settingsViewer">The settings viewer</param>
        /// <param name="digitalAssistantContext">The digital assistant context</param>
        /// <param name="programId">The program id</param>
        void AddContextInformationResult(
            IEnumerable<IFapiContract> contracts,
            IFapiSettingViewer settingsViewer,
            DigitalAssistantContextInformationDto digitalAssistantContext, 
            int programId);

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
