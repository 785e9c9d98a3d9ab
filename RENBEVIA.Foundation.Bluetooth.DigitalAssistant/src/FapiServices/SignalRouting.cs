/*
 * Reads and writes the Sbss part of the device's signal routing service, choosing the protocol
 * types by the service's contract version. Versions 4.1 and 4.2 have no Sbss handling here, so
 * requests are skipped and results are left as they were or reported as off. Version 8.0 uses the
 * 8.0 communication and setting viewer types, and any other version, including other 4.x minors,
 * falls through to the 8.1 types. The two Result methods read from the setting viewer the values
 * that the matching Request methods queue. AddActorSettingsRequest queues gain offset writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using Component.DigitalAssistant.Models;
using FapiAccessLayer.Abstractions;
using FapiProtocol.Core.Contracts;
using Details = FapiAccessLayer.ProductFapiService.SignalRouting;
using Configuration = FapiAccessLayer.ProductFapiService.SignalRouting.Communication_8_1;
using Log = RENBEVIA.Foundation.Logger.Log;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    class SignalRouting : ISignalRouting
    {
        public void AddContextInformationRequest(
            IEnumerable<IFapiContract> contracts,
            IFapiRequestGenerator fapiRequestGenerator)
        {
            // Copies the sequence only when it is not already an array, so the two scans below do
            // not enumerate the source twice.
            var contractsArray = contracts as IFapiContract[] ?? contracts.ToArray();

            if (contractsArray.All(x => x.Id != Details.Service.Id))
            {
                Log.Message(Details.Service.Name + " not available.");

                return;
            }

            // Single throws if the service is listed more than once; zero matches were already
            // handled above.
            var version = contractsArray.Single(x => x.Id == Details.Service.Id).Version;

            switch (version.Major)
            {
                // For 4.1 and 4.2 no Sbss getters are queued; a version such as 4.0 does not match
                // this case and goes to the default 8.1 branch.
                case 4 when version.Minor == 1 || version.Minor == 2:
                    break;
                case 8 when version.Minor == 0:
                    // Queues five reads: the enable flag, the active streamed source and the gain
                    // offsets for audio, telephone and TV; AddContextInformationResult reads the
                    // same five.
                    fapiRequestGenerator
                        .SelectService<Details.Communication_8_0>()
                        .GetSbssEnable()
                        .GetSignalRoutingSbssActiveStreamedSource()
                        .GetSbssGainOffsetAudio()
                        .GetSbssGainOffsetTelephone()
                        .GetSbssGainOffsetTv();
                    break;
                // Configuration aliases Communication_8_1, so 8.1 and every version not matched
                // above, such as 8.2 or 9.0, use the 8.1 layout.
                default:
                    fapiRequestGenerator
                        .SelectService<Configuration>()
                        .GetSbssEnable()
                        .GetSignalRoutingSbssActiveStreamedSource()
                        .GetSbssGainOffsetAudio()
                        .GetSbssGainOffsetTelephone()
                        .GetSbssGainOffsetTv();
                    break;
            }
        }

        public void AddContextInformationResult(
            IEnumerable<IFapiContract> contracts,
            IFapiSettingViewer settingsViewer,
            DigitalAssistantContextInformationDto digitalAssistantContext)
        {
            var contractsArray = contracts as IFapiContract[] ?? contracts.ToArray();

            if (contractsArray.All(x => x.Id != Details.Service.Id))
            {
                Log.Message(Details.Service.Name + " not available.");

                return;
            }

            var version = contractsArray.Single(x => x.Id == Details.Service.Id).Version;

            switch (version.Major)
            {
                // Leaves the context's Sbss fields as they were for 4.1 and 4.2, matching the
                // request side, which queued nothing.
                case 4 when version.Minor == 1 || version.Minor == 2:
                    break;
                case 8 when version.Minor == 0:
                    digitalAssistantContext.SbssEnable =
                        settingsViewer.SelectService<Details.SettingViewer_8_0>().SbssEnable.Value.ToBool();

                    // The setting's ID is cast straight to ActiveStreamedSource with no offset,
                    // unlike the strength mapping in OwnVoiceDetection.
                    digitalAssistantContext.SignalRoutingSbssActiveStreamedSource = (ActiveStreamedSource)
                        settingsViewer.SelectService<Details.SettingViewer_8_0>().SignalRoutingSbssActiveStreamedSource.Value.ID;
                        
                    // Gain offsets are copied in their raw element form, the same raw form that
                    // AddActorSettingsRequest writes with the SetRaw setters.
                    digitalAssistantContext.SbssGainOffsetAudio =
                        settingsViewer.SelectService<Details.SettingViewer_8_0>().SbssGainOffsetAudio.GetRawElements();

                    digitalAssistantContext.SbssGainOffsetTelephone =
                        settingsViewer.SelectService<Details.SettingViewer_8_0>().SbssGainOffsetTelephone.GetRawElements();

                    digitalAssistantContext.SbssGainOffsetTv =
                        settingsViewer.SelectService<Details.SettingViewer_8_0>().SbssGainOffsetTv.GetRawElements();
                    break;
                // Any version not matched above reads through the 8.1 setting viewer, mirroring
                // the default branch of the request.
                default:
                    digitalAssistantContext.SbssEnable =
                        settingsViewer.SelectService<Details.SettingViewer_8_1>().SbssEnable.Value.ToBool();

                    digitalAssistantContext.SignalRoutingSbssActiveStreamedSource = (ActiveStreamedSource)
                        settingsViewer.SelectService<Details.SettingViewer_8_1>().SignalRoutingSbssActiveStreamedSource.Value.ID;

                    digitalAssistantContext.SbssGainOffsetAudio =
                        settingsViewer.SelectService<Details.SettingViewer_8_1>().SbssGainOffsetAudio.GetRawElements();

                    digitalAssistantContext.SbssGainOffsetTelephone =
                        settingsViewer.SelectService<Details.SettingViewer_8_1>().SbssGainOffsetTelephone.GetRawElements();

                    digitalAssistantContext.SbssGainOffsetTv =
                        settingsViewer.SelectService<Details.SettingViewer_8_1>().SbssGainOffsetTv.GetRawElements();
                    break;
            }
        }

        /// <summary>
        /// Queues only the enable flag and active streamed source, the subset
        /// GetStreamingStatusResult needs, with the same version branches as the context request.
        /// </summary>
        public void AddStreamingStatusRequest(
            IEnumerable<IFapiContract> contracts,
            IFapiRequestGenerator fapiRequestGenerator)
        {
            var contractsArray = contracts as IFapiContract[] ?? contracts.ToArray();

            if (contractsArray.All(x => x.Id != Details.Service.Id))
            {
                Log.Message(Details.Service.Name + " not available.");

                return;
            }

            var version = contractsArray.Single(x => x.Id == Details.Service.Id).Version;

            switch (version.Major)
            {
                case 4 when version.Minor == 1 || version.Minor == 2:
                    break;
                case 8 when version.Minor == 0:
                    fapiRequestGenerator
                        .SelectService<Details.Communication_8_0>()
                        .GetSbssEnable()
                        .GetSignalRoutingSbssActiveStreamedSource();
                    break;
                default:
                    fapiRequestGenerator
                        .SelectService<Configuration>()
                        .GetSbssEnable()
                        .GetSignalRoutingSbssActiveStreamedSource();
                    break;
            }
        }

        /// <summary>
        /// Returns whether Sbss is enabled and which source is streamed; when the service is
        /// missing or the version is 4.1 or 4.2, the result is (false, 0).
        /// </summary>
        public (bool isStreaming, ActiveStreamedSource activeStreamedSource) GetStreamingStatusResult(
            IEnumerable<IFapiContract> contracts,
            IFapiSettingViewer settingsViewer)
        {
            var contractsArray = contracts as IFapiContract[] ?? contracts.ToArray();

            if (contractsArray.All(x => x.Id != Details.Service.Id))
            {
                Log.Message(Details.Service.Name + " not available.");

                return (false, 0);
            }

            var version = contractsArray.Single(x => x.Id == Details.Service.Id).Version;

            bool sbssEnable;
            ActiveStreamedSource sbssActiveStreamedsource;

            switch (version.Major)
            {
                // 4.1 and 4.2 have separate cases with the same outcome: both report not streaming
                // with source 0, the same as a missing service.
                case 4 when version.Minor == 1 :
                    sbssEnable = false;
                    sbssActiveStreamedsource = 0;
                    break;
                case 4 when version.Minor == 2:
                    sbssEnable = false;
                    sbssActiveStreamedsource = 0;
                    break;
                case 8 when version.Minor == 0:
                    sbssEnable =
                        settingsViewer.SelectService<Details.SettingViewer_8_0>().SbssEnable.Value.ToBool();

                    sbssActiveStreamedsource = (ActiveStreamedSource)
                        settingsViewer.SelectService<Details.SettingViewer_8_0>().SignalRoutingSbssActiveStreamedSource.Value.ID;
                    break;
                default:
                    sbssEnable =
                        settingsViewer.SelectService<Details.SettingViewer_8_1>().SbssEnable.Value.ToBool();

                    sbssActiveStreamedsource = (ActiveStreamedSource)
                        settingsViewer.SelectService<Details.SettingViewer_8_1>().SignalRoutingSbssActiveStreamedSource.Value.ID;
                    break;
            }

            return (sbssEnable, sbssActiveStreamedsource);
        }

        public void AddActorSettingsRequest(
            ActorSettings actorSettings,
            IEnumerable<IFapiContract> contracts,
            IFapiRequestGenerator fapiRequestGenerator)
        {
            // The null-conditional also covers a null actorSettings, so a missing object or a
            // missing Sbss block ends here without scanning the contracts or logging.
            if (actorSettings?.Sbss == null)
            {
                return;
            }

            IFapiContract[] contractsArray = contracts as IFapiContract[] ?? contracts.ToArray();

            if (contractsArray.All(x => x.Id != Details.Service.Id))
            {
                Log.Message(Details.Service.Name + " not available.");

                return;
            }

            Version version = contractsArray.Single(x => x.Id == Details.Service.Id).Version;

            // Each category's offsets may be null on its own; those are skipped below, so only the
            // categories present get a set request.
            IEnumerable<uint> sbssActorSettingsAudioOffsets = actorSettings.Sbss?.Audio?.GainOffsets;
            IEnumerable<uint> sbssActorSettingsTelephoneOffsets = actorSettings.Sbss?.Telephone?.GainOffsets;
            IEnumerable<uint> sbssActorSettingsTvOffsets = actorSettings.Sbss?.TV?.GainOffsets;

            switch (version.Major)
            {
                // No writes are queued for 4.1 or 4.2, so any offsets given are dropped without a
                // log message.
                case 4 when version.Minor == 1:
                    break;
                case 4 when version.Minor ==2:
                    break;
                case 8 when version.Minor == 0:
                    // The selected service is kept in a local so up to three setters are queued on
                    // the same 8.0 selection.
                    var communication8_0 = fapiRequestGenerator.SelectService<Details.Communication_8_0>();

                    if (sbssActorSettingsAudioOffsets != null)
                    {
                        communication8_0.SetRawSbssGainOffsetAudio(sbssActorSettingsAudioOffsets);
                    }

                    if (sbssActorSettingsTelephoneOffsets != null)
                    {
                        communication8_0.SetRawSbssGainOffsetTelephone(sbssActorSettingsTelephoneOffsets);
                    }

                    if (sbssActorSettingsTvOffsets != null)
                    {
                        communication8_0.SetRawSbssGainOffsetTv(sbssActorSettingsTvOffsets);
                    }
                    
                    break;
                default:
                    // Other versions write through the 8.1 communication type, with the same
                    // per-category null checks as the 8.0 branch.
                    var communication8_1 = fapiRequestGenerator.SelectService<Configuration>();

                    if (sbssActorSettingsAudioOffsets != null)
                    {
                        communication8_1.SetRawSbssGainOffsetAudio(sbssActorSettingsAudioOffsets);
                    }

                    if (sbssActorSettingsTelephoneOffsets != null)
                    {
                        communication8_1.SetRawSbssGainOffsetTelephone(sbssActorSettingsTelephoneOffsets);
                    }

                    if (sbssActorSettingsTvOffsets != null)
                    {
                        communication8_1.SetRawSbssGainOffsetTv(sbssActorSettingsTvOffsets);
                    }

                    break;
            }
        }
    }
}
