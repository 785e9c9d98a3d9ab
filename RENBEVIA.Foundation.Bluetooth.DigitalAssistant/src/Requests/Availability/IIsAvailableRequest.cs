/*
 * Builds an availability request and turns the answer into a bool. The read side takes the request
 * object together with the contracts and a setting viewer factory.
 */
using System.Collections.Generic;
using FapiProtocol.Core.Contracts;
using DORVINIX.SAT.Fitting.DeviceAccess.FapiFramework.Contracts;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Requests.Availability
{
    internal interface IIsAvailableRequest
    {
        FapiRequest GetRequest(IEnumerable<IFapiContract> fapiContracts, IFapiRequestGeneratorFactory fapiRequestGeneratorFactory);
        bool GetResponse(IEnumerable<IFapiContract> fapiContracts, IFapiSettingViewerFactory fapiSettingsViewerFactory, FapiRequest request);
    }
}
