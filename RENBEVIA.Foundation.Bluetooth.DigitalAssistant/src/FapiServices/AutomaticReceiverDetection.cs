/*
 * Requests the receiver type preset and writes it into the digital assistant context as a
 * ReceiverTypePreset, choosing between two service versions.
 */
using System.Collections.Generic;
using System.Linq;
using FapiAccessLayer.Abstractions;
using FapiAccessLayer.ProductFapiService.AutomaticReceiverDetection;
using FapiProtocol.Core.Contracts;
using RENBEVIA.Foundation.Logger;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    internal class AutomaticReceiverDetection : IAutomaticReceiverDetection
    {
        public void AddContextInformationRequest(IEnumerable<IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator)
        {
            var contractsArray = contracts as IFapiContract[] ?? contracts.ToArray();
            // An empty or non-matching contract list logs the service name and adds nothing to the
            // generator.
            if (contractsArray.All(x => x.Id != (long)Service.Id))
            {
                Log.Message(Service.Name + " not available.");
                return;
            }

            // Single throws if more than one contract has the service Id.
            var version = contractsArray.Single(x => x.Id == (long)Service.Id).Version;

            // Only version 2.1 exactly uses the 2.1 service; every other version, e.g. 2.0 or 3.0,
            // uses 2.2.
            if (version.Major == 2 && version.Minor == 1)
            {
                fapiRequestGenerator.SelectService<Communication_2_1>()
                    .GetReceiverTypePreset();
            }
            else
            {
                fapiRequestGenerator.SelectService<Communication_2_2>()
                    .GetReceiverTypePreset();
            }
        }

        public void AddContextInformationResult(IEnumerable<IFapiContract> contracts, IFapiSettingViewer settingsViewer, Abstractions.Models.DigitalAssistantContextInformationDto digitalAssistantContext)
        {
            var contractsArray = contracts as IFapiContract[] ?? contracts.ToArray();
            if (contractsArray.All(x => x.Id != (long)Service.Id))
            {
                Log.Message(Service.Name + " not available.");
                return;
            }

            var version = contractsArray.Single(x => x.Id == (long)Service.Id).Version;

            // This uses the same version test as the request step, so the value is read through
            // the viewer that matches what was requested.
            if (version.Major == 2 && version.Minor == 1)
            {
                // The device ID is shifted by one into the enum, e.g. ID 2 becomes
                // ReceiverTypePreset value 3.
                digitalAssistantContext.ReceiverTypePreset = (ReceiverTypePreset)(settingsViewer.SelectService<SettingViewer_2_1>().ReceiverTypePreset.Value.ID + 1);
            }
            else
            {
                digitalAssistantContext.ReceiverTypePreset = (ReceiverTypePreset)(settingsViewer.SelectService<SettingViewer_2_2>().ReceiverTypePreset.Value.ID + 1);
            }
        }
    }
}
