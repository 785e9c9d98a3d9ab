/*
 * Builds read and write requests for a "was changed" flag and reads the result back, handing each
 * step to the digital assistant service. Reads use a read-only-setting generator and writes use a
 * permanent-setting generator. GetResponse builds a setting viewer from the request passed in and
 * lets the service extract the bool from it.
 */
using System.Collections.Generic;
using System.Linq;
using FapiAccessLayer.Abstractions;
using FapiProtocol.Core.Contracts;
using DORVINIX.SAT.Fitting.DeviceAccess.FapiFramework.Contracts;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Requests.Availability
{
    internal class WasChangedRequest : IWasChangedRequest
    {
        private readonly IDigitalAssistant _digitalAssistant;

        public WasChangedRequest(IDigitalAssistant digitalAssistant)
        {
            _digitalAssistant = digitalAssistant;
        }

        public FapiRequest GetReadRequest(IEnumerable<IFapiContract> fapiContracts, IFapiRequestGeneratorFactory fapiRequestGeneratorFactory)
        {
            // Read-only mode here, against permanent mode in GetWriteRequest, is the only
            // difference in how the two generators are set up.
            var fapiRequestGenerator = fapiRequestGeneratorFactory.Create().AsReadOnlySetting();
            var fapiContractsArray = fapiContracts as IFapiContract[] ?? fapiContracts.ToArray();

            _digitalAssistant.AddWasChangedReadRequest(fapiContractsArray, fapiRequestGenerator);

            return fapiRequestGenerator.SerializeFapiCommunicationRequest();
        }

        public FapiRequest GetWriteRequest(bool isDigitalAssistantSettingsChanged, IEnumerable<IFapiContract> fapiContracts, IFapiRequestGeneratorFactory fapiRequestGeneratorFactory)
        {
            var fapiRequestGenerator = fapiRequestGeneratorFactory.Create().AsPermanentSetting();
            var fapiContractsArray = fapiContracts as IFapiContract[] ?? fapiContracts.ToArray();

            // The flag value to write is passed through unchanged.
            _digitalAssistant.AddWasChangedWriteRequest(isDigitalAssistantSettingsChanged, fapiContractsArray, fapiRequestGenerator);

            return fapiRequestGenerator.SerializeFapiCommunicationRequest();
        }

        public bool GetResponse(IEnumerable<IFapiContract> fapiContracts, IFapiSettingViewerFactory fapiSettingsViewerFactory, FapiRequest request)
        {
            // The viewer is created from the given request, so the response is interpreted against
            // that request.
            var fapiSettingsViewer = fapiSettingsViewerFactory.Create(request);
            var fapiContractsArray = fapiContracts as IFapiContract[] ?? fapiContracts.ToArray();

            return _digitalAssistant.GetWasChangedResult(fapiContractsArray, fapiSettingsViewer);
        }
    }
}
