using FapiAccessLayer.Abstractions;
using FapiProtocol.Core.Contracts;
using System.Collections.Generic;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using Component.DigitalAssistant.Models;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    /// <summary>
    /// Own voice detection is read per program, and the request and result calls must use the same
    /// programId. AddActorSettingsRequest writes the actor settings independently of any program.
    /// </summary>
    internal interface IOwnVoiceDetection
    {
        /// <summary>
        /// Sends a request for OwnVoiceDetection
        /// </summary>
        /// <param name="contracts">The contracts</param>
        /// <param name="fapiRequestGenerator">The fapi request generator</param>
        /// <param name="programId">The program id</param>
        void AddContextInformationRequest(
            IEnumerable<IFapiContract> contracts,
            IFapiRequestGenerator fapiRequestGenerator,
            int programId);

        /// <summary>
        /// Updates the OwnVoiceDetection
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
