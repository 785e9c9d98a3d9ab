/*
 * Retrieves whether the instrument is a super power model and what shell type it has, in two
 * phases. The request method queues both Get calls on communication version 3.1. The result method
 * reads them back from setting viewer 3.1 into the context DTO. If the contract list does not
 * contain this service's id, each method logs a message and returns without touching the generator
 * or the DTO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FapiAccessLayer;
using FapiAccessLayer.Abstractions;
using FapiAccessLayer.ProductFapiService;
using FapiAccessLayer.ProductFapiService.GeneralHearingInstrumentDescription;
using FapiProtocol.Core.Contracts;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using RENBEVIA.Foundation.Logger;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    /// <inheritdoc />
    internal class GeneralHearingInstrumentDescription : IGeneralHearingInstrumentDescription
    {
        /// <inheritdoc />
        public void AddContextInformationRequest(IEnumerable<IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator)
        {
            var fapiServicesContractsExeptMessages = contracts as IFapiContract[] ?? contracts.ToArray();
            // Checked before Single, which would throw when no contract matches and also when two
            // contracts share the id.
            if (fapiServicesContractsExeptMessages.All(x => x.Id != Service.Id))
            {
                Log.Message($"{Service.Name} not available.", string.Empty);
                return;
            }

            var serviceVersion = fapiServicesContractsExeptMessages.Single(x => x.Id == Service.Id).Version;

            fapiRequestGenerator.SelectService<Communication_3_1>()
                                .GetIsSuperPowerHi()
                                .GetShellType();
        }

        /// <inheritdoc />
        public void AddContextInformationResult(IEnumerable<IFapiContract> contracts, IFapiSettingViewer settingsViewer, DigitalAssistantContextInformationDto digitalAssistantContext)
        {
            var fapiServicesContractsExeptMessages = contracts as IFapiContract[] ?? contracts.ToArray();
            if (fapiServicesContractsExeptMessages.All(x => x.Id != Service.Id))
            {
                Log.Message($"{Service.Name} not available.", string.Empty);
                return;
            }

            var serviceVersion = fapiServicesContractsExeptMessages.Single(x => x.Id == Service.Id).Version;

            digitalAssistantContext.IsSuperPowerHi = settingsViewer.SelectService<SettingViewer_3_1>().IsSuperPowerHi.Value.ToBool();
            // The shell type's numeric ID is cast straight to ShellType, so both numbering schemes
            // have to agree.
            digitalAssistantContext.HiShellType = (ShellType)settingsViewer.SelectService<SettingViewer_3_1>().ShellType.Value.ID;
        }
    }
}
