/*
 * Bridges the device's own voice detection service into the digital assistant models.
 * AddContextInformationRequest queues reads of the per-program application enable flag, the
 * training result and the strength. AddContextInformationResult reads those same three values from
 * the setting viewer into the context DTO. AddActorSettingsRequest goes the other way, turning the
 * actor's strength string into a device step and queuing a write. Each method first looks for the
 * service among the contracts and, if it is absent, logs and returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using Converters = RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Converters;
using Component.DigitalAssistant.Models;
using FapiAccessLayer.Abstractions;
using FapiProtocol.Core.Contracts;
using Details = FapiAccessLayer.ProductFapiService.OwnVoiceDetection;
using Configuration = FapiAccessLayer.ProductFapiConfiguration.OwnVoiceDetection;
using Log = RENBEVIA.Foundation.Logger.Log;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    class OwnVoiceDetection : IOwnVoiceDetection
    {
        public void AddContextInformationRequest(
            IEnumerable<IFapiContract> contracts,
            IFapiRequestGenerator fapiRequestGenerator,
            int programId)
        {
            // Reuses the sequence when it is already an array, otherwise copies it once so the two
            // LINQ scans below do not enumerate the source twice.
            IFapiContract[] contractsArray = contracts as IFapiContract[] ?? contracts.ToArray();

            if (contractsArray.All(x => x.Id != Details.Service.Id))
            {
                Log.Message(Details.Service.Name + " not available.");

                return;
            }

            // Single throws if the service id appears more than once in the contract list; the All
            // check above has already ruled out zero matches.
            int majorVersion = contractsArray.Single(x => x.Id == Details.Service.Id).Version.Major;

            switch (majorVersion)
            {
                // The switch has only a default branch, so every major version is served through
                // the 3.0 communication and setting viewer types.
                default:
                    fapiRequestGenerator
                        .SelectService<Details.Communication_3_0>()
                        .GetOvdApplicationEnable(programId)
                        .GetOvdTrainingSuccessful()
                        .GetOvdStrength();
                    break;
            }
        }

        public void AddContextInformationResult(
            IEnumerable<IFapiContract> contracts,
            IFapiSettingViewer settingsViewer,
            DigitalAssistantContextInformationDto digitalAssistantContext,
            int programId)
        {
            IFapiContract[] contractsArray = contracts as IFapiContract[] ?? contracts.ToArray();

            if (contractsArray.All(x => x.Id != Details.Service.Id))
            {
                Log.Message(Details.Service.Name + " not available.");

                return;
            }

            int majorVersion = contractsArray.Single(x => x.Id == Details.Service.Id).Version.Major;

            switch (majorVersion)
            {
                default:
                    digitalAssistantContext.IsOvdApplicationEnabled =
                        settingsViewer
                        .SelectService<Details.SettingViewer_3_0>()
                        .OvdApplicationEnable
                        .GetValueInProgram(programId)
                        .ToBool();

                    digitalAssistantContext.IsOvdTrainingSuccessful =
                        settingsViewer
                        .SelectService<Details.SettingViewer_3_0>()
                        .OvdTrainingSuccessful
                        .Value
                        .ToBool();

                    // The device step ID is zero-based while OvdStrength is offset by one, so a
                    // step ID of 0 becomes OvdStrength value 1 and 2 becomes 3;
                    // AddActorSettingsRequest undoes this by subtracting one.
                    digitalAssistantContext.OvdStrength =
                        (OvdStrength)
                        (settingsViewer
                        .SelectService<Details.SettingViewer_3_0>()
                        .OvdStrength
                        .Value.ID + 1);

                    break;
            }
        }

        public void AddActorSettingsRequest(
            ActorSettings actorSettings,
            IEnumerable<IFapiContract> contracts,
            IFapiRequestGenerator fapiRequestGenerator)
        {
            // A null or empty strength means nothing is written; this returns before the contract
            // check, so nothing is logged either.
            if (string.IsNullOrEmpty(actorSettings.OwnVoiceStrength))
            {
                return;
            }

            IFapiContract[] contractsArray = contracts as IFapiContract[] ?? contracts.ToArray();

            if (contractsArray.All(x => x.Id != Details.Service.Id))
            {
                Log.Message(Details.Service.Name + " not available.");

                return;
            }

            var version = contractsArray.Single(x => x.Id == Details.Service.Id).Version;

            // Maps the string onto OvdStrength and subtracts one to get the device step, e.g. an
            // OvdStrength value of 3 becomes step 2.
            int ovdStrengthId = (int)Converters
                .StringToEnumConverter
                .ConvertDigitalAssistantEnumAsStringToFoundationEnum<OwnVoiceDetectionStrength, OvdStrength>(actorSettings.OwnVoiceStrength)
                - 1;

            switch (version.Major)
            {
                default:
                    fapiRequestGenerator
                        .SelectService<Details.Communication_3_0>()
                        .SetOvdStrength((Configuration.OvdStrengthStep_3_0)ovdStrengthId);

                    break;
            }
        }
    }
}
