/*
 * Requests and reads the four parts of the FAPI ruleset version (major, minor, build and revision)
 * from a hearing instrument. AddContextInformationRequest queues the four reads on the request
 * generator, and AddContextInformationResult copies the answers from the setting viewer into the
 * DTO as ints. Both methods log and return without doing anything when no contract has an Id equal
 * to Service.Id. Both use the 2.3 service and viewer types whatever version the contract reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FapiAccessLayer.Abstractions;
using FapiAccessLayer.ProductFapiService.VersionInfo;
using FapiProtocol.Core.Contracts;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using RENBEVIA.Foundation.Logger;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    internal class VersionInfo : IVersionInfo
    {
        /// <summary>
        /// The four getters are appended in one chain, so a single answer holds every number the
        /// result method reads.
        /// </summary>
        public void AddContextInformationRequest(IEnumerable<IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator)
        {
            var contractArray = contracts as IFapiContract[] ?? contracts.ToArray();

            // An empty contract list also counts as the service not being available.
            if (contractArray.All(x => x.Id != (long)Service.Id))
            {
                Log.Message(Service.Name + " not available.", string.Empty);
                return;
            }

            // ReSharper disable once UnusedVariable
            var version = contractArray.Single(x => x.Id == (long)Service.Id).Version;

            fapiRequestGenerator.SelectService<Communication_2_3>()
                .GetFapiRulesetMajorNumber()
                .GetFapiRulesetMinorNumber()
                .GetFapiRulesetBuildNumber()
                .GetFapiRulesetRevisionNumber();
        }

        public void AddContextInformationResult(IEnumerable<IFapiContract> contracts, IFapiSettingViewer settingsViewer, DigitalAssistantContextInformationDto digitalAssistantContext)
        {
            var contractArray = contracts as IFapiContract[] ?? contracts.ToArray();

            if (contractArray.All(x => x.Id != (long)Service.Id))
            {
                Log.Message(Service.Name + " not available.", string.Empty);
                return;
            }

            // ReSharper disable once UnusedVariable
            var version = contractArray.Single(x => x.Id == (long)Service.Id).Version;

            // Each line selects the 2.3 viewer again and casts the reported number to int, filling
            // the fields in the order major, minor, build, revision.
            digitalAssistantContext.FapiRulesetVersionInfoMajor = (int)settingsViewer.SelectService<SettingViewer_2_3>().FapiRulesetMajorNumber.Value;
            digitalAssistantContext.FapiRulesetVersionInfoMinor = (int)settingsViewer.SelectService<SettingViewer_2_3>().FapiRulesetMinorNumber.Value;
            digitalAssistantContext.FapiRulesetVersionInfoBuild = (int)settingsViewer.SelectService<SettingViewer_2_3>().FapiRulesetBuildNumber.Value;
            digitalAssistantContext.FapiRulesetVersionInfoRevision = (int)settingsViewer.SelectService<SettingViewer_2_3>().FapiRulesetRevisionNumber.Value;
        }
    }
}
