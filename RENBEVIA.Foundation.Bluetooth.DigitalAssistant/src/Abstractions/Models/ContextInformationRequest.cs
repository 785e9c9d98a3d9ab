/*
 * Builds one combined read request for the digital assistant's context information, then turns the
 * matching response into a DigitalAssistantContextInformationDto. Seventeen feature services are
 * injected, and each is called twice. GetRequest has every service add its read items to one
 * shared generator and serializes the result into a single FapiRequest. GetResponse builds a
 * setting viewer from a FapiRequest and walks the same services in the same order, each filling
 * its part of one shared DTO. Five of the services also receive the programId in both passes, so
 * the program they request is the program they read back.
 */
#nullable disable
using FapiAccessLayer.Abstractions;
using FapiProtocol.Core.Contracts;
using DORVINIX.SAT.Fitting.DeviceAccess.FapiFramework.Contracts;
using System.Collections.Generic;
using System.Linq;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models
{
    /// <summary>
    /// Has no state beyond the injected services, so one instance can serve any number of
    /// request/response rounds and hearing systems.
    /// </summary>
    internal class ContextInformationRequest : IContextInformationRequest
    {
        /// <summary>
        /// One service per feature area. Each service knows how to add its own items to a request
        /// and how to copy its own results into the DTO, and this class only sequences them.
        /// </summary>
        private readonly IAcousticCoupling _acousticCoupling;
        private readonly IAudiogram _audiogram;
        private readonly IAutomaticReceiverDetection _automaticReceiverDetection;
        private readonly IAuxMode _auxMode;
        private readonly IChannelGain _channelGain;
        private readonly IClassBasedFrequencyShaping _classBasedFrequency;
        private readonly IDatalogging _datalogging;
        private readonly IDigitalAssistant _digitalAssistant;
        private readonly IFittingParameters _fittingParameters;
        private readonly IFwSystemConfiguration _fwSystemConfiguration;
        private readonly IGeneralHearingInstrumentDescription _generalHearingInstrumentDescription;
        private readonly IMicMode _micMode;
        private readonly INaturalFocus _naturalFocus;
        private readonly IOwnVoiceDetection _ownVoiceDetection;
        private readonly ISignalRouting _signalRouting;
        private readonly IUserConfigurableFeatures _userConfigurableFeatures;
        private readonly IVersionInfo _versionInfo;

        /// <summary>
        /// Stores the services without null checks. A null service only shows up as a
        /// NullReferenceException the first time GetRequest or GetResponse reaches it.
        /// </summary>
        public ContextInformationRequest(
            IAcousticCoupling acousticCoupling,
            IAudiogram audiogram,
            IAutomaticReceiverDetection automaticReceiverDetection,
            IAuxMode auxMode,
            IChannelGain channelGain,
            IClassBasedFrequencyShaping classBasedFrequency,
            IDatalogging datalogging,
            IDigitalAssistant digitalAssistant,
            IFittingParameters fittingParameters,
            IFwSystemConfiguration fwSystemConfiguration,
            IGeneralHearingInstrumentDescription generalHearingInstrumentDescription,
            IMicMode micMode,
            INaturalFocus naturalFocus,
            IOwnVoiceDetection ownVoiceDetection,
            ISignalRouting signalRouting,
            IUserConfigurableFeatures userConfigurableFeatures,
            IVersionInfo versionInfo)
        {
            _acousticCoupling = acousticCoupling;
            _audiogram = audiogram;
            _automaticReceiverDetection = automaticReceiverDetection;
            _auxMode = auxMode;
            _channelGain = channelGain;
            _classBasedFrequency = classBasedFrequency;
            _datalogging = datalogging;
            _digitalAssistant = digitalAssistant;
            _fittingParameters = fittingParameters;
            _fwSystemConfiguration = fwSystemConfiguration;
            _generalHearingInstrumentDescription = generalHearingInstrumentDescription;
            _micMode = micMode;
            _naturalFocus = naturalFocus;
            _ownVoiceDetection = ownVoiceDetection;
            _signalRouting = signalRouting;
            _userConfigurableFeatures = userConfigurableFeatures;
            _versionInfo = versionInfo;
        }

        /// <summary>
        /// Returns one serialized request covering all seventeen feature areas, so the device is
        /// asked once rather than once per service. The programId only reaches channel gain,
        /// class-based frequency shaping, mic mode, natural focus and own voice detection. Every
        /// other service gets the same request regardless of programId.
        /// </summary>
        public FapiRequest GetRequest(IEnumerable<IFapiContract> fapiContracts, IFapiRequestGeneratorFactory fapiRequestGeneratorFactory, int programId)
        {
            // A fresh generator is created on each call, so items from an earlier call never leak
            // into this request. It is the read-only variant, matching the fact that this request
            // only reads context.
            var fapiReadOnlyRequestGenerator = fapiRequestGeneratorFactory.Create().AsReadOnlySetting();
            // Reuses the sequence when it is already an array and otherwise materializes it once.
            // All seventeen services then see the same snapshot and a lazy sequence is not
            // re-enumerated seventeen times. A null fapiContracts makes ToArray throw
            // ArgumentNullException here.
            var enumerable = fapiContracts as IFapiContract[] ?? fapiContracts.ToArray();
            _acousticCoupling.AddContextInformationRequest(enumerable, fapiReadOnlyRequestGenerator);
            _audiogram.AddContextInformationRequest(enumerable, fapiReadOnlyRequestGenerator);
            _automaticReceiverDetection.AddContextInformationRequest(enumerable, fapiReadOnlyRequestGenerator);
            _auxMode.AddContextInformationRequest(enumerable, fapiReadOnlyRequestGenerator);
            // The first of the five program-specific calls. The same programId must be passed to
            // the matching call in GetResponse, or the result lookup would target a different
            // program than the one requested.
            _channelGain.AddContextInformationRequest(enumerable, fapiReadOnlyRequestGenerator, programId);
            _classBasedFrequency.AddContextInformationRequest(enumerable, fapiReadOnlyRequestGenerator, programId);
            _datalogging.AddContextInformationRequest(enumerable, fapiReadOnlyRequestGenerator);
            _digitalAssistant.AddContextInformationRequest(enumerable, fapiReadOnlyRequestGenerator);
            _fittingParameters.AddContextInformationRequest(enumerable, fapiReadOnlyRequestGenerator);
            _fwSystemConfiguration.AddContextInformationRequest(enumerable, fapiReadOnlyRequestGenerator);
            _generalHearingInstrumentDescription.AddContextInformationRequest(enumerable, fapiReadOnlyRequestGenerator);
            _micMode.AddContextInformationRequest(enumerable, fapiReadOnlyRequestGenerator, programId);
            _naturalFocus.AddContextInformationRequest(enumerable, fapiReadOnlyRequestGenerator, programId);
            _ownVoiceDetection.AddContextInformationRequest(enumerable, fapiReadOnlyRequestGenerator, programId);
            _signalRouting.AddContextInformationRequest(enumerable, fapiReadOnlyRequestGenerator);
            _userConfigurableFeatures.AddContextInformationRequest(enumerable, fapiReadOnlyRequestGenerator);
            _versionInfo.AddContextInformationRequest(enumerable, fapiReadOnlyRequestGenerator);
            // Serialization comes last so that it captures the items added by all seventeen
            // services above.
            return fapiReadOnlyRequestGenerator.SerializeFapiCommunicationRequest();
        }

        /// <summary>
        /// The mirror of GetRequest. Each service that added items there is called here with the
        /// same contracts and, where used, the same programId. A service added to one method needs
        /// a matching call in the other, or it would read results it never requested or request
        /// data nothing reads.
        /// </summary>
        public DigitalAssistantContextInformationDto GetResponse(IEnumerable<IFapiContract> fapiContracts, IFapiSettingViewerFactory fapiSettingViewerFactory, FapiRequest fapiRequest, int programId)
        {
            // The viewer is built from the FapiRequest passed in, and every service reads its
            // results through it.
            var fapiDeviceSettingViewer = fapiSettingViewerFactory.Create(fapiRequest);
            // A single DTO is shared by all services. Each writes only what its own call sets, and
            // the filled object is returned as is.
            var digitalAssistantContextInformationDto = new DigitalAssistantContextInformationDto();
            // Same array-or-materialize step as in GetRequest, so the contract list is enumerated
            // once for all services.
            var enumerable = fapiContracts as IFapiContract[] ?? fapiContracts.ToArray();
            _acousticCoupling.AddContextInformationResult(enumerable, fapiDeviceSettingViewer, digitalAssistantContextInformationDto);
            _audiogram.AddContextInformationResult(enumerable, fapiDeviceSettingViewer, digitalAssistantContextInformationDto);
            _automaticReceiverDetection.AddContextInformationResult(enumerable, fapiDeviceSettingViewer, digitalAssistantContextInformationDto);
            _auxMode.AddContextInformationResult(enumerable, fapiDeviceSettingViewer, digitalAssistantContextInformationDto);
            _channelGain.AddContextInformationResult(enumerable, fapiDeviceSettingViewer, digitalAssistantContextInformationDto, programId);
            _classBasedFrequency.AddContextInformationResult(enumerable, fapiDeviceSettingViewer, digitalAssistantContextInformationDto, programId);
            _datalogging.AddContextInformationResult(enumerable, fapiDeviceSettingViewer, digitalAssistantContextInformationDto);
            _digitalAssistant.AddContextInformationResult(enumerable, fapiDeviceSettingViewer, digitalAssistantContextInformationDto);
            _fittingParameters.AddContextInformationResult(enumerable, fapiDeviceSettingViewer, digitalAssistantContextInformationDto);
            _fwSystemConfiguration.AddContextInformationResult(enumerable, fapiDeviceSettingViewer, digitalAssistantContextInformationDto);
            _generalHearingInstrumentDescription.AddContextInformationResult(enumerable, fapiDeviceSettingViewer, digitalAssistantContextInformationDto);
            _micMode.AddContextInformationResult(enumerable, fapiDeviceSettingViewer, digitalAssistantContextInformationDto, programId);
            _naturalFocus.AddContextInformationResult(enumerable, fapiDeviceSettingViewer, digitalAssistantContextInformationDto, programId);
            _ownVoiceDetection.AddContextInformationResult(enumerable, fapiDeviceSettingViewer, digitalAssistantContextInformationDto, programId);
            _signalRouting.AddContextInformationResult(enumerable, fapiDeviceSettingViewer, digitalAssistantContextInformationDto);
            _userConfigurableFeatures.AddContextInformationResult(enumerable, fapiDeviceSettingViewer, digitalAssistantContextInformationDto);
            _versionInfo.AddContextInformationResult(enumerable, fapiDeviceSettingViewer, digitalAssistantContextInformationDto);
            return digitalAssistantContextInformationDto;
        }
    }
}
