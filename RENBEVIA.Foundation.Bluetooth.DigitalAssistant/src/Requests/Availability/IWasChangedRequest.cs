/*
 * Handles a changed flag with separate read and write requests. GetWriteRequest takes the bool
 * value to set, GetReadRequest needs no value, and GetResponse reads a bool from a given request
 * using a setting viewer factory.
 */
using System.Collections.Generic;
using FapiProtocol.Core.Contracts;
using DORVINIX.SAT.Fitting.DeviceAccess.FapiFramework.Contracts;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Requests.Availability
{
    internal interface IWasChangedRequest
    {
        FapiRequest GetReadRequest(IEnumerable<IFapiContract> fapiContracts, IFapiRequestGeneratorFactory fapiRequestGeneratorFactory);
        FapiRequest GetWriteRequest(bool isDigitalAssistantSettingsChanged, IEnumerable<IFapiContract> fapiContracts, IFapiRequestGeneratorFactory fapiRequestGeneratorFactory);
        bool GetResponse(IEnumerable<IFapiContract> fapiContracts, IFapiSettingViewerFactory fapiSettingsViewerFactory, FapiRequest request);
    }
}
