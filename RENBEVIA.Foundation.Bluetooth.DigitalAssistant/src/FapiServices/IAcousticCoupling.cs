using FapiAccessLayer.Abstractions;
using FapiProtocol.Core.Contracts;
using System.Collections.Generic;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    /// <summary>
    /// Request and result pair for acoustic coupling context. The result call expects the values
    /// queued by the request call to have been read.
    /// </summary>
    internal interface IAcousticCoupling
    {

        /// <summary>
        /// Sends a request for result linkability
        /// </summary>
        /// <param name="contracts">The contracts</param>
        /// <param name="fapiRequestGenerator">The fapi request generator</param>
        void AddContextInformationRequest(
            IEnumerable<IFapiContract> contracts,
            IFapiRequestGenerator fapiRequestGenerator);

        /// <summary>
        /// Updates result linkability
        /// </summary>
        /// <param name="contracts">The contracts</param>
        /// <param name="settingsViewer">The settings viewer</param>
        /// <param name="digitalAssistantContext">The digital Assistant context</param>
        void AddContextInformationResult(
            IEnumerable<IFapiContract> contracts,
            IFapiSettingViewer settingsViewer,
            DigitalAssistantContextInformationDto digitalAssistantContext);
    }
}
