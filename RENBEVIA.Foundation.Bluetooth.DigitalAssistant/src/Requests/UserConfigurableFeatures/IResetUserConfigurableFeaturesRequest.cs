/*
 * Builds the FAPI request that resets user-configurable features. There is no response method, so
 * callers read no result back.
 */
using System.Collections.Generic;
using FapiProtocol.Core.Contracts;
using DORVINIX.SAT.Fitting.DeviceAccess.FapiFramework.Contracts;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Requests.UserConfigurableFeatures
{
    internal interface IResetUserConfigurableFeaturesRequest
    {
        FapiRequest GetRequest(IEnumerable<IFapiContract> fapiContracts, IFapiRequestGeneratorFactory fapiRequestGeneratorFactory);
    }
}
