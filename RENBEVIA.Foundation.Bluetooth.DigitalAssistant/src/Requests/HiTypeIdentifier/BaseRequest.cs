/*
 * Identifies the hearing instrument type through the device-identification service. GetRequest has
 * IDeviceIdentification add its identification reads to a fresh read-only generator and returns
 * the serialized FapiRequest. GetResponse builds a setting viewer from a FapiRequest, creates an
 * empty HearingInstrumentTypeIdentifierDto and lets the same service fill it, returning the DTO
 * whatever the service managed to set.
 */
using FapiAccessLayer.Abstractions;
using FapiProtocol.Core.Contracts;
using DORVINIX.SAT.Fitting.DeviceAccess.FapiFramework.Contracts;
using System.Collections.Generic;
using System.Linq;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Requests.HiTypeIdentifier
{
    public interface IHiTypeRequest
    {
        FapiRequest GetRequest(IEnumerable<IFapiContract> fapiContracts, IFapiRequestGeneratorFactory fapiRequestGeneratorFactory);

        HearingInstrumentTypeIdentifierDto GetResponse(IEnumerable<IFapiContract> fapiContracts, IFapiSettingViewerFactory fapiSettingsViewerFactory, FapiRequest request);
    }

    internal class HiTypeRequest : IHiTypeRequest
    {
        private readonly IDeviceIdentification _deviceIdentification;

        public HiTypeRequest(IDeviceIdentification deviceIdentification)
        {
            _deviceIdentification = deviceIdentification;
        }

        /// <summary>
        /// A new generator is created per call, so the request contains only the identification
        /// items added by the service.
        /// </summary>
        public FapiRequest GetRequest(IEnumerable<IFapiContract> fapiContracts, IFapiRequestGeneratorFactory fapiRequestGeneratorFactory)
        {
            var fapiRequestGenerator = fapiRequestGeneratorFactory.Create().AsReadOnlySetting();
            var array = fapiContracts as IFapiContract[] ?? fapiContracts.ToArray();
            _deviceIdentification.AddDeviceIdentificationRequest(array, fapiRequestGenerator);
            return fapiRequestGenerator.SerializeFapiCommunicationRequest();
        }

        /// <summary>
        /// The DTO is created here and passed in to be filled, so any field the service does not
        /// set keeps its default value in the returned object.
        /// </summary>
        public HearingInstrumentTypeIdentifierDto GetResponse(IEnumerable<IFapiContract> fapiContracts, IFapiSettingViewerFactory fapiSettingsViewerFactory,
            FapiRequest request)
        {
            // Holds the setting viewer built from the request, not a generator, whatever the name
            // suggests.
            var fapiReadOnlyRequestGenerator = fapiSettingsViewerFactory.Create(request);
            var descriptionDto = new HearingInstrumentTypeIdentifierDto();
            var array = fapiContracts as IFapiContract[] ?? fapiContracts.ToArray();
            _deviceIdentification.AddDeviceIdentificationResult(array, fapiReadOnlyRequestGenerator, descriptionDto);
            return descriptionDto;
        }
    }
}
