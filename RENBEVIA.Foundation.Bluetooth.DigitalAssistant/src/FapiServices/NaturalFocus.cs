/*
 * Handles the natural-focus feature for one hearing program: it reads availability, activation and
 * strength preset, and it can write a new strength preset. Each method selects the communication
 * or setting-viewer classes for version 2.0 or 2.1 and sends any other version to 2.2. From 2.1
 * on, multi-source compression also counts as natural focus for availability and activation. The
 * preset ID read back is shifted up by one into NaturalFocusStrengthPreset, and
 * AddActorSettingsRequest shifts down by one before writing, so both directions use the same
 * offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Component.DigitalAssistant.Models;
using FapiAccessLayer;
using FapiAccessLayer.Abstractions;
using FapiAccessLayer.ProductFapiService.NaturalFocus;
using FapiAccessLayer.ProductFapiConfiguration.NaturalFocus;
using FapiProtocol.Core.Contracts;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Converters;
using RENBEVIA.Foundation.Logger;
using FapiAccessLayer.ProductFapiService;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    /// <inheritdoc />
    internal class NaturalFocus : INaturalFocus
    {
        /// <inheritdoc />
        public void AddContextInformationRequest(IEnumerable<IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator, int programId)
        {
            // Reusing an array avoids enumerating the contracts twice, once for All and once for
            // Single.
            var fapiServicesContractsExeptMessages = contracts as IFapiContract[] ?? contracts.ToArray();
            if (fapiServicesContractsExeptMessages.All(x => x.Id != Service.Id))
            {
                Log.Message($"{Service.Name} not available.", string.Empty);
                return;
            }

            var serviceVersion = fapiServicesContractsExeptMessages.Single(x => x.Id == Service.Id).Version;

            // Versions 2.0 and 2.1 are handled explicitly. Any other reported version, such as
            // 1.x, 2.3 or 3.0, falls through to the 2.2 classes.
            switch (serviceVersion.Major)
            {
                case 2:
                    switch (serviceVersion.Minor)
                    {
                        case 0:
                            // Version 2.0 has no multi-source compression, so only the
                            // natural-focus values are queued.
                            fapiRequestGenerator.SelectService<Communication_2_0>()
                                                .GetNaturalFocusAvailable()
                                                .GetNaturalFocusActive(programId)
                                                .GetNaturalFocusStrengthPreset();
                            return;

                        case 1:
                            // Availability and activation of multi-source compression are queued
                            // as well, because the result step combines them with the
                            // natural-focus flags using OR.
                            fapiRequestGenerator.SelectService<Communication_2_1>()
                                                .GetNaturalFocusAvailable()
                                                .GetMultiSourceCompressionAvailable()
                                                .GetNaturalFocusActive(programId)
                                                .GetMultiSourceCompressionActive(programId)
                                                .GetNaturalFocusStrengthPreset();
                            return;
                    }
                    break;
            }

            fapiRequestGenerator.SelectService<Communication_2_2>()
                                .GetNaturalFocusAvailable()
                                .GetMultiSourceCompressionAvailable()
                                .GetNaturalFocusActive(programId)
                                .GetMultiSourceCompressionActive(programId)
                                .GetNaturalFocusStrengthPreset();
        }

        /// <inheritdoc />
        public void AddContextInformationResult(IEnumerable<IFapiContract> contracts, IFapiSettingViewer settingsViewer, DigitalAssistantContextInformationDto digitalAssistantContext, int programId)
        {
            var fapiServicesContractsExeptMessages = contracts as IFapiContract[] ?? contracts.ToArray();
            if (fapiServicesContractsExeptMessages.All(x => x.Id != Service.Id))
            {
                Log.Message($"{Service.Name} not available.", string.Empty);
                return;
            }

            var serviceVersion = fapiServicesContractsExeptMessages.Single(x => x.Id == Service.Id).Version;

            // These branches match AddContextInformationRequest, so each viewer reads values that
            // were requested on the same version.
            switch (serviceVersion.Major)
            {
                case 2:
                    switch (serviceVersion.Minor)
                    {
                        case 0:
                            digitalAssistantContext.IsNaturalFocusAvailable = settingsViewer.SelectService<SettingViewer_2_0>().NaturalFocusAvailable.Value.ToBool();
                            digitalAssistantContext.IsNaturalFocusActivated = settingsViewer.SelectService<SettingViewer_2_0>().NaturalFocusActive.GetValueInProgram(programId).ToBool();
                            // A raw preset ID of 0 becomes enum value 1, ID 1 becomes 2, and so
                            // on; AddActorSettingsRequest reverses this offset.
                            digitalAssistantContext.NaturalFocusStrengthPreset = (NaturalFocusStrengthPreset)(settingsViewer.SelectService<SettingViewer_2_0>().NaturalFocusStrengthPreset.Value.ID + 1);
                            return;

                        case 1:
                            // True when either natural focus or multi-source compression is
                            // available; for example, false and true yields true.
                            digitalAssistantContext.IsNaturalFocusAvailable = settingsViewer.SelectService<SettingViewer_2_1>().NaturalFocusAvailable.Value.ToBool()
                                                                                || settingsViewer.SelectService<SettingViewer_2_1>().MultiSourceCompressionAvailable.Value.ToBool();
                            // Activation is read only in programId, again combining both features
                            // with OR.
                            digitalAssistantContext.IsNaturalFocusActivated = settingsViewer.SelectService<SettingViewer_2_1>().NaturalFocusActive.GetValueInProgram(programId).ToBool()
                                                                                || settingsViewer.SelectService<SettingViewer_2_1>().MultiSourceCompressionActive.GetValueInProgram(programId).ToBool();
                            digitalAssistantContext.NaturalFocusStrengthPreset = (NaturalFocusStrengthPreset)(settingsViewer.SelectService<SettingViewer_2_1>().NaturalFocusStrengthPreset.Value.ID + 1);
                            return;
                    }
                    break;
            }

            // Same OR combination as in 2.1, read from the 2.2 viewer.
            digitalAssistantContext.IsNaturalFocusAvailable = settingsViewer.SelectService<SettingViewer_2_2>().NaturalFocusAvailable.Value.ToBool()
                                                              || settingsViewer.SelectService<SettingViewer_2_2>().MultiSourceCompressionAvailable.Value.ToBool();
            digitalAssistantContext.IsNaturalFocusActivated = settingsViewer.SelectService<SettingViewer_2_2>().NaturalFocusActive.GetValueInProgram(programId).ToBool()
                                                              || settingsViewer.SelectService<SettingViewer_2_2>().MultiSourceCompressionActive.GetValueInProgram(programId).ToBool();
            digitalAssistantContext.NaturalFocusStrengthPreset = (NaturalFocusStrengthPreset)(settingsViewer.SelectService<SettingViewer_2_2>().NaturalFocusStrengthPreset.Value.ID + 1);
        }

        /// <inheritdoc />
        public void AddActorSettingsRequest(ActorSettings actorSettings, IEnumerable<IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator)
        {
            // A null or empty strength means there is nothing to set. This return happens before
            // the contract check, so no missing-service message is logged.
            if (string.IsNullOrEmpty(actorSettings.NaturalFocusStrength))
            {
                return;
            }

            var fapiServicesContractsExeptMessages = contracts as IFapiContract[] ?? contracts.ToArray();
            if (fapiServicesContractsExeptMessages.All(x => x.Id != Service.Id))
            {
                Log.Message($"{Service.Name} not available.", string.Empty);
                return;
            }

            var serviceVersion = fapiServicesContractsExeptMessages.Single(x => x.Id == Service.Id).Version;
            // Undoes the +1 applied when reading, so a strength that converts to enum value 3 is
            // sent as step 2.
            var strengthPreset = (int)StringToEnumConverter.ConvertDigitalAssistantEnumAsStringToFoundationEnum<StrengthPreset, NaturalFocusStrengthPreset>(actorSettings.NaturalFocusStrength) - 1;

            switch (serviceVersion.Major)
            {
                case 2:
                    switch (serviceVersion.Minor)
                    {
                        case 0:
                            // The int is cast to the version-specific step enum. A C# enum cast
                            // does no range check, so a number with no named member is passed
                            // through unchanged.
                            fapiRequestGenerator.SelectService<Communication_2_0>()
                                                .SetNaturalFocusStrengthPreset((NaturalFocusStrengthPresetStep_2_0)strengthPreset);
                            return;

                        case 1:
                            fapiRequestGenerator.SelectService<Communication_2_1>()
                                                .SetNaturalFocusStrengthPreset((NaturalFocusStrengthPresetStep_2_1)strengthPreset);
                            return;
                    }
                    break;
            }

            // Any version other than 2.0 or 2.1 writes through the 2.2 class.
            fapiRequestGenerator.SelectService<Communication_2_2>()
                                .SetNaturalFocusStrengthPreset((NaturalFocusStrengthPresetStep_2_2)strengthPreset);
        }
    }
}
