/*
 * Builds one permanent-setting FAPI request that writes the given actor settings to the devices.
 * Five services injected through the constructor each add their part to a shared generator in a
 * fixed order: aux mode, class-based frequency shaping, natural focus, own voice detection and
 * signal routing. The generator is then serialized into the returned request.
 */
using System.Collections.Generic;
using System.Linq;
using Component.DigitalAssistant.Models;
using FapiAccessLayer.Abstractions;
using FapiProtocol.Core.Contracts;
using Newtonsoft.Json;
using DORVINIX.SAT.Fitting.DeviceAccess.FapiFramework.Contracts;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices;
using RENBEVIA.Foundation.Logger;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Requests.ActorSettings
{
    internal class ActorSettingsRequest : IActorSettingsRequest
    {
        private readonly IAuxMode _auxMode;
        private readonly IClassBasedFrequencyShaping _classBasedFrequencyShaping;
        private readonly INaturalFocus _naturalFocus;
        private readonly IOwnVoiceDetection _ownVoiceDetection;
        private readonly ISignalRouting _signalRouting;

        public ActorSettingsRequest(
            IAuxMode auxMode,
            IClassBasedFrequencyShaping classBasedFrequencyShaping,
            INaturalFocus naturalFocus,
            IOwnVoiceDetection ownVoiceStrength,
            ISignalRouting signalRouting)
        {
            _auxMode = auxMode;
            _classBasedFrequencyShaping = classBasedFrequencyShaping;
            _naturalFocus = naturalFocus;
            // The parameter named ownVoiceStrength is stored as the own voice detection service.
            _ownVoiceDetection = ownVoiceStrength;
            _signalRouting = signalRouting;
        }

        public FapiRequest GetRequest(global::Component.DigitalAssistant.Models.ActorSettings actorSettings, IEnumerable<IFapiContract> fapiContracts, IFapiRequestGeneratorFactory fapiRequestGeneratorFactory)
        {
            // A fresh generator is created on each call, so requests from earlier calls are not
            // carried over, and it is put into permanent-setting mode before any service adds to
            // it.
            var fapiRequestGenerator = fapiRequestGeneratorFactory.Create().AsPermanentSetting();
            // The contracts are materialised once and shared by all five services.
            var fapiContractsArray = fapiContracts as IFapiContract[] ?? fapiContracts.ToArray();

            // Logs the settings as JSON with null properties omitted, so only the values set on
            // actorSettings appear.
            Log.Message($"Actor Settings to write to HA's. {JsonConvert.SerializeObject(actorSettings, new JsonSerializerSettings(){NullValueHandling = NullValueHandling.Ignore})}");

            _auxMode.AddActorSettingsRequest(actorSettings, fapiContractsArray, fapiRequestGenerator);
            _classBasedFrequencyShaping.AddActorSettingsRequest(actorSettings, fapiContractsArray, fapiRequestGenerator);
            _naturalFocus.AddActorSettingsRequest(actorSettings, fapiContractsArray, fapiRequestGenerator);
            _ownVoiceDetection.AddActorSettingsRequest(actorSettings, fapiContractsArray, fapiRequestGenerator);
            _signalRouting.AddActorSettingsRequest(actorSettings, fapiContractsArray, fapiRequestGenerator);
            
            // Serialization happens only after every service has added its requests.
            return fapiRequestGenerator.SerializeFapiCommunicationRequest();
        }
    }
}
