using FapiProtocol.Core.Contracts;
using DORVINIX.SAT.Fitting.DeviceAccess.FapiFramework.Contracts;
using System.Collections.Generic;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models
{
    /// <summary>
    /// Builds one device request for a program and later turns the answer to that same request into
    /// a context DTO. GetResponse must be given the request that GetRequest produced, with the same
    /// program id.
    /// </summary>
    internal interface IContextInformationRequest
    {
        /// <summary>
        /// Method to create fapi requests to query the digital assistant context from the hearing instrument.
        /// </summary>
        /// <param name="fapiContracts">The fapi contracts.</param>
        /// <param name="fapiRequestGeneratorFactory">The fapi request generator.</param>
        /// <param name="programId">The hearing program id.</param>
        /// <returns>The fapi request to query the digital assistant context.</returns>
        FapiRequest GetRequest(IEnumerable<IFapiContract> fapiContracts,
            IFapiRequestGeneratorFactory fapiRequestGeneratorFactory,
            int programId);

        /// <summary>
        /// Method to create fapi results to query the digital assistant context from the hearing instrument.
        /// </summary>
        /// <param name="fapiContracts">The fapi contracts.</param>
        /// <param name="fapiSettingViewerFactory">The fapi settings viewer factory.</param>
        /// <param name="fapiRequest">The fapi request.</param>
        /// <param name="programId">The hearing program id.</param>
        /// <returns>The digital assistant context.</returns>
        DigitalAssistantContextInformationDto GetResponse(IEnumerable<IFapiContract> fapiContracts,
            IFapiSettingViewerFactory fapiSettingViewerFactory,
            FapiRequest fapiRequest,
            int programId);
    }
}
