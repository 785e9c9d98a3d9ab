/*
 * Fetches the instrument's brand identifier and system operation time in two steps.
 * AddContextInformationRequest queues both Get calls on communication version 4.0.
 * AddContextInformationResult then reads the same two settings from setting viewer 4.0 and copies
 * them into the context DTO. If the contract list lacks this service's id, both methods log a
 * message and return without touching the generator, the viewer or the DTO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FapiAccessLayer;
using FapiAccessLayer.Abstractions;
using FapiAccessLayer.ProductFapiService;
using FapiAccessLayer.ProductFapiService.FwSystemConfiguration;
using FapiProtocol.Core.Contracts;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using RENBEVIA.Foundation.Logger;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    /// <inheritdoc />
    internal class FwSystemConfiguration : IFwSystemConfiguration
    {
        /// <inheritdoc />
        public void AddContextInformationRequest(IEnumerable<IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator)
        {
            // An array is reused as is; any other sequence is copied once, so the All and Single
            // checks below do not enumerate the contracts twice.
            var fapiServicesContractsExeptMessages = contracts as IFapiContract[] ?? contracts.ToArray();
            // Single further down throws when no contract has the id or when two share it, so
            // absence is handled here first by logging and returning.
            if (fapiServicesContractsExeptMessages.All(x => x.Id != Service.Id))
            {
                Log.Message($"{Service.Name} not available.", string.Empty);
                return;
            }

            var serviceVersion = fapiServicesContractsExeptMessages.Single(x => x.Id == Service.Id).Version;

            // Always queued on version 4.0, whatever version the contract reports.
            fapiRequestGenerator.SelectService<Communication_4_0>()
                                .GetBrandIdentifier()
                                .GetSystemOperationTime();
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

            // The brand value goes through int so it can be cast to EnumBrand; this relies on the
            // device's brand identifiers matching the enum's numeric values.
            digitalAssistantContext.BrandIdentifier = (EnumBrand)(int)settingsViewer
                .SelectService<SettingViewer_4_0>()
                .BrandIdentifier
                .Value;

            // Read from the same 4.0 viewer the request targeted, then explicitly cast to uint
            // before storing in the DTO.
            digitalAssistantContext.SystemOperationTime = (uint)settingsViewer
                .SelectService<SettingViewer_4_0>()
                .SystemOperationTime
                .Value;
        }
    }
}
