/*
 * Reads the experience level from the fitting parameters FAPI service into the digital assistant
 * context. It picks the 4.0 or 5.0 request and viewer types from the contract version found in the
 * caller's list. AddContextInformationRequest queues the read, and AddContextInformationResult
 * converts the answer. Both methods log a message and do nothing when the service contract is
 * absent.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using FapiAccessLayer.Abstractions;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using RENBEVIA.Foundation.Logger;
using RenbeviaFmcBtWrap = FapiAccessLayer.ProductFapiService.FittingParameters;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    [SuppressMessage("ReSharper", "LocalizableElement", Justification = Global.Reviewed)]
    [SuppressMessage("ReSharper", "SwitchStatementHandlesSomeKnownEnumValuesWithDefault", Justification = Global.Reviewed)]
    internal class FittingParameters : IFittingParameters
    {
        public void AddContextInformationRequest(IEnumerable<FapiProtocol.Core.Contracts.IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator)
        {
            // Materialised once because All and Single both walk the list.
            var contractList = contracts as FapiProtocol.Core.Contracts.IFapiContract[] ?? contracts.ToArray();
            if (contractList.All(x => x.Id != (long) RenbeviaFmcBtWrap.Service.Id))
            {
                Log.Message($"{RenbeviaFmcBtWrap.Service.Name} not available.");
                return;
            }

            // Single throws if more than one contract carries the service id.
            var version = contractList.Single(x => x.Id == (long) RenbeviaFmcBtWrap.Service.Id).Version;
            // Only version 4.0 exactly uses the 4.0 types; any other version, such as 4.1, 3.0 or
            // 6.0, falls through to the 5.0 types.
            if (version.Major == 4 && version.Minor == 0)
            {
                fapiRequestGenerator
                    .SelectService<RenbeviaFmcBtWrap.Communication_4_0>()
                    .GetExperienceLevel();
            }
            else
            {
                fapiRequestGenerator
                    .SelectService<RenbeviaFmcBtWrap.Communication_5_0>()
                    .GetExperienceLevel();
            }
        }

        /// <summary>
        /// Should receive the same contract list as the request so that both methods pick the same
        /// version branch.
        /// </summary>
        public void AddContextInformationResult(IEnumerable<FapiProtocol.Core.Contracts.IFapiContract> contracts, IFapiSettingViewer settingsViewer, DigitalAssistantContextInformationDto digitalAssistantContext)
        {
            var contractList = contracts as FapiProtocol.Core.Contracts.IFapiContract[] ?? contracts.ToArray();
            if (contractList.All(x => x.Id != (long) RenbeviaFmcBtWrap.Service.Id))
            {
                Log.Message($"{RenbeviaFmcBtWrap.Service.Name} not available.");
                return;
            }

            var version = contractList.Single(x => x.Id == (long) RenbeviaFmcBtWrap.Service.Id).Version;
            if (version.Major == 4 && version.Minor == 0)
            {
                // The reported ID is shifted up by one to form the ExperienceLevel, so ID 0
                // becomes enum value 1 and ID 2 becomes 3.
                digitalAssistantContext.ExperienceLevel = (ExperienceLevel) (settingsViewer.SelectService<RenbeviaFmcBtWrap.SettingViewer_4_0>().ExperienceLevel.Value.ID + 1);
            }
            else
            {
                // Uses the same plus-one mapping as the 4.0 branch.
                digitalAssistantContext.ExperienceLevel = (ExperienceLevel) (settingsViewer.SelectService<RenbeviaFmcBtWrap.SettingViewer_5_0>().ExperienceLevel.Value.ID + 1);
            }
        }
    }
}
