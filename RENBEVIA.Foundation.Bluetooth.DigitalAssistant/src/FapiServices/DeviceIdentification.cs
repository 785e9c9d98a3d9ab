/*
 * Asks a device-identification service for a company code, receiver size and two type values, then
 * copies them into a type-identifier DTO. The request method adds the four reads to a request
 * generator. The result method reads the same settings back through a settings viewer. Both look
 * up the service's contract version and map it to a versioned type. Only 4.0 and 5.1 have their
 * own type, and every other version uses the 5.2 types.
 */
using System.Collections.Generic;
using System.Linq;
using FapiAccessLayer;
using FapiAccessLayer.Abstractions;
using FapiAccessLayer.ProductFapiService.DeviceIdentification;
using FapiProtocol.Core.Contracts;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using RENBEVIA.Foundation.Logger;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    /// <summary>
    /// Holds no state. Both methods take everything they need as parameters and repeat the same
    /// version selection.
    /// </summary>
    internal class DeviceIdentification : IDeviceIdentification
    {
        /// <summary>
        /// Adds reads for company code, receiver size and the two type values to the generator,
        /// using the type that matches the contract version. It returns after logging if the
        /// service's contract is not present.
        /// </summary>
        public void AddDeviceIdentificationRequest(IEnumerable<IFapiContract> contracts,
            IFapiRequestGenerator fapiRequestGenerator)
        {
            var enumerable = contracts as IFapiContract[] ?? contracts.ToArray();

            // A missing contract leaves the generator unchanged. The caller sees only the log
            // message.
            if (enumerable.All(x => x.Id != Service.Id))
            {
                Log.Message(Service.Name + " not available.");
                return;
            }

            var version = enumerable.Single(x => x.Id == Service.Id).Version;

            // A major of 4 or 5 without the listed minor breaks out, as does any other major. For
            // example, 5.0 and 6.0 both end up at the 5.2 call after the switch.
            switch (version.Major)
            {
                case 4:
                    if (version.Minor == 0)
                    {
                        fapiRequestGenerator
                            .SelectService<Communication_4_0>()
                            .GetIdentifiedCompanyCode()
                            .GetConfiguredReceiverSize()
                            .GetIdentifiedHiTypeHigh()
                            .GetIdentifiedHiTypeLow();
                        return;
                    }

                    break;
                case 5:
                    if (version.Minor == 1)
                    {
                        fapiRequestGenerator
                            .SelectService<Communication_5_1>()
                            .GetIdentifiedCompanyCode()
                            .GetConfiguredReceiverSize()
                            .GetIdentifiedHiTypeHigh()
                            .GetIdentifiedHiTypeLow();

                        return;
                    }

                    break;
            }

            // Default for all versions other than 4.0 and 5.1.
            fapiRequestGenerator
                .SelectService<Communication_5_2>()
                .GetIdentifiedCompanyCode()
                .GetConfiguredReceiverSize()
                .GetIdentifiedHiTypeHigh()
                .GetIdentifiedHiTypeLow();
        }

        /// <summary>
        /// Fills the DTO from the viewer of the same version the request method picks. A missing
        /// contract leaves the DTO unchanged, and duplicate contract ids make Single throw.
        /// </summary>
        public void AddDeviceIdentificationResult(IEnumerable<IFapiContract> contracts,
            IFapiSettingViewer settingsViewer, HearingInstrumentTypeIdentifierDto hearingInstrumentTypeIdentifierDto)
        {
            var enumerable = contracts as IFapiContract[] ?? contracts.ToArray();

            if (enumerable.All(x => x.Id != Service.Id))
            {
                Log.Message(Service.Name + " not available.");
                return;
            }

            var version = enumerable.Single(x => x.Id == Service.Id).Version;

            switch (version.Major)
            {
                case 4:
                    if (version.Minor == 0)
                    {
                        // The receiver size Value is cast to Step, and only its ID is stored as a
                        // uint. The other three values are cast straight to uint.
                        hearingInstrumentTypeIdentifierDto.ConfiguredReceiverSize = (uint)((Step)settingsViewer
                            .SelectService<SettingViewer_4_0>().ConfiguredReceiverSize.Value).ID;
                        hearingInstrumentTypeIdentifierDto.IdentifiedCompanyCode =
                            (uint)settingsViewer.SelectService<SettingViewer_4_0>().IdentifiedCompanyCode.Value;
                        hearingInstrumentTypeIdentifierDto.IdentifiedHiTypeHigh =
                            (uint)settingsViewer.SelectService<SettingViewer_4_0>().IdentifiedHiTypeHigh.Value;
                        hearingInstrumentTypeIdentifierDto.IdentifiedHiTypeLow =
                            (uint)settingsViewer.SelectService<SettingViewer_4_0>().IdentifiedHiTypeLow.Value;
                        return;
                    }

                    break;
                case 5:
                    if (version.Minor == 1)
                    {
                        hearingInstrumentTypeIdentifierDto.ConfiguredReceiverSize = (uint)((Step)settingsViewer
                            .SelectService<SettingViewer_5_1>().ConfiguredReceiverSize.Value).ID;
                        hearingInstrumentTypeIdentifierDto.IdentifiedCompanyCode =
                            (uint)settingsViewer.SelectService<SettingViewer_5_1>().IdentifiedCompanyCode.Value;
                        hearingInstrumentTypeIdentifierDto.IdentifiedHiTypeHigh =
                            (uint)settingsViewer.SelectService<SettingViewer_5_1>().IdentifiedHiTypeHigh.Value;
                        hearingInstrumentTypeIdentifierDto.IdentifiedHiTypeLow =
                            (uint)settingsViewer.SelectService<SettingViewer_5_1>().IdentifiedHiTypeLow.Value;
                        return;
                    }

                    break;
            }

            // Fallback mirroring the request method, so any version other than 4.0 or 5.1 reads
            // through the 5.2 viewer.
            hearingInstrumentTypeIdentifierDto.ConfiguredReceiverSize =
                (uint)((Step)settingsViewer.SelectService<SettingViewer_5_2>().ConfiguredReceiverSize.Value).ID;
            hearingInstrumentTypeIdentifierDto.IdentifiedCompanyCode =
                (uint)settingsViewer.SelectService<SettingViewer_5_2>().IdentifiedCompanyCode.Value;
            hearingInstrumentTypeIdentifierDto.IdentifiedHiTypeHigh =
                (uint)settingsViewer.SelectService<SettingViewer_5_2>().IdentifiedHiTypeHigh.Value;
            hearingInstrumentTypeIdentifierDto.IdentifiedHiTypeLow =
                (uint)settingsViewer.SelectService<SettingViewer_5_2>().IdentifiedHiTypeLow.Value;
        }
    }
}
