/*
 * Reads the digital assistant's id from the device as a Guid in two steps. GetRequest has the
 * IDigitalAssistant service add its id read to a fresh read-only generator and serializes that
 * into a FapiRequest. GetResponse builds a setting viewer from a FapiRequest and lets the same
 * service extract the Guid from it.
 */
using System;
using System.Collections.Generic;
using DORVINIX.SAT.Fitting.DeviceAccess.FapiFramework.Contracts;
using FapiProtocol.Core.Contracts;
using FapiAccessLayer.Abstractions;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices;
using System.Linq;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Requests.Availability
{
    public interface IGetIdRequest
    {
        FapiRequest GetRequest(IEnumerable<IFapiContract> fapiContracts, IFapiRequestGeneratorFactory fapiRequestGeneratorFactory);

        Guid GetResponse(IEnumerable<IFapiContract> fapiContracts, IFapiSettingViewerFactory fapiSettingsViewerFactory, FapiRequest request);
    }
    internal class GetIdRequest : IGetIdRequest
    {
        private readonly IDigitalAssistant _digitalAssistant;

        public GetIdRequest(IDigitalAssistant digitalAssistant)
        {
            _digitalAssistant = digitalAssistant;
        }

        /// <summary>
        /// Each call creates its own generator, so the returned request contains only the id read.
        /// </summary>
        public FapiRequest GetRequest(IEnumerable<IFapiContract> fapiContracts, IFapiRequestGeneratorFactory fapiRequestGeneratorFactory)
        {
            var fapiReadOnlyRequestGenerator = fapiRequestGeneratorFactory.Create().AsReadOnlySetting();
            var enumerable = fapiContracts as IFapiContract[] ?? fapiContracts.ToArray();
            _digitalAssistant.AddIdRequest(enumerable, fapiReadOnlyRequestGenerator);
            return fapiReadOnlyRequestGenerator.SerializeFapiCommunicationRequest();
        }

        /// <summary>
        /// The id returned is whatever the service extracts from the viewer. This method does no
        /// further checking or conversion.
        /// </summary>
        public Guid GetResponse(IEnumerable<IFapiContract> fapiContracts, IFapiSettingViewerFactory fapiSettingsViewerFactory, FapiRequest request)
        {
            // Despite its name, this variable holds the setting viewer built from the request, not
            // a generator.
            var fapiReadOnlyRequestGenerator = fapiSettingsViewerFactory.Create(request);
            var enumerable = fapiContracts as IFapiContract[] ?? fapiContracts.ToArray();
            return _digitalAssistant.GetIdResult(enumerable, fapiReadOnlyRequestGenerator);
        }
    }
}
