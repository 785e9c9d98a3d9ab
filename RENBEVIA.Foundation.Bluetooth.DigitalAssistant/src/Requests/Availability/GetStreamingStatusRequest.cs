/*
 * Reads the current streaming status through the signal-routing service. GetRequest has
 * ISignalRouting add its streaming-status read to a fresh read-only generator and serializes it.
 * GetResponse builds a setting viewer from a FapiRequest and has the same service return the
 * status as a tuple: a bool Value and the ActiveStreamedSource Source.
 */
using System.Collections.Generic;
using DORVINIX.SAT.Fitting.DeviceAccess.FapiFramework.Contracts;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using FapiProtocol.Core.Contracts;
using FapiAccessLayer.Abstractions;
using System.Linq;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Requests.Availability
{
    public interface IGetStreamingStatusRequest
    {
        FapiRequest GetRequest(IEnumerable<IFapiContract> fapiContracts, IFapiRequestGeneratorFactory fapiRequestGeneratorFactory);

        (bool Value, ActiveStreamedSource Source) GetResponse(IEnumerable<IFapiContract> fapiContracts, IFapiSettingViewerFactory fapiSettingsViewerFactory, FapiRequest request);
    }

    internal class GetStreamingStatusRequest : IGetStreamingStatusRequest
    {
        private readonly ISignalRouting _signalRouting;

        public GetStreamingStatusRequest(ISignalRouting signalRouting)
        {
            _signalRouting = signalRouting;
        }

        /// <summary>
        /// Each call uses a fresh generator, so the request carries only the streaming-status read.
        /// The contracts are materialized once when they are not already an array.
        /// </summary>
        public FapiRequest GetRequest(IEnumerable<IFapiContract> fapiContracts, IFapiRequestGeneratorFactory fapiRequestGeneratorFactory)
        {
            var fapiReadOnlyRequestGenerator = fapiRequestGeneratorFactory.Create().AsReadOnlySetting();
            var enumerable = fapiContracts as IFapiContract[] ?? fapiContracts.ToArray();
            _signalRouting.AddStreamingStatusRequest(enumerable, fapiReadOnlyRequestGenerator);
            return fapiReadOnlyRequestGenerator.SerializeFapiCommunicationRequest();
        }

        /// <summary>
        /// The tuple comes straight from the signal-routing service. Value and Source are set
        /// together by that call, not combined here.
        /// </summary>
        public (bool Value, ActiveStreamedSource Source) GetResponse(IEnumerable<IFapiContract> fapiContracts, IFapiSettingViewerFactory fapiSettingsViewerFactory, FapiRequest request)
        {
            // The variable name says generator, but it holds the setting viewer built from the
            // request passed in.
            var fapiReadOnlyRequestGenerator = fapiSettingsViewerFactory.Create(request);
            var enumerable = fapiContracts as IFapiContract[] ?? fapiContracts.ToArray();
            return _signalRouting.GetStreamingStatusResult(enumerable, fapiReadOnlyRequestGenerator);
        }
    }
}
