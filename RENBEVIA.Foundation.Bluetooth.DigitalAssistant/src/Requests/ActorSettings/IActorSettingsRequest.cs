/*
 * Builds a FAPI request from an ActorSettings model, using the given contracts and a request
 * generator factory.
 */
using DORVINIX.SAT.Fitting.DeviceAccess.FapiFramework.Contracts;
using System.Collections.Generic;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Requests.ActorSettings
{
    using FapiProtocol.Core.Contracts;

    internal interface IActorSettingsRequest
    {
        /// <summary>
        /// The global:: qualifier picks the model type in the root Component namespace, because
        /// plain ActorSettings would resolve to the enclosing ActorSettings namespace.
        /// </summary>
        FapiRequest GetRequest(global::Component.DigitalAssistant.Models.ActorSettings actorSettings, IEnumerable<IFapiContract> fapiContracts, IFapiRequestGeneratorFactory fapiRequestGeneratorFactory);
    }
}
