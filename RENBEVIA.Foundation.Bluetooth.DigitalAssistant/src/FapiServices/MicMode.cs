/*
 * Reads the microphone mode of one hearing program and picks the protocol classes by the service
 * version the instrument reports. The request method queues GetMicMode for programId on the
 * matching communication class. The result method reads the value in that same program from the
 * matching setting viewer and maps its ID to MicrophoneOperationMode. Both methods use identical
 * version branches, so they must be changed together. A missing service is logged and skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FapiAccessLayer;
using FapiAccessLayer.Abstractions;
using FapiAccessLayer.ProductFapiService.MicMode;
using FapiProtocol.Core.Contracts;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using RENBEVIA.Foundation.Logger;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    /// <inheritdoc />
    internal class MicMode : IMicMode
    {
        /// <inheritdoc />
        public void AddContextInformationRequest(IEnumerable<IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator, int programId)
        {
            // Materialises the contracts once, so All and Single do not each enumerate a lazy
            // sequence.
            var fapiServicesContractsExeptMessages = contracts as IFapiContract[] ?? contracts.ToArray();
            if (fapiServicesContractsExeptMessages.All(x => x.Id != Service.Id))
            {
                Log.Message($"{Service.Name} not available.", string.Empty);
                return;
            }

            var serviceVersion = fapiServicesContractsExeptMessages.Single(x => x.Id == Service.Id).Version;

            // Versions 3.0, 6.0 and 6.1 get their own classes. Every other version, for example
            // 3.1, 4.0 or 7.0, leaves the inner switch through break and reaches the 6.2 call at
            // the end.
            switch (serviceVersion.Major)
            {
                case 3:
                    switch (serviceVersion.Minor)
                    {
                        case 0:
                            fapiRequestGenerator.SelectService<Communication_3_0>()
                                .GetMicMode(programId);
                            return;
                    }
                    break;
                case 6:
                    switch (serviceVersion.Minor)
                    {
                        case 0:
                            fapiRequestGenerator.SelectService<Communication_6_0>()
                                                .GetMicMode(programId);
                            return;
                        case 1:
                            fapiRequestGenerator.SelectService<Communication_6_1>()
                                                .GetMicMode(programId);
                            return;
                    }
                    break;
            }

            // Fallback for every version not matched above, including ones newer than 6.2.
            fapiRequestGenerator.SelectService<Communication_6_2>()
                                .GetMicMode(programId);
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

            // These branches must mirror those in AddContextInformationRequest, so that each
            // viewer reads the version that was requested.
            switch (serviceVersion.Major)
            {
                case 3:
                    switch (serviceVersion.Minor)
                    {
                        case 0:
                            digitalAssistantContext.MicMode = ConvertToMicModeEnum(settingsViewer
                                .SelectService<SettingViewer_3_0>()
                                .MicMode
                                .GetValueInProgram(programId)
                                .ID);
                            return;
                    }
                    break;
                case 6:
                    switch (serviceVersion.Minor)
                    {
                        case 0:
                            digitalAssistantContext.MicMode = ConvertToMicModeEnum(settingsViewer
                                .SelectService<SettingViewer_6_0>()
                                .MicMode
                                .GetValueInProgram(programId)
                                .ID);
                            return;
                        case 1:
                            digitalAssistantContext.MicMode = ConvertToMicModeEnum(settingsViewer
                                .SelectService<SettingViewer_6_1>()
                                .MicMode
                                .GetValueInProgram(programId)
                                .ID);
                            return;
                    }
                    break;
            }

            digitalAssistantContext.MicMode = ConvertToMicModeEnum(settingsViewer
                .SelectService<SettingViewer_6_2>()
                .MicMode
                .GetValueInProgram(programId)
                .ID);
        }

        /// <summary>
        /// Maps a raw mic mode ID to MicrophoneOperationMode: IDs below 2 are raised by one and all
        /// others are cast unchanged. For example, 0 gives 1, 1 gives 2, 3 stays 3, and a negative
        /// ID such as -1 gives 0.
        /// </summary>
        private static MicrophoneOperationMode ConvertToMicModeEnum(int micModeProgramId)
        {
            if (micModeProgramId < 2)
            {
                micModeProgramId++;
            }

            return (MicrophoneOperationMode)micModeProgramId;
        }
    }
}
