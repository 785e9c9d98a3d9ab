/*
 * Asks the device whether the digital assistant is available, as a two-step round. GetRequest has
 * the IDigitalAssistant service add its availability read to a fresh read-only generator and
 * serializes it. GetResponse builds a setting viewer from a FapiRequest and lets the same service
 * turn it into a bool.
 */
using FapiAccessLayer.Abstractions;
using System.Collections.Generic;
using DORVINIX.SAT.Fitting.DeviceAccess.FapiFramework.Contracts;
using FapiProtocol.Core.Contracts;
using System.Linq;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Requests.Availability
{
    public interface IIsAvailableRequest
    {
        FapiRequest GetRequest(IEnumerable<IFapiContract> fapiContracts, IFapiRequestGeneratorFactory fapiRequestGeneratorFactory);

        bool GetResponse(IEnumerable<IFapiContract> fapiContracts, IFapiSettingViewerFactory fapiSettingsViewerFactory, FapiRequest request);
    }
    internal class IsAvailableRequest : IIsAvailableRequest
    {
        private readonly IDigitalAssistant _digitalAssistant;

        public IsAvailableRequest(IDigitalAssistant digitalAssistant)
        {
            _digitalAssistant = digitalAssistant;
        }

        /// <summary>
        /// Each call creates its own generator, so the returned request holds only the availability
        /// read. A non-array contract sequence is materialized once before being handed on.
        /// </summary>
        public FapiRequest GetRequest(IEnumerable<IFapiContract> fapiContracts, IFapiRequestGeneratorFactory fapiRequestGeneratorFactory)
        {
            var fapiReadOnlyRequestGenerator = fapiRequestGeneratorFactory.Create().AsReadOnlySetting();
            var enumerable = fapiContracts as IFapiContract[] ?? fapiContracts.ToArray();
            _digitalAssistant.AddIsAvailableRequest(enumerable, fapiReadOnlyRequestGenerator);
            return fapiReadOnlyRequestGenerator.SerializeFapiCommunicationRequest();
        }

        /// <summary>
        /// The bool is the service's own reading of the viewer. This method adds no default or
        /// fallback of its own.
        /// </summary>
        public bool GetResponse(IEnumerable<IFapiContract> fapiContracts, IFapiSettingViewerFactory fapiSettingsViewerFactory, FapiRequest request)
        {
            var fapiReadOnlyRequestGenerator = fapiSettingsViewerFactory.Create(request);
            var enumerable = fapiContracts as IFapiContract[] ?? fapiContracts.ToArray();
            return _digitalAssistant.GetIsAvailableResult(enumerable, fapiReadOnlyRequestGenerator);
        }
    }
}
