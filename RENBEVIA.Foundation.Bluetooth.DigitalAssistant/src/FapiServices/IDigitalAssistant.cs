using System;
using System.Collections.Generic;
using FapiAccessLayer.Abstractions;
using FapiProtocol.Core.Contracts;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    /// <summary>
    /// Contract for the digital assistant service. Each Add…Request queues reads or writes on a
    /// generator, and the matching Get…Result or Add…Result reads the answers from a setting
    /// viewer. Because a result is only meaningful after its request has been executed, the two
    /// calls come in pairs.
    /// </summary>
    internal interface IDigitalAssistant
    {
        /// <summary>
        /// Adds the context information request
        /// </summary>
        /// <param name="contracts">The contracts</param>
        /// <param name="fapiRequestGenerator">The fapi request generator</param>
        void AddContextInformationRequest(
            IEnumerable<IFapiContract> contracts,
            IFapiRequestGenerator fapiRequestGenerator);

        /// <summary>
        /// Updates the digital assistant context
        /// </summary>
        /// <param name="contracts">The contracts</param>
        /// <param name="settingsViewer">The setting viewer</param>
        /// <param name="digitalAssistantContext">The digital assistant context</param>
        void AddContextInformationResult(
            IEnumerable<IFapiContract> contracts,
            IFapiSettingViewer settingsViewer,
            DigitalAssistantContextInformationDto digitalAssistantContext);

        /// <summary>
        /// Sends a request for ID.
        /// </summary>
        /// <param name="contracts">Interface</param>
        /// <param name="fapiRequestGenerator">fapi request data type</param>
        void AddIdRequest(IEnumerable<IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator);

        /// <summary>
        /// Sends result for ID.
        /// </summary>
        /// <param name="contracts">Interface</param>
        /// <param name="settingsViewer">Interface</param>
        /// <returns>The id</returns>
        Guid GetIdResult(IEnumerable<IFapiContract> contracts, IFapiSettingViewer settingsViewer);

        /// <summary>
        /// Sends a request for IsEnabled (fapi service availability in ha).
        /// </summary>
        /// <param name="contracts">Interface</param>
        /// <param name="fapiRequestGenerator">fapi request data type</param>
        void AddIsEnabledRequest(IEnumerable<IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator);

        /// <summary>
        /// Sends result for IsEnabled (fapi service availability in ha).
        /// </summary>
        /// <param name="contracts">Interface</param>
        /// <param name="settingsViewer">Interface</param>
        /// <returns>The IsEnabled result</returns>
        bool GetIsEnabledResult(IEnumerable<IFapiContract> contracts, IFapiSettingViewer settingsViewer);

        /// <summary>
        /// Sends a request for IsAvailable (da service availability in ha).
        /// </summary>
        /// <param name="contracts">Interface</param>
        /// <param name="fapiRequestGenerator">fapi request data type</param>
        void AddIsAvailableRequest(IEnumerable<IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator);

        /// <summary>
        /// Sends result for IsAvailable (da service availability in ha).
        /// </summary>
        /// <param name="contracts">Interface</param>
        /// <param name="settingsViewer">Interface</param>
        /// <returns>The IsAvailable result</returns>
        bool GetIsAvailableResult(IEnumerable<IFapiContract> contracts, IFapiSettingViewer settingsViewer);

        /// <summary>
        /// Sends a request representing a read access to WasChanged settings.
        /// </summary>
        /// <param name="contracts">Interface</param>
        /// <param name="fapiRequestGenerator">fapi request data type</param>
        void AddWasChangedReadRequest(IEnumerable<IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator);

        /// <summary>
        /// Sends a request representing a write access to WasChanged settings.
        /// </summary>
        /// <param name="isDigitalAssistantSettingsChanged">isDigitalAssistantSettingsChanged</param>
        /// <param name="contracts">Interface</param>
        /// <param name="fapiRequestGenerator">fapi request data type</param>
        void AddWasChangedWriteRequest(
            bool isDigitalAssistantSettingsChanged,
            IEnumerable<IFapiContract> contracts,
            IFapiRequestGenerator fapiRequestGenerator);

        /// <summary>
        /// Sends result for WasChanged settings.
        /// </summary>
        /// <param name="contracts">Interface</param>
        /// <param name="settingsViewer">Interface</param>
        /// <returns>The WasChanged result</returns>
        bool GetWasChangedResult(IEnumerable<IFapiContract> contracts, IFapiSettingViewer settingsViewer);
    }
}
