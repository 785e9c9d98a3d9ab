using System.Collections.Generic;
using FapiAccessLayer.Abstractions;
using FapiProtocol.Core.Contracts;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    /// <summary>
    /// Request and result pair for audiogram context. AddContextInformationResult writes into the
    /// given context and relies on the request having run first.
    /// </summary>
    internal interface IAudiogram
    {

        /// <summary>
        /// Sends a request for audiogram
        /// </summary>
        /// <param name="contracts">The contracts</param>
        /// <param name="fapiRequestGenerator">The fapi request generator</param>
        void AddContextInformationRequest(IEnumerable<IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator);

        /// <summary>
        ///  Updates the Audiogram
        /// </summary>
        /// <param name="contracts">The contracts</param>
        /// <param name="settingsViewer">The setting viewer</param>
        /// <param name="digitalAssistantContext">The digital assistant context</param>
        void AddContextInformationResult(
            IEnumerable<IFapiContract> contracts,
            IFapiSettingViewer settingsViewer,
            DigitalAssistantContextInformationDto digitalAssistantContext);
    }
}
