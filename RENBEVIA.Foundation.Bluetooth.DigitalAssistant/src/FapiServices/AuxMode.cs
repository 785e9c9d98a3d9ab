/*
 * Connects a digital assistant to the device's aux-mode FAPI service, covering the near-end
 * listening enhancement and the SBSS mic attenuation for audio, telephone and TV streaming. Each
 * method first looks up the aux-mode contract by service id, and logs and returns when it is
 * absent. It then branches on the contract version: 3.0 does nothing, 4.0 uses the _4_0 types, and
 * every other version uses the _4_1 types. AddContextInformationRequest queues reads of eight
 * settings. AddContextInformationResult copies those same eight settings from a setting viewer
 * into the context DTO. AddActorSettingsRequest queues writes only for the SBSS fields the caller
 * has set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Component.DigitalAssistant.Models;
using FapiAccessLayer;
using FapiAccessLayer.Abstractions;
using FapiProtocol.Core.Contracts;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using RENBEVIA.Foundation.Logger;
using AuxModeConfiguration = FapiAccessLayer.ProductFapiConfiguration.AuxMode;
using AuxModeService = FapiAccessLayer.ProductFapiService.AuxMode;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices {
    /// <summary>
    /// The class holds no fields, so every call works only from its arguments and re-derives the
    /// service version from the contracts it is given.
    /// </summary>
    internal class AuxMode : IAuxMode {
        public void AddContextInformationRequest(IEnumerable<IFapiContract> contracts,
            IFapiRequestGenerator fapiRequestGenerator) {
            // Materialising once lets the All and Single calls below share one pass over the data
            // instead of enumerating a lazy sequence twice; a null contracts argument makes
            // ToArray throw ArgumentNullException.
            var readOnlyFapiContracts = contracts as IFapiContract[] ?? contracts.ToArray();
            // All returns true for an empty sequence, so an empty contract list also takes this
            // log-and-return path.
            if (readOnlyFapiContracts.All(x => x.Id != (long)AuxModeService.Service.Id)) {
                Log.Message($"{AuxModeService.Service.Name} not available.");
                return;
            }
            // The check above guarantees at least one match, so Single throws only when two
            // contracts carry the aux-mode id.
            var version = readOnlyFapiContracts.Single(x => x.Id == (long)AuxModeService.Service.Id).Version;
            // The guards match exact major.minor pairs. A version of 3.1, for example, fails the
            // Minor == 0 guard and falls into default, as do 4.2 and 5.0, all of them handled with
            // the 4.1 types.
            switch (version.Major) {
                case 3 when version.Minor == 0:
                    break;
                case 4 when version.Minor == 0:
                    // Each getter in the chain queues one read on the same selected service; the
                    // chain returns the service itself, so the calls can be strung together.
                    fapiRequestGenerator.SelectService<AuxModeService.Communication_4_0>()
                        .GetNearEndListeningEnhancementAvailable()
                        .GetNearEndListeningEnhancementUserDisable()
                        .GetSbssMicAttenuationForAudioStreamingEnable()
                        .GetSbssMicAttenuationForAudioStreaming()
                        .GetSbssMicAttenuationForTelephoneStreamingEnable()
                        .GetSbssMicAttenuationForTelephoneStreaming()
                        .GetSbssMicAttenuationForTvStreamingEnable()
                        .GetSbssMicAttenuationForTvStreaming();
                    // The queued reads are only requests; their values reach the context later
                    // through AddContextInformationResult.
                    break;
                default:
                    // Any version other than 3.0 and 4.0 lands here and is read through the 4.1
                    // communication interface.
                    fapiRequestGenerator.SelectService<AuxModeService.Communication_4_1>()
                        .GetNearEndListeningEnhancementAvailable()
                        .GetNearEndListeningEnhancementUserDisable()
                        .GetSbssMicAttenuationForAudioStreamingEnable()
                        .GetSbssMicAttenuationForAudioStreaming()
                        .GetSbssMicAttenuationForTelephoneStreamingEnable()
                        .GetSbssMicAttenuationForTelephoneStreaming()
                        .GetSbssMicAttenuationForTvStreamingEnable()
                        .GetSbssMicAttenuationForTvStreaming();
                    break;
            }
        }

        public void AddContextInformationResult(IEnumerable<IFapiContract> contracts, IFapiSettingViewer settingsViewer,
            DigitalAssistantContextInformationDto digitalAssistantContext) {
            // The contract lookup repeats the request method's logic, so for the same contracts
            // both methods pick the same version branch and the viewer type matches the requests
            // queued earlier.
            var readOnlyFapiContracts = contracts as IFapiContract[] ?? contracts.ToArray();
            if (readOnlyFapiContracts.All(x => x.Id != (long)AuxModeService.Service.Id)) {
                Log.Message($"{AuxModeService.Service.Name} not available.");
                return;
            }
            var version = readOnlyFapiContracts.Single(x => x.Id == (long)AuxModeService.Service.Id).Version;
            switch (version.Major) {
                case 3 when version.Minor == 0:
                    break;
                case 4 when version.Minor == 0:
                    // The viewer is selected with the same version's type that the request method
                    // used.
                    var settingsProviderService = settingsViewer.SelectService<AuxModeService.SettingViewer_4_0>();
                    digitalAssistantContext.NearEndListeningEnhancementAvailable =
                        settingsProviderService.NearEndListeningEnhancementAvailable.Value.ToBool();
                    // The flag is true only when the step equals Disabled; any other step, Enabled
                    // included, yields false.
                    digitalAssistantContext.NearEndListeningEnhancementUserDisable =
                        settingsProviderService.NearEndListeningEnhancementUserDisable.Value ==
                        AuxModeConfiguration.NearEndListeningEnhancementUserDisableStep_4_0.Disabled;
                    digitalAssistantContext.SbssMicAttenuationForAudioStreamingEnable =
                        settingsProviderService.SbssMicAttenuationForAudioStreamingEnable.Value.ToBool();
                    // Attenuation levels are stored as the step's ID rather than the step object,
                    // so the DTO keeps a plain identifier independent of the version-specific step
                    // type.
                    digitalAssistantContext.SbssMicAttenuationForAudioStreaming =
                        settingsProviderService.SbssMicAttenuationForAudioStreaming.Value.ID;
                    digitalAssistantContext.SbssMicAttenuationForTvStreamingEnable =
                        settingsProviderService.SbssMicAttenuationForTvStreamingEnable.Value.ToBool();
                    digitalAssistantContext.SbssMicAttenuationForTvStreaming =
                        settingsProviderService.SbssMicAttenuationForTvStreaming.Value.ID;
                    digitalAssistantContext.SbssMicAttenuationForTelephoneStreamingEnable =
                        settingsProviderService.SbssMicAttenuationForTelephoneStreamingEnable.Value.ToBool();
                    digitalAssistantContext.SbssMicAttenuationForTelephoneStreaming =
                        settingsProviderService.SbssMicAttenuationForTelephoneStreaming.Value.ID;
                    break;
                default:
                    // Any version other than 3.0 and 4.0 is read through the 4.1 viewer, mirroring
                    // the default branch of the request method.
                    var settingsProviderService2 = settingsViewer.SelectService<AuxModeService.SettingViewer_4_1>();
                    digitalAssistantContext.NearEndListeningEnhancementAvailable =
                        settingsProviderService2.NearEndListeningEnhancementAvailable.Value.ToBool();
                    digitalAssistantContext.NearEndListeningEnhancementUserDisable =
                        settingsProviderService2.NearEndListeningEnhancementUserDisable.Value ==
                        AuxModeConfiguration.NearEndListeningEnhancementUserDisableStep_4_1.Disabled;
                    digitalAssistantContext.SbssMicAttenuationForAudioStreamingEnable =
                        settingsProviderService2.SbssMicAttenuationForAudioStreamingEnable.Value.ToBool();
                    digitalAssistantContext.SbssMicAttenuationForAudioStreaming =
                        settingsProviderService2.SbssMicAttenuationForAudioStreaming.Value.ID;
                    digitalAssistantContext.SbssMicAttenuationForTvStreamingEnable =
                        settingsProviderService2.SbssMicAttenuationForTvStreamingEnable.Value.ToBool();
                    digitalAssistantContext.SbssMicAttenuationForTvStreaming =
                        settingsProviderService2.SbssMicAttenuationForTvStreaming.Value.ID;
                    digitalAssistantContext.SbssMicAttenuationForTelephoneStreamingEnable =
                        settingsProviderService2.SbssMicAttenuationForTelephoneStreamingEnable.Value.ToBool();
                    digitalAssistantContext.SbssMicAttenuationForTelephoneStreaming =
                        settingsProviderService2.SbssMicAttenuationForTelephoneStreaming.Value.ID;
                    break;
            }
        }

        /// <summary>
        /// Turns the optional SBSS part of the actor settings into queued setter calls on the
        /// version-matched communication service.
        /// </summary>
        public void AddActorSettingsRequest(ActorSettings actorSettings, IEnumerable<IFapiContract> contracts,
            IFapiRequestGenerator fapiRequestGenerator) {
            // This returns before contracts is touched, so a missing Sbss neither logs nor throws,
            // even when contracts is null.
            if (actorSettings?.Sbss == null) { return; }
            var readOnlyFapiContracts = contracts as IFapiContract[] ?? contracts.ToArray();
            if (readOnlyFapiContracts.All(x => x.Id != (long)AuxModeService.Service.Id)) {
                Log.Message($"{AuxModeService.Service.Name} not available.");
                return;
            }
            var version = readOnlyFapiContracts.Single(x => x.Id == (long)AuxModeService.Service.Id).Version;
            // From here on sbss is known to be non-null, so the null-conditional checks below only
            // guard its Audio, Telephone and TV parts.
            Sbss sbss = actorSettings.Sbss;
            switch (version.Major) {
                case 3 when version.Minor == 0:
                    break;
                case 4 when version.Minor == 0:
                    var communicationService = fapiRequestGenerator.SelectService<AuxModeService.Communication_4_0>();
                    // The bool maps true to the Disabled step and false to the Enabled step; when
                    // it has no value, no write is queued for this setting.
                    if (sbss != null && sbss.NearEndListeningEnhancementUserDisable.HasValue) {
                        communicationService.SetNearEndListeningEnhancementUserDisable(
                            sbss.NearEndListeningEnhancementUserDisable.Value
                                ? AuxModeConfiguration.NearEndListeningEnhancementUserDisableStep_4_0.Disabled
                                : AuxModeConfiguration.NearEndListeningEnhancementUserDisableStep_4_0.Enabled);
                    }

                    // Each setter is called only when its source field is non-null, so a partially
                    // filled Sbss queues writes for just the fields it carries.
                    if (sbss?.Audio?.MicAttenuationEnable != null) {
                        communicationService.SetSbssMicAttenuationForAudioStreamingEnable(
                            (OnOffLowercaseStep)sbss.Audio.MicAttenuationEnable);
                    }

                    // The null check above keeps the cast from failing on an unset value; the cast
                    // converts the value directly into the 4.0 step type.
                    if (sbss?.Audio?.MicAttenuation != null) {
                        communicationService.SetSbssMicAttenuationForAudioStreaming(
                            (AuxModeConfiguration.SbssMicAttenuationForAudioStreamingStep_4_0)sbss.Audio.MicAttenuation);
                    }

                    // Telephone follows the same pattern as audio: the enable flag and the
                    // attenuation level are written independently.
                    if (sbss?.Telephone?.MicAttenuationEnable != null) {
                        communicationService.SetSbssMicAttenuationForTelephoneStreamingEnable(
                            (OnOffLowercaseStep)sbss.Telephone.MicAttenuationEnable);
                    }

                    if (sbss?.Telephone?.MicAttenuation != null) {
                        communicationService.SetSbssMicAttenuationForTelephoneStreaming(
                            (AuxModeConfiguration.SbssMicAttenuationForTelephoneStreamingStep_4_0)sbss.Telephone.MicAttenuation);
                    }

                    // TV is handled the same way; setting only the level without the enable flag
                    // queues just the level write.
                    if (sbss?.TV?.MicAttenuationEnable != null) {
                        communicationService.SetSbssMicAttenuationForTvStreamingEnable(
                            (OnOffLowercaseStep)sbss.TV.MicAttenuationEnable);
                    }

                    if (sbss?.TV?.MicAttenuation != null) {
                        communicationService.SetSbssMicAttenuationForTvStreaming(
                            (AuxModeConfiguration.SbssMicAttenuationForTvStreamingStep_4_0)sbss.TV.MicAttenuation);
                    }

                    break;
                default:
                    // Any version other than 3.0 and 4.0 writes through the 4.1 interface, whose
                    // step types differ from the 4.0 ones even though the SBSS fields are the
                    // same.
                    var communicationService2 = fapiRequestGenerator.SelectService<AuxModeService.Communication_4_1>();
                    // The mapping matches the 4.0 branch: true becomes the 4.1 Disabled step and
                    // false becomes Enabled.
                    if (sbss != null && sbss.NearEndListeningEnhancementUserDisable.HasValue) {
                        communicationService2.SetNearEndListeningEnhancementUserDisable(
                            sbss.NearEndListeningEnhancementUserDisable.Value
                                ? AuxModeConfiguration.NearEndListeningEnhancementUserDisableStep_4_1.Disabled
                                : AuxModeConfiguration.NearEndListeningEnhancementUserDisableStep_4_1.Enabled);
                    }

                    if (sbss?.Audio?.MicAttenuationEnable != null) {
                        communicationService2.SetSbssMicAttenuationForAudioStreamingEnable(
                            (OnOffLowercaseStep)sbss.Audio.MicAttenuationEnable);
                    }

                    // The level is cast to the 4.1 step type; only the target enum differs from
                    // the 4.0 branch.
                    if (sbss?.Audio?.MicAttenuation != null) {
                        communicationService2.SetSbssMicAttenuationForAudioStreaming(
                            (AuxModeConfiguration.SbssMicAttenuationForAudioStreamingStep_4_1)sbss.Audio.MicAttenuation);
                    }

                    if (sbss?.Telephone?.MicAttenuationEnable != null) {
                        communicationService2.SetSbssMicAttenuationForTelephoneStreamingEnable(
                            (OnOffLowercaseStep)sbss.Telephone.MicAttenuationEnable);
                    }

                    if (sbss?.Telephone?.MicAttenuation != null) {
                        communicationService2.SetSbssMicAttenuationForTelephoneStreaming(
                            (AuxModeConfiguration.SbssMicAttenuationForTelephoneStreamingStep_4_1)sbss.Telephone.MicAttenuation);
                    }

                    if (sbss?.TV?.MicAttenuationEnable != null) {
                        communicationService2.SetSbssMicAttenuationForTvStreamingEnable(
                            (OnOffLowercaseStep)sbss.TV.MicAttenuationEnable);
                    }

                    // The TV level write is the last queued call; the method returns nothing, so
                    // callers see its effect only through the request generator.
                    if (sbss?.TV?.MicAttenuation != null) {
                        communicationService2.SetSbssMicAttenuationForTvStreaming(
                            (AuxModeConfiguration.SbssMicAttenuationForTvStreamingStep_4_1)sbss.TV.MicAttenuation);
                    }

                    break;
            }
        }
    }
}
