/*
 * Builds a type identifier request and reads the answer into a HearingInstrumentTypeIdentifierDto.
 * GetResponse gets the FapiRequest back together with the contracts and a setting viewer factory.
 */
using System.Collections.Generic;
using FapiProtocol.Core.Contracts;
using DORVINIX.SAT.Fitting.DeviceAccess.FapiFramework.Contracts;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Requests.HiTypeIdentifier
{
    internal interface IHiTypeRequest
    {
        FapiRequest GetRequest(IEnumerable<IFapiContract> fapiContracts, IFapiRequestGeneratorFactory fapiRequestGeneratorFactory);
        HearingInstrumentTypeIdentifierDto GetResponse(IEnumerable<IFapiContract> fapiContracts, IFapiSettingViewerFactory fapiSettingsViewerFactory, FapiRequest request);
    }
}
