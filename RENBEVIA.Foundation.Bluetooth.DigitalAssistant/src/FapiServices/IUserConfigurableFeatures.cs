/*
 * Declares the internal contract for the user-configurable features part of the digital assistant
 * context. It adds read requests, copies their results into a DTO and adds a reset request.
 */
using System.Collections.Generic;
using FapiAccessLayer.Abstractions;
using FapiProtocol.Core.Contracts;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    internal interface IUserConfigurableFeatures
    {
        void AddContextInformationRequest(IEnumerable<IFapiContract> contracts,
                                          IFapiRequestGenerator fapiRequestGenerator);

        /// <summary>
        /// Returns nothing, so results go into the supplied DTO, with values read through the
        /// setting viewer.
        /// </summary>
        void AddContextInformationResult(IEnumerable<IFapiContract> contracts,
                                         IFapiSettingViewer settingsViewer,
                                         DigitalAssistantContextInformationDto digitalAssistantContext);

        void AddResetUserConfigurableFeaturesRequest(IEnumerable<IFapiContract> contracts,
                                                     IFapiRequestGenerator fapiRequestGenerator);
    }
}
