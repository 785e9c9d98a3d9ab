using FapiAccessLayer.Abstractions;
using FapiProtocol.Core.Contracts;
using System.Collections.Generic;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    /// <summary>
    /// Channel gains are per hearing program. The request and result calls must use the same
    /// programId, otherwise the result reads settings that were never queued.
    /// </summary>
    internal interface IChannelGain
    {
        /// <summary>
        /// Sends a request for ChannelGains
        /// </summary>
        /// <param name="contracts">The contracts</param>
        /// <param name="fapiRequestGenerator">The fapi request generator</param>
        /// <param name="programId">The program id</param>
        void AddContextInformationRequest(
            IEnumerable<IFapiContract> contracts,
            IFapiRequestGenerator fapiRequestGenerator,
            int programId);

        /// <summary>
        /// Updates the ChannelGains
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
    }
}
