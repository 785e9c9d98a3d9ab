/*
 * Builds and decodes the user-configurable-features part of a hearing instrument exchange: the
 * request methods queue commands or reads on an IFapiRequestGenerator, and
 * AddContextInformationResult later reads the answer from an IFapiSettingViewer into the DTO. Each
 * public method first checks whether any contract has an Id equal to Service.Id; if none does, it
 * logs and returns without touching its target. The matching contract's version then picks the
 * generated type: 2.5, 3.0 and 3.1 each have their own branch, and every other version uses the
 * 3.2 types. A result call should get the same contracts as its request call so that both take the
 * same version branch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FapiAccessLayer;
using FapiAccessLayer.Abstractions;
using FapiAccessLayer.ProductFapiConfiguration.UserConfigurableFeatures;
using FapiAccessLayer.ProductFapiService.UserConfigurableFeatures;
using FapiProtocol.Core.Contracts;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using RENBEVIA.Foundation.Logger;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    internal class UserConfigurableFeatures : IUserConfigurableFeatures
    {
        /// <summary>
        /// Queues a read of the current volume-control position on the version-matched service;
        /// AddContextInformationResult picks the value up from the answer.
        /// </summary>
        public void AddContextInformationRequest(IEnumerable<IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator)
        {
            // Reuses the array when the caller passed one; otherwise it materializes the sequence
            // once, so the checks below do not enumerate it again.
            var contractArray = contracts as IFapiContract[] ?? contracts.ToArray();

            // All returns true for an empty list, so an empty contract list also counts as the
            // service being unavailable.
            if (contractArray.All(x => x.Id != (long)Service.Id))
            {
                Log.Message(Service.Name + " not available.", string.Empty);
                return;
            }

            // Single throws if more than one contract carries the service Id; the case with no
            // match was already handled above.
            var version = contractArray.Single(x => x.Id == (long)Service.Id).Version;

            // Example: version 3.1 reaches the 3_1 branch and returns, while 3.4, 2.4 or 4.0 match
            // no branch, break out and fall through to the 3.2 call.
            switch (version.Major)
            {
                case 2:
                    if (version.Minor == 5) 
                    { fapiRequestGenerator.SelectService<Communication_2_5>().GetCurrentVcPosition(); return; }
                    break;
                case 3:
                    if (version.Minor == 0) 
                    { fapiRequestGenerator.SelectService<Communication_3_0>().GetCurrentVcPosition(); return; }
                    if (version.Minor == 1) 
                    { fapiRequestGenerator.SelectService<Communication_3_1>().GetCurrentVcPosition(); return; }
                    break;
            }
            // Fallback for every version not handled by a branch above.
            fapiRequestGenerator.SelectService<Communication_3_2>().GetCurrentVcPosition();
        }

        /// <summary>
        /// Queues one chain of five commands. It resets the active program, sound balance and
        /// volume, sets the IntelliZoom step to the constants below, and sends the SideLook
        /// narrow-focus-off command.
        /// </summary>
        public void AddResetUserConfigurableFeaturesRequest(IEnumerable<IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator)
        {
            var contractArray = contracts as IFapiContract[] ?? contracts.ToArray();

            if (contractArray.All(x => x.Id != (long)Service.Id))
            {
                Log.Message(Service.Name + " not available.", string.Empty);
                return;
            }

            // The commands defined in this method are always set at once. One can change these parameters in the future but default values are provided here.
            const byte activePresetProgramDefault = 0;
            const byte volumeIndicatorDefault = 7;
            const byte soundBalanceIndicatorDefault = 0;
            // Kept as a plain int so the same value can be cast to each version's own IntelliZoom
            // step enum below.
            const int intelliZoomValueIndicatorDefault = 5;
            // The mute flag reaches the first three commands through ToInvertedYesNoStep, so Off
            // is sent as YesNoStep.Yes.
            const SoundIndicator muteIndicatorDefault = SoundIndicator.Off;

            var version = contractArray.Single(x => x.Id == (long)Service.Id).Version;

            switch (version.Major)
            {
                case 2:
                    if (version.Minor == 5) 
                    {
                        // The commands are appended in the order written, within one chained
                        // expression on the 2.5 service.
                        fapiRequestGenerator.SelectService<Communication_2_5>()
                            .SendSetActiveHearingProgramCommand(activePresetProgramDefault, ToInvertedYesNoStep(muteIndicatorDefault))
                            .SendSetSoundBalancePositionCommand(soundBalanceIndicatorDefault, ToInvertedYesNoStep(muteIndicatorDefault))
                            .SendSetVolumePositionCommand(volumeIndicatorDefault, ToInvertedYesNoStep(muteIndicatorDefault))
                            .SendSetIntelliZoom1DCommand((CommandInput_IntelliZoomValueStep_2_5)intelliZoomValueIndicatorDefault)
                            .SendSideLookNarrowFocusOffCommand();
                        return;
                    }
                    break;
                case 3:
                    if (version.Minor == 0) 
                    {
                        fapiRequestGenerator.SelectService<Communication_3_0>()
                            .SendSetActiveHearingProgramCommand(activePresetProgramDefault, ToInvertedYesNoStep(muteIndicatorDefault))
                            .SendSetSoundBalancePositionCommand(soundBalanceIndicatorDefault, ToInvertedYesNoStep(muteIndicatorDefault))
                            .SendSetVolumePositionCommand(volumeIndicatorDefault, ToInvertedYesNoStep(muteIndicatorDefault))
                            .SendSetIntelliZoom1DCommand((CommandInput_IntelliZoomValueStep_3_0)intelliZoomValueIndicatorDefault)
                            .SendSideLookNarrowFocusOffCommand();
                        return; 
                    }
                    if (version.Minor == 1) 
                    { 
                        fapiRequestGenerator.SelectService<Communication_3_1>()
                            .SendSetActiveHearingProgramCommand(activePresetProgramDefault, ToInvertedYesNoStep(muteIndicatorDefault))
                            .SendSetSoundBalancePositionCommand(soundBalanceIndicatorDefault, ToInvertedYesNoStep(muteIndicatorDefault))
                            .SendSetVolumePositionCommand(volumeIndicatorDefault, ToInvertedYesNoStep(muteIndicatorDefault))
                            .SendSetIntelliZoom1DCommand((CommandInput_IntelliZoomValueStep_3_1)intelliZoomValueIndicatorDefault)
                            .SendSideLookNarrowFocusOffCommand();
                        return; 
                    }
                    break;
            }

            // Versions without a branch get the 3.2 service and the 3.2 IntelliZoom step type.
            fapiRequestGenerator.SelectService<Communication_3_2>()
                .SendSetActiveHearingProgramCommand(activePresetProgramDefault, ToInvertedYesNoStep(muteIndicatorDefault))
                .SendSetSoundBalancePositionCommand(soundBalanceIndicatorDefault, ToInvertedYesNoStep(muteIndicatorDefault))
                .SendSetVolumePositionCommand(volumeIndicatorDefault, ToInvertedYesNoStep(muteIndicatorDefault))
                .SendSetIntelliZoom1DCommand((CommandInput_IntelliZoomValueStep_3_2)intelliZoomValueIndicatorDefault)
                .SendSideLookNarrowFocusOffCommand();
        }

        /// <summary>
        /// Copies the device's volume-control position into the DTO, relying on the read queued by
        /// AddContextInformationRequest for the same version.
        /// </summary>
        public void AddContextInformationResult(IEnumerable<IFapiContract> contracts, IFapiSettingViewer settingsViewer, DigitalAssistantContextInformationDto digitalAssistantContext)
        {
            var contractArray = contracts as IFapiContract[] ?? contracts.ToArray();

            if (contractArray.All(x => x.Id != (long)Service.Id))
            {
                Log.Message(Service.Name + " not available.", string.Empty);
                return;
            }

            var version = contractArray.Single(x => x.Id == (long)Service.Id).Version;

            switch (version.Major)
            {
                case 2:
                    // Each branch casts the viewer's CurrentVcPosition value to int and returns;
                    // the viewer type must match the service type the request used.
                    if (version.Minor == 5) 
                    { digitalAssistantContext.CurrentVcPosition = (int)settingsViewer.SelectService<SettingViewer_2_5>().CurrentVcPosition.Value; return; }
                    break;
                case 3:
                    if (version.Minor == 0) 
                    { digitalAssistantContext.CurrentVcPosition = (int)settingsViewer.SelectService<SettingViewer_3_0>().CurrentVcPosition.Value; return; }
                    if (version.Minor == 1) 
                    { digitalAssistantContext.CurrentVcPosition = (int)settingsViewer.SelectService<SettingViewer_3_1>().CurrentVcPosition.Value; return; }
                    break;
            }

            // Fallback for every version not handled above, mirroring the 3.2 default of the
            // request method.
            digitalAssistantContext.CurrentVcPosition = (int)settingsViewer.SelectService<SettingViewer_3_2>().CurrentVcPosition.Value;
        }

        /// <summary>
        /// Converts SoundIndicator to an inverted YesNoStep
        /// </summary>
        /// <param name="soundIndicator">mute indicator to convert</param>
        /// <returns>Inverted yes no step of the mute indicator</returns>
        /// <exception cref="ArgumentOutOfRangeException">thrown in case of unmatched sound indicators</exception>
        public static YesNoStep ToInvertedYesNoStep(SoundIndicator soundIndicator)
        {
            // Inverts the indicator: On gives No and Off gives Yes; any other value, such as a
            // cast number that is not defined in the enum, throws ArgumentOutOfRangeException.
            switch (soundIndicator)
            {
                case SoundIndicator.On: return YesNoStep.No;
                case SoundIndicator.Off: return YesNoStep.Yes;
                default: throw new ArgumentOutOfRangeException(nameof(soundIndicator), soundIndicator, null);
            }
        }
    }
}
