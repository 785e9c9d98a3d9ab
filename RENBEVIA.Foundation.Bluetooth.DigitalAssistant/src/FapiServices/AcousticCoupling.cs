/*
 * Queues read requests for three acoustic coupling settings (earhook, ear mold, vent) and later
 * copies the values read back into the digital assistant context. Each public method looks up the
 * contract whose Id matches Service.Id and picks a service version from its major and minor
 * numbers. Both methods branch the same way, so the result step reads through the viewer version
 * that matches the request step. If no contract matches, each method logs a message and leaves its
 * generator or context untouched.
 */
using System.Collections.Generic;
using System.Linq;
using FapiAccessLayer.Abstractions;
using FapiAccessLayer.ProductFapiService.AcousticCoupling;
using FapiProtocol.Core.Contracts;
using RENBEVIA.Foundation.Logger;
// ReSharper disable InconsistentNaming

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    internal class AcousticCoupling : IAcousticCoupling
    {
        public void AddContextInformationRequest(IEnumerable<IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator)
        {
            // The sequence is materialised once so that All and Single below do not enumerate a
            // lazy source twice; an array is reused as it is.
            var contractsArray = contracts as IFapiContract[] ?? contracts.ToArray();
            // All returns true for an empty sequence, so an empty contract list also logs and
            // returns here.
            if (contractsArray.All(x => x.Id != (long)Service.Id))
            {
                Log.Message(Service.Name + " not available.");
                return;
            }

            // Single throws if two contracts share the service Id; the check above guarantees that
            // at least one exists.
            var version = contractsArray.Single(x => x.Id == (long)Service.Id).Version;

            // Only the exact versions 3.0, 3.4, 6.0 and 6.1 have their own branch; any other
            // version, e.g. 3.2 or 7.0, falls to default and uses the 6.2 communication service.
            switch (version.Major)
            {
                case 3 when version.Minor == 0:
                    fapiRequestGenerator.SelectService<Communication_3_0>()
                        .GetAcpEarhook()
                        .GetAcpEarMold()
                        .GetAcpVent();
                    break;

                case 3 when version.Minor == 4:
                    fapiRequestGenerator.SelectService<Communication_3_4>()
                        .GetAcpEarhook()
                        .GetAcpEarMold()
                        .GetAcpVent();
                    break;

                case 6 when version.Minor == 0:
                    fapiRequestGenerator.SelectService<Communication_6_0>()
                        .GetAcpEarhook()
                        .GetAcpEarMold()
                        .GetAcpVent();
                    break;

                case 6 when version.Minor == 1:
                    fapiRequestGenerator.SelectService<Communication_6_1>()
                        .GetAcpEarhook()
                        .GetAcpEarMold()
                        .GetAcpVent();
                    break;
                
                default:
                    fapiRequestGenerator.SelectService<Communication_6_2>()
                        .GetAcpEarhook()
                        .GetAcpEarMold()
                        .GetAcpVent();
                    break;
            }
        }

        /// <summary>
        /// Branches on the same version rules as AddContextInformationRequest, so each value is
        /// read through the viewer version that matches the request that was built.
        /// </summary>
        public void AddContextInformationResult(IEnumerable<IFapiContract> contracts, IFapiSettingViewer settingsViewer, Abstractions.Models.DigitalAssistantContextInformationDto digitalAssistantContext)
        {
            var contractsArray = contracts as IFapiContract[] ?? contracts.ToArray();
            if (contractsArray.All(x => x.Id != (long)Service.Id))
            {
                Log.Message($"{Service.Name} not available.");
                return;
            }

            var version = contractsArray.Single(x => x.Id == (long)Service.Id).Version;

            switch (version.Major)
            {
                case 3 when version.Minor == 0:
                    // Earhook and ear mold IDs are shifted by one into the enum, e.g. ID 0 becomes
                    // enum value 1, while the vent ID is cast unchanged.
                    digitalAssistantContext.AcpEarhook = (EarhookType)(settingsViewer.SelectService<SettingViewer_3_0>().AcpEarhook.Value.ID + 1);
                    digitalAssistantContext.AcpEarMold = (EarMoldType)(settingsViewer.SelectService<SettingViewer_3_0>().AcpEarMold.Value.ID + 1);
                    digitalAssistantContext.AcpVent = (VentType)(settingsViewer.SelectService<SettingViewer_3_0>().AcpVent.Value.ID);
                    break;

                case 3 when version.Minor == 4:
                    digitalAssistantContext.AcpEarhook = (EarhookType)(settingsViewer.SelectService<SettingViewer_3_4>().AcpEarhook.Value.ID + 1);
                    digitalAssistantContext.AcpEarMold = (EarMoldType)(settingsViewer.SelectService<SettingViewer_3_4>().AcpEarMold.Value.ID + 1);
                    digitalAssistantContext.AcpVent = (VentType)(settingsViewer.SelectService<SettingViewer_3_4>().AcpVent.Value.ID);
                    break;

                case 6 when version.Minor == 0:
                    digitalAssistantContext.AcpEarhook = (EarhookType)(settingsViewer.SelectService<SettingViewer_6_0>().AcpEarhook.Value.ID + 1);
                    // From 6.0 on, the ear mold ID goes through TranslateEarMoldType_6 instead of
                    // the plus-one shift, while earhook and vent keep the same handling as in 3.x.
                    digitalAssistantContext.AcpEarMold = TranslateEarMoldType_6(settingsViewer.SelectService<SettingViewer_6_0>().AcpEarMold.Value.ID);
                    digitalAssistantContext.AcpVent = (VentType)(settingsViewer.SelectService<SettingViewer_6_0>().AcpVent.Value.ID);
                    break;

                case 6 when version.Minor == 1:
                    digitalAssistantContext.AcpEarhook = (EarhookType)(settingsViewer.SelectService<SettingViewer_6_1>().AcpEarhook.Value.ID + 1);
                    digitalAssistantContext.AcpEarMold = TranslateEarMoldType_6(settingsViewer.SelectService<SettingViewer_6_1>().AcpEarMold.Value.ID);
                    digitalAssistantContext.AcpVent = (VentType)(settingsViewer.SelectService<SettingViewer_6_1>().AcpVent.Value.ID);
                    break;

                // As in the request step, any unlisted version is read through the 6.2 viewer.
                default:
                    digitalAssistantContext.AcpEarhook = (EarhookType)(settingsViewer.SelectService<SettingViewer_6_2>().AcpEarhook.Value.ID + 1);
                    digitalAssistantContext.AcpEarMold = TranslateEarMoldType_6(settingsViewer.SelectService<SettingViewer_6_2>().AcpEarMold.Value.ID);
                    digitalAssistantContext.AcpVent = (VentType)(settingsViewer.SelectService<SettingViewer_6_2>().AcpVent.Value.ID);
                    break;
            }
        }

        /// <summary>
        /// Maps a version 6 ear mold ID to an EarMoldType by explicit cases: 1, 7, 8, 9 and -1 each
        /// have their own value, and every other ID, e.g. 0 or 4, becomes CToneHole.
        /// </summary>
        private static EarMoldType TranslateEarMoldType_6(int id)
        {
            switch (id)
            {
                case 1:
                    return EarMoldType.CRTough;

                case 7:
                    return EarMoldType.RicManipulator;

                case 8:
                    return EarMoldType.Shape1;

                case 9:
                    return EarMoldType.Shape2;

                case -1:
                    return EarMoldType.Simple;

                default:
                    return EarMoldType.CToneHole;
            }
        }
    }
}
