using System.Collections.Generic;
using FapiAccessLayer.Abstractions;
using FapiProtocol.Core.Contracts;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    /// <summary>
    /// Request and result pair for fitting parameters. The result call writes into the given
    /// context after the request has been executed.
    /// </summary>
    internal interface IFittingParameters
    {
        /// <summary>
        /// Sends a request for FittingParameters
        /// </summary>
        /// <param name="contracts">The contracts</param>
        /// <param name="fapiRequestGenerator">The fapi request generator</param>
        void AddContextInformationRequest(
            IEnumerable<IFapiContract> contracts,
            IFapiRequestGenerator fapiRequestGenerator);

        /// <summary>
        /// Updates the FittingParameters
        /// </summary>
        /// <param name="contracts">The contracts</param>
        /// <param name="settingsViewer">The settings viewer</param>
        /// <param name="digitalAssistantContext">The digital assistant context</param>
        void AddContextInformationResult(
            IEnumerable<IFapiContract> contracts,
            IFapiSettingViewer settingsViewer,
            DigitalAssistantContextInformationDto digitalAssistantContext);
    }
}
