/*
 * Fetches four snapshot settings from a device service whose interface differs by protocol
 * version, then copies their values into a context DTO. The two methods work as a pair. The
 * request method adds reads of classes, estimated SNR, wind activity and level to a request
 * generator. The result method later reads the same four settings through a settings viewer and
 * stores them on the DTO. Both methods find the service's contract the same way and pick a
 * versioned type with the same major/minor table. Any version missing from that table uses the 9.9
 * types.
 */
using System.Collections.Generic;
using System.Linq;
using FapiAccessLayer.Abstractions;
using FapiAccessLayer.ProductFapiService.Datalogging;
using FapiProtocol.Core.Contracts;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using RENBEVIA.Foundation.Logger;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    /// <summary>
    /// Holds no state, so the contract list, generator, viewer and DTO passed to each call carry
    /// all the data between the request step and the result step.
    /// </summary>
    internal class Datalogging : IDatalogging
    {
        /// <summary>
        /// Adds the four snapshot reads to the generator, using the versioned communication type
        /// that matches the service's contract version. It returns without adding anything if the
        /// service's contract is absent.
        /// </summary>
        public void AddContextInformationRequest(IEnumerable<IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator)
        {
            // The contracts are turned into an array once, so the All and Single calls below do
            // not enumerate a lazy sequence twice.
            var enumerable = contracts as IFapiContract[] ?? contracts.ToArray();
            // If no contract matches the service's id, the method logs and adds no requests. The
            // caller gets no error signal for this case.
            if (enumerable.All(x => x.Id != Service.Id))
            {
                Log.Message(Service.Name + " not available.");
                return;
            }

            // Single throws InvalidOperationException if more than one contract has the service's
            // id. That case is not caught here.
            var version = enumerable.Single(x => x.Id == Service.Id).Version;

            // Only 2.1, 5.0, 5.2, 9.0, 9.3 and 9.6 have their own type. A known major with any
            // other minor breaks out of the switch, and so does any other major. For example, 5.1
            // enters case 5, matches neither 0 nor 2, and falls to the 9.9 call at the end.
            switch (version.Major)
            {
                case 2:
                    if (version.Minor == 1)
                    {
                        // The chained calls each add one setting read for the selected service.
                        // Each versioned branch requests the same four settings in the same order.
                        fapiRequestGenerator
                            .SelectService<Communication_2_1>()
                            .GetSnapshotClasses()
                            .GetSnapshotEstimatedSnr()
                            .GetSnapshotWindActivity()
                            .GetSnapshotLevel();
                        return;
                    }

                    break;
                case 5:
                    if (version.Minor == 0)
                    {
                        fapiRequestGenerator
                            .SelectService<Communication_5_0>()
                            .GetSnapshotClasses()
                            .GetSnapshotEstimatedSnr()
                            .GetSnapshotWindActivity()
                            .GetSnapshotLevel();
                        return;
                    }

                    if (version.Minor == 2)
                    {
                        fapiRequestGenerator
                            .SelectService<Communication_5_2>()
                            .GetSnapshotClasses()
                            .GetSnapshotEstimatedSnr()
                            .GetSnapshotWindActivity()
                            .GetSnapshotLevel();
                        return;
                    }

                    break;
                case 9:
                    if (version.Minor == 0)
                    {
                        fapiRequestGenerator
                            .SelectService<Communication_9_0>()
                            .GetSnapshotClasses()
                            .GetSnapshotEstimatedSnr()
                            .GetSnapshotWindActivity()
                            .GetSnapshotLevel();
                        return;
                    }

                    if (version.Minor == 3)
                    {
                        fapiRequestGenerator
                            .SelectService<Communication_9_3>()
                            .GetSnapshotClasses()
                            .GetSnapshotEstimatedSnr()
                            .GetSnapshotWindActivity()
                            .GetSnapshotLevel();
                        return;
                    }

                    if (version.Minor == 6)
                    {
                        fapiRequestGenerator
                            .SelectService<Communication_9_6>()
                            .GetSnapshotClasses()
                            .GetSnapshotEstimatedSnr()
                            .GetSnapshotWindActivity()
                            .GetSnapshotLevel();
                        return;
                    }

                    break;
            }

            // Fallback for every version not matched above, including newer releases and unlisted
            // minors such as 2.0 or 9.4.
            fapiRequestGenerator
                .SelectService<Communication_9_9>()
                .GetSnapshotClasses()
                .GetSnapshotEstimatedSnr()
                .GetSnapshotWindActivity()
                .GetSnapshotLevel();
        }

        /// <summary>
        /// Copies the four snapshot values into the DTO. It chooses the viewer type through the
        /// same version table as the request method, so a version added to one method must also be
        /// added to the other. If the service's contract is absent, it logs and returns without
        /// changing the DTO.
        /// </summary>
        public void AddContextInformationResult(IEnumerable<IFapiContract> contracts, IFapiSettingViewer settingsViewer,
            DigitalAssistantContextInformationDto digitalAssistantContext)
        {
            // Same contract lookup as in the request method: materialize once, log and return if
            // absent, and Single throws on duplicate ids.
            var enumerable = contracts as IFapiContract[] ?? contracts.ToArray();
            if (enumerable.All(x => x.Id != Service.Id))
            {
                Log.Message(Service.Name + " not available.");
                return;
            }

            var version = enumerable.Single(x => x.Id == Service.Id).Version;

            switch (version.Major)
            {
                case 2:
                    if (version.Minor == 1)
                    {
                        // Each setting's Value is cast to uint before it is stored. The viewer's
                        // SnapshotLevel setting goes into the DTO's SnapshotLevels property.
                        digitalAssistantContext.SnapshotClasses = (uint)settingsViewer.SelectService<SettingViewer_2_1>().SnapshotClasses.Value;
                        digitalAssistantContext.SnapshotEstimatedSnr = (uint)settingsViewer.SelectService<SettingViewer_2_1>().SnapshotEstimatedSnr.Value;
                        digitalAssistantContext.SnapshotWindActivity = (uint)settingsViewer.SelectService<SettingViewer_2_1>().SnapshotWindActivity.Value;
                        digitalAssistantContext.SnapshotLevels = (uint)settingsViewer.SelectService<SettingViewer_2_1>().SnapshotLevel.Value;
                        return;
                    }

                    break;
                case 5:
                    if (version.Minor == 0)
                    {
                        digitalAssistantContext.SnapshotClasses = (uint)settingsViewer.SelectService<SettingViewer_5_0>().SnapshotClasses.Value;
                        digitalAssistantContext.SnapshotEstimatedSnr = (uint)settingsViewer.SelectService<SettingViewer_5_0>().SnapshotEstimatedSnr.Value;
                        digitalAssistantContext.SnapshotWindActivity = (uint)settingsViewer.SelectService<SettingViewer_5_0>().SnapshotWindActivity.Value;
                        digitalAssistantContext.SnapshotLevels = (uint)settingsViewer.SelectService<SettingViewer_5_0>().SnapshotLevel.Value;
                        return;
                    }

                    if (version.Minor == 2)
                    {
                        digitalAssistantContext.SnapshotClasses = (uint)settingsViewer.SelectService<SettingViewer_5_2>().SnapshotClasses.Value;
                        digitalAssistantContext.SnapshotEstimatedSnr = (uint)settingsViewer.SelectService<SettingViewer_5_2>().SnapshotEstimatedSnr.Value;
                        digitalAssistantContext.SnapshotWindActivity = (uint)settingsViewer.SelectService<SettingViewer_5_2>().SnapshotWindActivity.Value;
                        digitalAssistantContext.SnapshotLevels = (uint)settingsViewer.SelectService<SettingViewer_5_2>().SnapshotLevel.Value;
                        return;
                    }

                    break;
                case 9:
                    if (version.Minor == 0)
                    {
                        digitalAssistantContext.SnapshotClasses = (uint)settingsViewer.SelectService<SettingViewer_9_0>().SnapshotClasses.Value;
                        digitalAssistantContext.SnapshotEstimatedSnr = (uint)settingsViewer.SelectService<SettingViewer_9_0>().SnapshotEstimatedSnr.Value;
                        digitalAssistantContext.SnapshotWindActivity = (uint)settingsViewer.SelectService<SettingViewer_9_0>().SnapshotWindActivity.Value;
                        digitalAssistantContext.SnapshotLevels = (uint)settingsViewer.SelectService<SettingViewer_9_0>().SnapshotLevel.Value;
                        return;
                    }

                    if (version.Minor == 3)
                    {
                        digitalAssistantContext.SnapshotClasses = (uint)settingsViewer.SelectService<SettingViewer_9_3>().SnapshotClasses.Value;
                        digitalAssistantContext.SnapshotEstimatedSnr = (uint)settingsViewer.SelectService<SettingViewer_9_3>().SnapshotEstimatedSnr.Value;
                        digitalAssistantContext.SnapshotWindActivity = (uint)settingsViewer.SelectService<SettingViewer_9_3>().SnapshotWindActivity.Value;
                        digitalAssistantContext.SnapshotLevels = (uint)settingsViewer.SelectService<SettingViewer_9_3>().SnapshotLevel.Value;
                        return;
                    }

                    if (version.Minor == 6)
                    {
                        digitalAssistantContext.SnapshotClasses = (uint)settingsViewer.SelectService<SettingViewer_9_6>().SnapshotClasses.Value;
                        digitalAssistantContext.SnapshotEstimatedSnr = (uint)settingsViewer.SelectService<SettingViewer_9_6>().SnapshotEstimatedSnr.Value;
                        digitalAssistantContext.SnapshotWindActivity = (uint)settingsViewer.SelectService<SettingViewer_9_6>().SnapshotWindActivity.Value;
                        digitalAssistantContext.SnapshotLevels = (uint)settingsViewer.SelectService<SettingViewer_9_6>().SnapshotLevel.Value;
                        return;
                    }

                    break;
            }

            // Any version not matched above reads through the 9.9 viewer, mirroring the request
            // method's fallback.
            digitalAssistantContext.SnapshotClasses = (uint)settingsViewer.SelectService<SettingViewer_9_9>().SnapshotClasses.Value;
            digitalAssistantContext.SnapshotEstimatedSnr = (uint)settingsViewer.SelectService<SettingViewer_9_9>().SnapshotEstimatedSnr.Value;
            digitalAssistantContext.SnapshotWindActivity = (uint)settingsViewer.SelectService<SettingViewer_9_9>().SnapshotWindActivity.Value;
            digitalAssistantContext.SnapshotLevels = (uint)settingsViewer.SelectService<SettingViewer_9_9>().SnapshotLevel.Value;
        }
    }
}
