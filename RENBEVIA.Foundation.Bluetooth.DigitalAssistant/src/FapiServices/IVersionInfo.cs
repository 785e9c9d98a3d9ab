/*
 * Internal contract for version information in the digital assistant context. It has the same
 * request and result pair as the user-configurable features contract, but no reset request.
 */
using System.Collections.Generic;
using FapiAccessLayer.Abstractions;
using FapiProtocol.Core.Contracts;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    internal interface IVersionInfo
    {
        void AddContextInformationRequest(IEnumerable<IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator);

        /// <summary>
        /// Writes into the passed DTO and returns nothing.
        /// </summary>
        void AddContextInformationResult(IEnumerable<IFapiContract> contracts,
                                         IFapiSettingViewer settingsViewer,
                                         DigitalAssistantContextInformationDto digitalAssistantContext);
    }
}
