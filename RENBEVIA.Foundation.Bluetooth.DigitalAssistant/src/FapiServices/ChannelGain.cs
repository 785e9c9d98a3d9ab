/*
 * Queues reads of three gain settings (gain limit offsets, physical gains and broadband gain
 * limit) for one program, then copies their values into a DigitalAssistantContextInformationDto.
 * Both public methods find the contract whose Id matches Service.Id and choose the 3.1, 3.3 or 3.4
 * service type from its version. The result method reads the same three settings that the request
 * method queues, for the same programId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FapiAccessLayer.Abstractions;
using FapiProtocol.Core.Contracts;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using FapiAccessLayer.ProductFapiService.ChannelGain;
using static RENBEVIA.Foundation.Logger.Log;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
	internal class ChannelGain : IChannelGain
	{
        public void AddContextInformationRequest(IEnumerable<IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator, int programId)
		{
			// Reuses the sequence if it is already an array, so it is enumerated only once across
			// the All and Single calls.
			var contractArray = contracts as IFapiContract[] ?? contracts.ToArray();
			// An empty or non-matching contract list logs a message and queues nothing.
			if (contractArray.All(x => x.Id != Service.Id))
			{
				Message(Service.Name + " not available.");
				return;
			}

            // Single throws if more than one contract carries the service Id.
            var version = contractArray.Single(x => x.Id == Service.Id).Version;
            // Only 3.1 and 3.3 are matched exactly; any other version, such as 3.2 or 4.0, falls
            // through to the 3.4 service.
            if (version.Major == 3 && version.Minor == 1)
            {
                // The chained calls queue all three reads for the same program.
                fapiRequestGenerator.SelectService<Communication_3_1>().GetGainLimitOffsets(programId).GetPhysicalGains(programId).GetBroadbandGainLimit(programId);
            }
            else if (version.Major == 3 && version.Minor == 3)
            {
                fapiRequestGenerator.SelectService<Communication_3_3>().GetGainLimitOffsets(programId).GetPhysicalGains(programId).GetBroadbandGainLimit(programId);
            }
            else
            {
                fapiRequestGenerator.SelectService<Communication_3_4>().GetGainLimitOffsets(programId).GetPhysicalGains(programId).GetBroadbandGainLimit(programId);
            }
		}

		public void AddContextInformationResult(IEnumerable<IFapiContract> contracts, IFapiSettingViewer settingsViewer, DigitalAssistantContextInformationDto digitalAssistantContext, int programId)
		{
			var contractArray = contracts as IFapiContract[] ?? contracts.ToArray();
			// Without a matching contract, the DTO's gain properties are not assigned.
			if (contractArray.All(x => x.Id != Service.Id))
			{
				Message(Service.Name + " not available.");
				return;
			}

            var version = contractArray.Single(x => x.Id == Service.Id).Version;
            if (version.Major == 3 && version.Minor == 1)
            {
                // Each element's ID is taken as the gain value, in element order.
                digitalAssistantContext.GainLimitOffsets = CreateGainValueCollection(settingsViewer.SelectService<SettingViewer_3_1>().GainLimitOffsets.GetElements(programId).Select(x => x.ID));
                digitalAssistantContext.PhysicalGains = CreateGainValueCollection(settingsViewer.SelectService<SettingViewer_3_1>().PhysicalGains.GetElements(programId).Select(x => x.ID));
                // The broadband limit is a single value, not a collection.
                digitalAssistantContext.BroadbandGainLimit = GainValue.Create(settingsViewer.SelectService<SettingViewer_3_1>().BroadbandGainLimit.GetValueInProgram(programId).ID);
            }
            else if (version.Major == 3 && version.Minor == 3)
            {
                digitalAssistantContext.GainLimitOffsets = CreateGainValueCollection(settingsViewer.SelectService<SettingViewer_3_3>().GainLimitOffsets.GetElements(programId).Select(x => x.ID));
                digitalAssistantContext.PhysicalGains = CreateGainValueCollection(settingsViewer.SelectService<SettingViewer_3_3>().PhysicalGains.GetElements(programId).Select(x => x.ID));
                digitalAssistantContext.BroadbandGainLimit = GainValue.Create(settingsViewer.SelectService<SettingViewer_3_3>().BroadbandGainLimit.GetValueInProgram(programId).ID);
            }
            else
            {
                digitalAssistantContext.GainLimitOffsets = CreateGainValueCollection(settingsViewer.SelectService<SettingViewer_3_4>().GainLimitOffsets.GetElements(programId).Select(x => x.ID));
                digitalAssistantContext.PhysicalGains = CreateGainValueCollection(settingsViewer.SelectService<SettingViewer_3_4>().PhysicalGains.GetElements(programId).Select(x => x.ID));
                digitalAssistantContext.BroadbandGainLimit = GainValue.Create(settingsViewer.SelectService<SettingViewer_3_4>().BroadbandGainLimit.GetValueInProgram(programId).ID);
            }
		}

		/// <summary>
		/// Casts each int to uint before wrapping it in a GainValue, so an empty input gives an
		/// empty list.
		/// </summary>
		private List<GainValue> CreateGainValueCollection(IEnumerable<int> answerValues)
		{
			var result = new List<GainValue>();
			var values = answerValues as int[] ?? answerValues.ToArray();
			for (var i = 0; i < values.Length; i++)
			{
				// In an unchecked context, a negative value wraps around, so -1 becomes
				// 4294967295.
				var value = (uint)values.ElementAt(i);
				result.Add(GainValue.Create(value));
			}
			return result;
		}
	}
}
