/*
 * Hands out one digital assistant extension per hearing system and caches it until that system is
 * deselected. The factory receives the shared request and response helpers once and passes the
 * same instances into every DigitalAssistantExtension it creates. GetExtension returns the cached
 * extension when one exists. Otherwise it builds one, subscribes to the hearing system's
 * SelectionStatusChanged event and stores the pair. When that event reports Deselected, the entry
 * is removed and the handler unsubscribed, so the next GetExtension call for that system builds a
 * fresh extension.
 */
using System.Collections.Generic;
using FapiProtocol.Core.Contracts;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Requests.Availability;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Requests.UserConfigurableFeatures;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Requests.ActorSettings;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Requests.HiTypeIdentifier;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant
{
    internal class DigitalAssistantExtensionFactory : IExtensionFactory<IDigitalAssistantExtension>
    {
        private readonly IFapiRequestGeneratorFactory _fapiRequestGeneratorFactory;
        private readonly IFapiSettingViewerFactory _fapiSettingsViewerFactory;
        private readonly IContextInformationRequest _contextInformationRequest;
        private readonly IGetIdRequest _getIdRequest;
        private readonly IGetStreamingStatusRequest _getStreamingStatusRequest;
        private readonly IIsAvailableRequest _isAvailableRequest;
        private readonly IIsEnabledRequest _isEnabledRequest;
        private readonly IWasChangedRequest _wasChangedRequest;
        private readonly IResetUserConfigurableFeaturesRequest _resetUserConfigurableFeaturesRequest;
        private readonly IActorSettingsRequest _actorSettingsRequest;
        private readonly IHiTypeRequest _hiTypeRequest;
        /// <summary>
        /// The cache of live extensions, keyed by hearing system using the key's own equality.
        /// Entries are added only by GetExtension and removed only by the deselection handler.
        /// </summary>
        internal readonly Dictionary<IHearingSystem, IDigitalAssistantExtension> Extensions = new Dictionary<IHearingSystem, IDigitalAssistantExtension>();

        public DigitalAssistantExtensionFactory(IFapiRequestGeneratorFactory fapiRequestGeneratorFactory,
            IFapiSettingViewerFactory fapiSettingsViewerFactory,
            IContextInformationRequest contextInformationRequest,
            IGetIdRequest getIdRequest,
            IGetStreamingStatusRequest getStreamingStatusRequest,
            IIsAvailableRequest isAvailableRequest,
            IIsEnabledRequest isEnabledRequest,
            IWasChangedRequest wasChangedRequest,
            IResetUserConfigurableFeaturesRequest resetUserConfigurableFeaturesRequest,
            IActorSettingsRequest actorSettingsRequest,
            IHiTypeRequest hiTypeRequest)
        {
            _fapiRequestGeneratorFactory = fapiRequestGeneratorFactory;
            _fapiSettingsViewerFactory = fapiSettingsViewerFactory;
            _contextInformationRequest = contextInformationRequest;
            _getIdRequest = getIdRequest;
            _getStreamingStatusRequest = getStreamingStatusRequest;
            _getStreamingStatusRequest = getStreamingStatusRequest;
            _isAvailableRequest = isAvailableRequest;
            _isEnabledRequest = isEnabledRequest;
            _wasChangedRequest = wasChangedRequest;
            _resetUserConfigurableFeaturesRequest = resetUserConfigurableFeaturesRequest;
            _actorSettingsRequest = actorSettingsRequest;
            _hiTypeRequest = hiTypeRequest;
        }

        /// <summary>
        /// For a system already in the cache, returns the stored extension without creating
        /// anything or subscribing again. Otherwise it creates, registers and returns a new one, so
        /// repeated calls give the same instance until deselection.
        /// </summary>
        public IDigitalAssistantExtension GetExtension(IHearingSystem hearingSystem, params object[] arguments)
        {
            if (Extensions.ContainsKey(hearingSystem))
            {
                return Extensions[hearingSystem];
            }

            var newDigitalAssistantExtension = new DigitalAssistantExtension(hearingSystem,
                _fapiRequestGeneratorFactory,
                _fapiSettingsViewerFactory,
                _contextInformationRequest,
                _getIdRequest,
                _getStreamingStatusRequest,
                _isAvailableRequest,
                _isEnabledRequest,
                _wasChangedRequest,
                _resetUserConfigurableFeaturesRequest,
                _actorSettingsRequest,
                _hiTypeRequest);

            // The event subscription is made only on this creation path. Because a cached system
            // returns early above, each cached entry has exactly one handler attached, and the
            // handler is what later evicts it.
            hearingSystem.SelectionStatusChanged += HearingSystemSelectionStatusChanged;
            Extensions.Add(hearingSystem, newDigitalAssistantExtension);
            return newDigitalAssistantExtension;
        }

        /// <summary>
        /// Evicts a hearing system's extension once that system reports being deselected.
        /// </summary>
        private void HearingSystemSelectionStatusChanged(object sender, SelectionStatus e)
        {
            // Only Deselected evicts. Every other status keeps the cached extension.
            if (e != SelectionStatus.Deselected)
            {
                return;
            }

            // A sender that is not an IHearingSystem is ignored. Remove does nothing if the key is
            // already gone, and unsubscribing afterwards keeps a deselected system from calling
            // back into this factory.
            if (sender is IHearingSystem hearingSystem)
            {
                Extensions.Remove(hearingSystem);
                hearingSystem.SelectionStatusChanged -= HearingSystemSelectionStatusChanged;
            }
        }
    }
}
