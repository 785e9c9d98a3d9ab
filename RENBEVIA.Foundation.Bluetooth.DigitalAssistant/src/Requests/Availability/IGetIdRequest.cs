/*
 * Pairs building a FAPI request with turning its answer into a Guid. GetResponse receives the
 * FapiRequest together with a setting viewer factory to read the result.
 */
using System;
using System.Collections.Generic;
using FapiProtocol.Core.Contracts;
using DORVINIX.SAT.Fitting.DeviceAccess.FapiFramework.Contracts;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Requests.Availability
{
    internal interface IGetIdRequest
    {
        FapiRequest GetRequest(IEnumerable<IFapiContract> fapiContracts, IFapiRequestGeneratorFactory fapiRequestGeneratorFactory);
        Guid GetResponse(IEnumerable<IFapiContract> fapiContracts, IFapiSettingViewerFactory fapiSettingsViewerFactory, FapiRequest request);
    }
}
