/*
 * Queues reads of the audiogram-available flag and the audiogram AC values, then stores both in
 * the digital assistant context. Each method logs a message and skips its work when no contract
 * carries Service.Id.
 */
using System.Collections.Generic;
using System.Linq;
using FapiAccessLayer.Abstractions;
using FapiAccessLayer.ProductFapiService.Audiogram;
using FapiProtocol.Core.Contracts;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using RENBEVIA.Foundation.Logger;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    internal class Audiogram : IAudiogram
    {
        public void AddContextInformationRequest(IEnumerable<IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator)
        {
            // The sequence is materialised once so that All and Single do not enumerate a lazy
            // source twice; an empty list fails the All check and logs.
            var contractsArray = contracts as IFapiContract[] ?? contracts.ToArray();
            if (contractsArray.All(x => x.Id != (long)Service.Id))
            {
                Log.Message(Service.Name + " not available.");
                return;
            }

            var version = contractsArray.Single(x => x.Id == (long)Service.Id).Version;

            // The switch has only a default branch, so every service version, whatever its major
            // number, uses the 1.0 communication service.
            switch (version.Major)
            {
                default:
                    fapiRequestGenerator.SelectService<Communication_1_0>()
                        .GetAudiogramDataAvailable()
                        .GetAudiogramAc();
                    break;                
            }
        }

        public void AddContextInformationResult(IEnumerable<IFapiContract> contracts, IFapiSettingViewer settingsViewer, DigitalAssistantContextInformationDto digitalAssistantContext)
        {
            var contractsArray = contracts as IFapiContract[] ?? contracts.ToArray();
            if (contractsArray.All(x => x.Id != (long)Service.Id))
            {
                Log.Message(Service.Name + " not available.");
                return;
            }

            var version = contractsArray.Single(x => x.Id == (long)Service.Id).Version;

            // This mirrors the request step: all versions are read through the 1.0 viewer.
            switch (version.Major)
            {
                default:
                    digitalAssistantContext.AudiogramDataAvailable = settingsViewer.SelectService<SettingViewer_1_0>().AudiogramDataAvailable.Value.ToBool();
                    // Each element of the AC setting is cast to uint, and the resulting sequence
                    // is handed to AudiogramAirCondition.
                    digitalAssistantContext.AudiogramAc = new AudiogramAirCondition(settingsViewer.SelectService<SettingViewer_1_0>().AudiogramAc.GetElements().Select(x => (uint)x));
                    break;               
            }
        }
    }
}
