/*
 * Wires the digital-assistant feature into a service collection: one static Init call maps each
 * interface to its implementation, all as singletons. It registers the extension factory, the
 * request builders that the extension is constructed from, and the FAPI service wrappers. Init
 * must run on the collection before any of these is resolved. Every consumer of a given interface
 * then shares one instance.
 */
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices;
using RENBEVIA.Foundation.Locator.Basic;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant
{ 
    public static class DigitalAssistantBase
    {
        public static void Init(IBasicServiceCollection collection)
        {
            // Bluetooth.Abstractions is spelled out because inside this namespace a bare
            // Abstractions resolves to DigitalAssistant.Abstractions, which the next line relies
            // on. The extension class itself is not registered here; callers obtain it through
            // this factory.
            collection.RegisterSingleton<Bluetooth.Abstractions.IExtensionFactory<IDigitalAssistantExtension>, DigitalAssistantExtensionFactory>();
            collection.RegisterSingleton<Abstractions.Models.IContextInformationRequest, Abstractions.Models.ContextInformationRequest>();
            // Each request builder is a single shared instance. DigitalAssistantExtension passes
            // contracts and factories into every builder call rather than keeping them in the
            // builder, so one instance serves both sides.
            collection.RegisterSingleton<Requests.Availability.IGetIdRequest, Requests.Availability.GetIdRequest>();
            collection.RegisterSingleton<Requests.Availability.IGetStreamingStatusRequest, Requests.Availability.GetStreamingStatusRequest>();
            collection.RegisterSingleton<Requests.Availability.IIsAvailableRequest, Requests.Availability.IsAvailableRequest>();
            collection.RegisterSingleton<Requests.Availability.IIsEnabledRequest, Requests.Availability.IsEnabledRequest>();
            collection.RegisterSingleton<Requests.Availability.IWasChangedRequest, Requests.Availability.WasChangedRequest>();
            collection.RegisterSingleton<Requests.UserConfigurableFeatures.IResetUserConfigurableFeaturesRequest, Requests.UserConfigurableFeatures.ResetUserConfigurableFeaturesRequest>();
            collection.RegisterSingleton<Requests.ActorSettings.IActorSettingsRequest, Requests.ActorSettings.ActorSettingsRequest>();
            collection.RegisterSingleton<Requests.HiTypeIdentifier.IHiTypeRequest, Requests.HiTypeIdentifier.HiTypeRequest>();
            collection.RegisterSingleton<IAcousticCoupling, AcousticCoupling>();
            collection.RegisterSingleton<IAudiogram, Audiogram>();
            collection.RegisterSingleton<IAutomaticReceiverDetection, AutomaticReceiverDetection>();
            collection.RegisterSingleton<IAuxMode, AuxMode>();
            collection.RegisterSingleton<IChannelGain, ChannelGain>();
            collection.RegisterSingleton<IClassBasedFrequencyShaping, ClassBasedFrequencyShaping>();
            collection.RegisterSingleton<IDatalogging, Datalogging>();
            // Qualified with FapiServices because an unqualified DigitalAssistant at this point
            // names the enclosing namespace, not the class.
            collection.RegisterSingleton<IDigitalAssistant, FapiServices.DigitalAssistant>();
            collection.RegisterSingleton<IFittingParameters, FittingParameters>();
            collection.RegisterSingleton<IFwSystemConfiguration, FwSystemConfiguration>();
            collection.RegisterSingleton<IGeneralHearingInstrumentDescription, GeneralHearingInstrumentDescription>();
            collection.RegisterSingleton<IMicMode, MicMode>();
            collection.RegisterSingleton<INaturalFocus, NaturalFocus>();
            collection.RegisterSingleton<IOwnVoiceDetection, OwnVoiceDetection>();
            collection.RegisterSingleton<ISignalRouting, SignalRouting>();
            collection.RegisterSingleton<IUserConfigurableFeatures, UserConfigurableFeatures>();
            collection.RegisterSingleton<IVersionInfo, VersionInfo>();
            collection.RegisterSingleton<IDeviceIdentification, DeviceIdentification>();
        }
    }
}
