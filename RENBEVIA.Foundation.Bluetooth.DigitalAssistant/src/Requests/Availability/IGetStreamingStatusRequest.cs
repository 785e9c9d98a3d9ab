/*
 * Builds a streaming status request and reads the answer as a tuple: whether streaming is active,
 * and which ActiveStreamedSource is streamed. GetResponse takes the FapiRequest back alongside a
 * setting viewer factory.
 */
using System.Collections.Generic;
using FapiProtocol.Core.Contracts;
using DORVINIX.SAT.Fitting.DeviceAccess.FapiFramework.Contracts;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Requests.Availability
{
    internal interface IGetStreamingStatusRequest
    {
        FapiRequest GetRequest(IEnumerable<IFapiContract> fapiContracts, IFapiRequestGeneratorFactory fapiRequestGeneratorFactory);
        (bool isStreaming, ActiveStreamedSource streamingSource) GetResponse(IEnumerable<IFapiContract> fapiContracts, IFapiSettingViewerFactory fapiSettingsViewerFactory, FapiRequest request);
    }
}
