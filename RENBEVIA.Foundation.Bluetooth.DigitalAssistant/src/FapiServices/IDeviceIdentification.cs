using FapiAccessLayer.Abstractions;
using FapiProtocol.Core.Contracts;
using System.Collections.Generic;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    /// <summary>
    /// Fills a caller-supplied HearingInstrumentTypeIdentifierDto rather than the assistant
    /// context, so the caller owns the DTO and reads it after the result call.
    /// </summary>
    internal interface IDeviceIdentification
    {
        /// <summary>
        /// Sends a request for device identification.
        /// </summary>
        /// <param name="contracts">The contracts to work with</param>
        /// <param name="fapiRequestGenerator">The fapi request data type</param>
        void AddDeviceIdentificationRequest(IEnumerable<IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator);

        /// <summary>
        /// Sends result for device identification.
        /// </summary>
        /// <param name="contracts">The contracts to work with</param>
        /// <param name="settingsViewer">The hearing instrument context Interface</param>
        /// <param name="hearingInstrumentTypeIdentifierDto">The rightHearingInstrumentTypeIdentifier to fill with the information from the device</param>
        void AddDeviceIdentificationResult(
            IEnumerable<IFapiContract> contracts,
            IFapiSettingViewer settingsViewer,
            HearingInstrumentTypeIdentifierDto hearingInstrumentTypeIdentifierDto);
    }
}
