/*
 * Connects digital assistant operations to one product FAPI service, whose contract is looked up
 * by id in the list the caller passes in. Operations come in pairs: an Add...Request method chains
 * read or write commands onto an IFapiRequestGenerator, and a matching result method reads the
 * same settings back from an IFapiSettingViewer. The result methods turn those answers into a
 * bool, a Guid or fields of a DigitalAssistantContextInformationDto. Each method first checks that
 * the service contract is present; if it is not, the method logs a message and either queues
 * nothing or returns Guid.Empty or false. The class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using FapiAccessLayer.Abstractions;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using RENBEVIA.Foundation.Logger;
using RenbeviaFmcBtWrap = FapiAccessLayer.ProductFapiService.DigitalAssistant;
using FourBandLevel = Component.DigitalAssistant.Configuration.DigitalAssistant.FourBandLevelMeter;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    /// <summary>
    /// Implements IDigitalAssistant without fields; every method uses the 1.0 communication and
    /// setting viewer types whatever version the contract reports.
    /// </summary>
    [SuppressMessage("ReSharper", "LocalizableElement", Justification = Global.Reviewed)]
    [SuppressMessage("ReSharper", "SwitchStatementHandlesSomeKnownEnumValuesWithDefault", Justification = Global.Reviewed)]
    internal class DigitalAssistant : IDigitalAssistant
    {
        /// <summary>
        /// Queues, in one chain, the enable flag, the Guid, the four-band level meter and the
        /// settings-changed flag, which are the four values AddContextInformationResult later
        /// reads.
        /// </summary>
        public void AddContextInformationRequest(IEnumerable<FapiProtocol.Core.Contracts.IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator)
        {
            // Materialises the sequence once, reusing it when it is already an array, because it
            // is walked twice below by All and then by Single; a null sequence throws from
            // ToArray.
            var contractList = contracts as FapiProtocol.Core.Contracts.IFapiContract[] ?? contracts.ToArray();
            // All returns true for an empty list, so passing no contracts is treated the same as
            // the service being unavailable.
            if (contractList.All(x => x.Id != (long) RenbeviaFmcBtWrap.Service.Id))
            {
                Log.Message($"{RenbeviaFmcBtWrap.Service.Name} not available.");
                return;
            }

            // Single throws InvalidOperationException if more than one contract carries the
            // service id; every method here repeats this lookup.
            var majorVersion = contractList.Single(x => x.Id == (long) RenbeviaFmcBtWrap.Service.Id).Version.Major;
            fapiRequestGenerator
                .SelectService<RenbeviaFmcBtWrap.Communication_1_0>()
                .GetDigitalAssistantEnable()
                .GetDigitalAssistantGuid()
                .GetFourBandLevelMeter()
                .GetDigitalAssistantSettingsChanged();
        }

        /// <summary>
        /// Fills the DTO from the answers to AddContextInformationRequest; when the service is
        /// missing the DTO is left untouched, so its fields keep whatever the caller set.
        /// </summary>
        public void AddContextInformationResult(IEnumerable<FapiProtocol.Core.Contracts.IFapiContract> contracts, IFapiSettingViewer settingsViewer, DigitalAssistantContextInformationDto digitalAssistantContext)
        {
            var contractList = contracts as FapiProtocol.Core.Contracts.IFapiContract[] ?? contracts.ToArray();
            if (contractList.All(x => x.Id != (long) RenbeviaFmcBtWrap.Service.Id))
            {
                Log.Message($"{RenbeviaFmcBtWrap.Service.Name} not available.");
                return;
            }

            var majorVersion = contractList.Single(x => x.Id == (long) RenbeviaFmcBtWrap.Service.Id).Version.Major;
            digitalAssistantContext.IsDigitalAssistantEnabled = settingsViewer.SelectService<RenbeviaFmcBtWrap.SettingViewer_1_0>().DigitalAssistantEnable.Value.ToBool();
            digitalAssistantContext.DigitalAssistantSettingsChanged = settingsViewer.SelectService<RenbeviaFmcBtWrap.SettingViewer_1_0>().DigitalAssistantSettingsChanged.Value.ToBool();
            // The Guid is built from the raw elements narrowed to bytes in order; the Guid(byte[])
            // constructor throws ArgumentException unless there are exactly 16 of them.
            digitalAssistantContext.DigitalAssistantGuid = new Guid(ConvertToByteArray(settingsViewer.SelectService<RenbeviaFmcBtWrap.SettingViewer_1_0>().DigitalAssistantGuid.GetElements()));
            // Meter elements are keyed by their position; see CreateFourBandLevelMeter for the
            // mapping.
            digitalAssistantContext.DigitalAssistantFourBandLevelMeter = CreateFourBandLevelMeter(settingsViewer.SelectService<RenbeviaFmcBtWrap.SettingViewer_1_0>().FourBandLevelMeter.GetRawElements());
        }

        /// <summary>
        /// Queues only the Guid read that GetIdResult consumes.
        /// </summary>
        public void AddIdRequest(IEnumerable<FapiProtocol.Core.Contracts.IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator)
        {
            var contractList = contracts as FapiProtocol.Core.Contracts.IFapiContract[] ?? contracts.ToArray();
            if (contractList.All(x => x.Id != (long) RenbeviaFmcBtWrap.Service.Id))
            {
                Log.Message($"{RenbeviaFmcBtWrap.Service.Name} not available.");
                return;
            }

            var majorVersion = contractList.Single(x => x.Id == (long) RenbeviaFmcBtWrap.Service.Id).Version.Major;
            fapiRequestGenerator
                .SelectService<RenbeviaFmcBtWrap.Communication_1_0>()
                .GetDigitalAssistantGuid();
        }

        /// <summary>
        /// Reads the Guid queued by AddIdRequest; each element is cast to a byte, and the
        /// constructor needs exactly 16 bytes.
        /// </summary>
        public Guid GetIdResult(IEnumerable<FapiProtocol.Core.Contracts.IFapiContract> contracts, IFapiSettingViewer settingsViewer)
        {
            var contractList = contracts as FapiProtocol.Core.Contracts.IFapiContract[] ?? contracts.ToArray();
            if (contractList.All(x => x.Id != (long) RenbeviaFmcBtWrap.Service.Id))
            {
                Log.Message($"{RenbeviaFmcBtWrap.Service.Name} not available.");
                // An absent service gives Guid.Empty rather than an exception.
                return Guid.Empty;
            }

            var majorVersion = contractList.Single(x => x.Id == (long) RenbeviaFmcBtWrap.Service.Id).Version.Major;
            return new Guid(settingsViewer.SelectService<RenbeviaFmcBtWrap.SettingViewer_1_0>().DigitalAssistantGuid.GetElements().Select(x => (byte) x).ToArray());
        }

        /// <summary>
        /// Pairs with GetIsEnabledResult, which reads this value back.
        /// </summary>
        public void AddIsEnabledRequest(IEnumerable<FapiProtocol.Core.Contracts.IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator)
        {
            var contractList = contracts as FapiProtocol.Core.Contracts.IFapiContract[] ?? contracts.ToArray();
            if (contractList.All(x => x.Id != (long) RenbeviaFmcBtWrap.Service.Id))
            {
                Log.Message($"{RenbeviaFmcBtWrap.Service.Name} not available.");
                return;
            }

            var majorVersion = contractList.Single(x => x.Id == (long) RenbeviaFmcBtWrap.Service.Id).Version.Major;
            fapiRequestGenerator
                .SelectService<RenbeviaFmcBtWrap.Communication_1_0>()
                .GetDigitalAssistantEnable();
        }

        /// <summary>
        /// Returns false both when the service is absent and when the device reports the feature as
        /// off, so the caller cannot tell these two cases apart.
        /// </summary>
        public bool GetIsEnabledResult(IEnumerable<FapiProtocol.Core.Contracts.IFapiContract> contracts, IFapiSettingViewer settingsViewer)
        {
            var contractList = contracts as FapiProtocol.Core.Contracts.IFapiContract[] ?? contracts.ToArray();
            if (contractList.All(x => x.Id != (long) RenbeviaFmcBtWrap.Service.Id))
            {
                Log.Message($"{RenbeviaFmcBtWrap.Service.Name} not available.");
                return false;
            }

            var majorVersion = contractList.Single(x => x.Id == (long) RenbeviaFmcBtWrap.Service.Id).Version.Major;
            return settingsViewer.SelectService<RenbeviaFmcBtWrap.SettingViewer_1_0>().DigitalAssistantEnable.Value.ToBool();
        }

        /// <summary>
        /// Pairs with GetIsAvailableResult; AddContextInformationRequest does not queue this read.
        /// </summary>
        public void AddIsAvailableRequest(IEnumerable<FapiProtocol.Core.Contracts.IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator)
        {
            var contractList = contracts as FapiProtocol.Core.Contracts.IFapiContract[] ?? contracts.ToArray();
            if (contractList.All(x => x.Id != (long) RenbeviaFmcBtWrap.Service.Id))
            {
                Log.Message($"{RenbeviaFmcBtWrap.Service.Name} not available.");
                return;
            }

            var majorVersion = contractList.Single(x => x.Id == (long) RenbeviaFmcBtWrap.Service.Id).Version.Major;
            fapiRequestGenerator
                .SelectService<RenbeviaFmcBtWrap.Communication_1_0>()
                .GetDigitalAssistantAvailable();
        }

        /// <summary>
        /// Returns false both for an absent service and for a device that reports the feature as
        /// unavailable.
        /// </summary>
        public bool GetIsAvailableResult(IEnumerable<FapiProtocol.Core.Contracts.IFapiContract> contracts, IFapiSettingViewer settingsViewer)
        {
            var contractList = contracts as FapiProtocol.Core.Contracts.IFapiContract[] ?? contracts.ToArray();
            if (contractList.All(x => x.Id != (long) RenbeviaFmcBtWrap.Service.Id))
            {
                Log.Message($"{RenbeviaFmcBtWrap.Service.Name} not available.");
                return false;
            }

            var majorVersion = contractList.Single(x => x.Id == (long) RenbeviaFmcBtWrap.Service.Id).Version.Major;
            return settingsViewer.SelectService<RenbeviaFmcBtWrap.SettingViewer_1_0>().DigitalAssistantAvailable.Value.ToBool();
        }

        /// <summary>
        /// Queues the same settings-changed read that AddContextInformationRequest also includes;
        /// GetWasChangedResult reads it back.
        /// </summary>
        public void AddWasChangedReadRequest(IEnumerable<FapiProtocol.Core.Contracts.IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator)
        {
            var contractList = contracts as FapiProtocol.Core.Contracts.IFapiContract[] ?? contracts.ToArray();
            if (contractList.All(x => x.Id != (long) RenbeviaFmcBtWrap.Service.Id))
            {
                Log.Message($"{RenbeviaFmcBtWrap.Service.Name} not available.");
                return;
            }

            var majorVersion = contractList.Single(x => x.Id == (long) RenbeviaFmcBtWrap.Service.Id).Version.Major;
            fapiRequestGenerator
                .SelectService<RenbeviaFmcBtWrap.Communication_1_0>()
                .GetDigitalAssistantSettingsChanged();
        }

        /// <summary>
        /// Queues a write of the settings-changed flag rather than a read.
        /// </summary>
        public void AddWasChangedWriteRequest(bool isDigitalAssistantSettingsChanged, IEnumerable<FapiProtocol.Core.Contracts.IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator)
        {
            var contractList = contracts as FapiProtocol.Core.Contracts.IFapiContract[] ?? contracts.ToArray();
            if (contractList.All(x => x.Id != (long) RenbeviaFmcBtWrap.Service.Id))
            {
                Log.Message($"{RenbeviaFmcBtWrap.Service.Name} not available.");
                return;
            }

            var majorVersion = contractList.Single(x => x.Id == (long) RenbeviaFmcBtWrap.Service.Id).Version.Major;
            // The bool maps onto the service's step type: true becomes On and false becomes Off.
            fapiRequestGenerator
                .SelectService<RenbeviaFmcBtWrap.Communication_1_0>()
                .SetDigitalAssistantSettingsChanged(isDigitalAssistantSettingsChanged ? FapiAccessLayer.OnOffLowercaseStep.On : FapiAccessLayer.OnOffLowercaseStep.Off);
        }

        /// <summary>
        /// Returns false when the service is absent as well as when the flag is off.
        /// </summary>
        public bool GetWasChangedResult(IEnumerable<FapiProtocol.Core.Contracts.IFapiContract> contracts, IFapiSettingViewer settingsViewer)
        {
            var contractList = contracts as FapiProtocol.Core.Contracts.IFapiContract[] ?? contracts.ToArray();
            if (contractList.All(x => x.Id != (long) RenbeviaFmcBtWrap.Service.Id))
            {
                Log.Message($"{RenbeviaFmcBtWrap.Service.Name} not available.");
                return false;
            }

            var majorVersion = contractList.Single(x => x.Id == (long) RenbeviaFmcBtWrap.Service.Id).Version.Major;
            return settingsViewer.SelectService<RenbeviaFmcBtWrap.SettingViewer_1_0>().DigitalAssistantSettingsChanged.Value.ToBool();
        }

        #region Private

        /// <summary>
        /// Casts each double to a byte and drops any fractional part, so 171.0 becomes 171; the
        /// order is kept, and the Guid byte layout depends on that order.
        /// </summary>
        private static byte[] ConvertToByteArray(IReadOnlyCollection<double> answerValues)
        {
            return answerValues.Select(answer => (byte) answer).ToArray();
        }

        /// <summary>
        /// Builds the meter by position: element 0 is stored under the FourBandLevel whose
        /// underlying value is 1, element 1 under value 2, and so on; an empty collection gives a
        /// meter with no entries.
        /// </summary>
        private static FourBandLevelMeter CreateFourBandLevelMeter(IReadOnlyCollection<uint> answerValues)
        {
            var fourBandLevelMeter = new FourBandLevelMeter();

            for (var x = 0; x < answerValues.Count; x++)
            {
                // The cast binds to x before the addition, so this computes (FourBandLevel)x plus
                // 1; for x = 2 the result is the enum value 3.
                var fourBandLevel = (FourBandLevel) x + 1;
                // ElementAt on a collection that is not a list may enumerate from the start each
                // time; a uint above int.MaxValue becomes negative under the default unchecked
                // conversion.
                var binaryValue = (int) answerValues.ElementAt(x);
                fourBandLevelMeter.FourBandLevels.Add(fourBandLevel, binaryValue);
            }

            return fourBandLevelMeter;
        }

        #endregion
    }
}
