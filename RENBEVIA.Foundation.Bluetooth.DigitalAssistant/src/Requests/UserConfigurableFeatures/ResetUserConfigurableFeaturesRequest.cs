/*
 * Builds the request that resets the user-configurable features. Unlike the read requests, the
 * generator here is the permanent-setting variant, so the user-configurable-features service adds
 * its reset items as a setting change rather than as a read. A fresh generator per call keeps the
 * request limited to those items.
 */
using System.Collections.Generic;
using System.Linq;
using FapiProtocol.Core.Contracts;
using DORVINIX.SAT.Fitting.DeviceAccess.FapiFramework.Contracts;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Requests.UserConfigurableFeatures
{
    internal class ResetUserConfigurableFeaturesRequest : IResetUserConfigurableFeaturesRequest
    {
        private readonly IUserConfigurableFeatures _userConfigurableFeatures;

        public ResetUserConfigurableFeaturesRequest(
            IUserConfigurableFeatures userConfigurableFeatures)
        {
            _userConfigurableFeatures = userConfigurableFeatures;
        }

        public FapiRequest GetRequest(IEnumerable<IFapiContract> fapiContracts, IFapiRequestGeneratorFactory fapiRequestGeneratorFactory)
        {
            var fapiPermanentRequestGenerator = fapiRequestGeneratorFactory.Create().AsPermanentSetting();
            var enumerable = fapiContracts as IFapiContract[] ?? fapiContracts.ToArray();
            _userConfigurableFeatures.AddResetUserConfigurableFeaturesRequest(enumerable, fapiPermanentRequestGenerator);
            return fapiPermanentRequestGenerator.SerializeFapiCommunicationRequest();
        }
    }
}
