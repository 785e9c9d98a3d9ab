/*
 * Runs digital-assistant queries and commands against one side of a hearing system over FAPI.
 * Every public method first passes SanityCheck, then fetches that side's FAPI contracts and asks
 * an injected request builder to build a request from them. It writes the request through the
 * hearing system and, for reads, hands the same request object to the builder's response decoder.
 * Reads and commands go through WriteFapiRequestAsync, which turns a failed write into an
 * exception. The changed-flag writes call WriteDataAsync directly and report failure as false
 * instead. The builders and factories are shared fields, and the class keeps no per-call state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Component.DigitalAssistant.Models;
using FapiProtocol.Core.Contracts;
using FapiProtocol.Core.Models;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Exceptions;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Requests.Availability;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Requests.HiTypeIdentifier;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Requests.UserConfigurableFeatures;
using RENBEVIA.Foundation.Logger;
using RENBEVIA.Foundation.Shared.Abstractions.Exceptions;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using Exception = System.Exception;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant
{
    internal class DigitalAssistantExtension : IDigitalAssistantExtension
    {
        /// <summary>
        /// The generator factory is handed to builders when they create requests, and the viewer
        /// factory when they decode responses. Each method passes the right one together with the
        /// contracts for the side in use.
        /// </summary>
        private readonly IFapiRequestGeneratorFactory _fapiRequestGeneratorFactory;
        private readonly IFapiSettingViewerFactory _fapiSettingsViewerFactory;
        private readonly IContextInformationRequest _contextInformationRequest;
        private readonly IGetIdRequest _getIdRequest;
        private readonly IGetStreamingStatusRequest _getStreamingStatusRequest;
        private readonly IIsAvailableRequest _isAvailableRequest;
        private readonly IIsEnabledRequest _isEnabledRequest;
        private readonly IWasChangedRequest _wasChangedRequest;
        private readonly IResetUserConfigurableFeaturesRequest _resetUserConfigurableFeaturesRequest;
        private readonly Requests.ActorSettings.IActorSettingsRequest _actorSettingsRequest;
        private readonly Requests.HiTypeIdentifier.IHiTypeRequest _hiTypeRequest;
        /// <summary>
        /// Every FAPI call, contract lookup, side check and log label goes through this object.
        /// SanityCheck rejects a null value before any of these are used.
        /// </summary>
        private readonly IHearingSystem _hearingSystem;

        public DigitalAssistantExtension(
            IHearingSystem hearingSystem,
            IFapiRequestGeneratorFactory fapiRequestGeneratorFactory,
            IFapiSettingViewerFactory fapiSettingsViewerFactory,
            IContextInformationRequest contextInformationRequest,
            IGetIdRequest getIdRequest,
            IGetStreamingStatusRequest getStreamingStatusRequest,
            IIsAvailableRequest isAvailableRequest,
            IIsEnabledRequest isEnabledRequest,
            IWasChangedRequest wasChangedRequest,
            IResetUserConfigurableFeaturesRequest resetUserConfigurableFeaturesRequest,
            Requests.ActorSettings.IActorSettingsRequest actorSettingsRequest,
            IHiTypeRequest hiTypeRequest)
        {
            _fapiRequestGeneratorFactory = fapiRequestGeneratorFactory;
            _fapiSettingsViewerFactory = fapiSettingsViewerFactory;
            _contextInformationRequest = contextInformationRequest;
            _getIdRequest = getIdRequest;
            _getStreamingStatusRequest = getStreamingStatusRequest;
            _isAvailableRequest = isAvailableRequest;
            _isEnabledRequest = isEnabledRequest;
            _wasChangedRequest = wasChangedRequest;
            _resetUserConfigurableFeaturesRequest = resetUserConfigurableFeaturesRequest;
            _actorSettingsRequest = actorSettingsRequest;
            _hiTypeRequest = hiTypeRequest;
            _hearingSystem = hearingSystem;
        }

        /// <summary>
        /// programId is given both to the builder and to the decoder, so the request and its
        /// decoding refer to the same program.
        /// </summary>
        public async Task<DigitalAssistantContextInformationDto> GetContextInformationAsync(Side side, int programId, CancellationToken cancellationToken)
        {
            // Runs before contracts are fetched or anything is written, so an invalid, unsupported
            // or disconnected side throws before any request is sent.
            SanityCheck(side);

            // Contracts are fetched on every call for the given side, so the request is always
            // built against the contracts of the side being addressed.
            var fapiContracts = await _hearingSystem.Fapi().GetContractsAsync(side, cancellationToken);

            Log.Message("Getting Context Information.", _hearingSystem.ToString(side), LogChannels.DA);
            var fapiRequest = _contextInformationRequest.GetRequest(fapiContracts, _fapiRequestGeneratorFactory, programId);

            // The bool is ignored because WriteFapiRequestAsync can only return true; a false
            // write throws here and decoding never runs.
            await WriteFapiRequestAsync(side, fapiRequest, cancellationToken);

            // The decoder gets the same request instance that was just written, so this call must
            // follow the awaited write.
            var output = _contextInformationRequest.GetResponse(fapiContracts, _fapiSettingsViewerFactory, fapiRequest, programId);

            Log.Message($"Got Context Information : {output}", _hearingSystem.ToString(side), LogChannels.DA);

            return output;
        }

        /// <summary>
        /// The true or false comes from the decoder; a failed write surfaces as an exception, never
        /// as false.
        /// </summary>
        public async Task<bool> IsAvailableAsync(Side side, CancellationToken cancellationToken)
        {
            SanityCheck(side);

            var fapiContracts = await _hearingSystem.Fapi().GetContractsAsync(side, cancellationToken);

            Log.Message("Checking whether DA is available.", _hearingSystem.ToString(side), LogChannels.DA);

            var fapiRequest = _isAvailableRequest.GetRequest(fapiContracts, _fapiRequestGeneratorFactory);

            await WriteFapiRequestAsync(side, fapiRequest, cancellationToken);

            var output = _isAvailableRequest.GetResponse(fapiContracts, _fapiSettingsViewerFactory, fapiRequest);

            Log.Message($"DA is available : {output}", _hearingSystem.ToString(side), LogChannels.DA);
            return output;
        }

        public async Task<bool> IsEnabledAsync(Side side, CancellationToken cancellationToken)
        {
            SanityCheck(side);

            var fapiContracts = await _hearingSystem.Fapi().GetContractsAsync(side, cancellationToken);

            Log.Message("Checking whether DA is enabled.", _hearingSystem.ToString(side), LogChannels.DA);

            var fapiRequest = _isEnabledRequest.GetRequest(fapiContracts, _fapiRequestGeneratorFactory);

            await WriteFapiRequestAsync(side, fapiRequest, cancellationToken);

            var output = _isEnabledRequest.GetResponse(fapiContracts, _fapiSettingsViewerFactory, fapiRequest);

            Log.Message($"DA is enabled: {output}", _hearingSystem.ToString(side), LogChannels.DA);
            return output;
        }

        public async Task<Guid> GetIdAsync(Side side, CancellationToken cancellationToken)
        {
            SanityCheck(side);

            var fapiContracts = await _hearingSystem.Fapi().GetContractsAsync(side, cancellationToken);

            Log.Message("Getting Id.", _hearingSystem.ToString(side), LogChannels.DA);

            var fapiRequest = _getIdRequest.GetRequest(fapiContracts, _fapiRequestGeneratorFactory);

            await WriteFapiRequestAsync(side, fapiRequest, cancellationToken);

            var output = _getIdRequest.GetResponse(fapiContracts, _fapiSettingsViewerFactory, fapiRequest);

            Log.Message($"Got Id : {output}", _hearingSystem.ToString(side), LogChannels.DA);

            return output;
        }

        /// <summary>
        /// Returns true only when the flag reads back false and this call then writes true
        /// successfully. Example: read false and the write succeeds, so the result is true. Read
        /// true, so nothing is written and the result is false. Read false but the write fails, so
        /// the result is false rather than an exception.
        /// </summary>
        public async Task<bool> WasChangedAsync(Side side, CancellationToken cancellationToken)
        {
            SanityCheck(side);

            var wasDigitalAssistantSettingsChangedUpdated = false;

            var fapiContracts = await _hearingSystem.Fapi().GetContractsAsync(side, cancellationToken);

            Log.Message("Reading DigitalAssistantSettingsChanged.", _hearingSystem.ToString(side), LogChannels.DA);
            var getRequest = _wasChangedRequest.GetReadRequest(fapiContracts, _fapiRequestGeneratorFactory);
            // A failed read throws here, so the write below never runs on a flag that was not
            // read.
            await WriteFapiRequestAsync(side, getRequest, cancellationToken);

            var output = _wasChangedRequest.GetResponse(fapiContracts, _fapiSettingsViewerFactory, getRequest);
            Log.Message($"Read DigitalAssistantSettingsChanged: {output}", _hearingSystem.ToString(side), LogChannels.DA);

            if (output == false)
            {
                Log.Message("Setting DigitalAssistantSettingsChanged to true.", _hearingSystem.ToString(side), LogChannels.DA);
                var setRequest = _wasChangedRequest.GetWriteRequest(true, fapiContracts, _fapiRequestGeneratorFactory);
                // Written with WriteDataAsync directly, not through WriteFapiRequestAsync, so a
                // failed write becomes the false return value instead of an exception.
                wasDigitalAssistantSettingsChangedUpdated = await _hearingSystem.Fapi().WriteDataAsync(side, setRequest, cancellationToken);
            }


            return wasDigitalAssistantSettingsChangedUpdated;
        }

        /// <summary>
        /// Writes false without reading the flag first. The result is the raw WriteDataAsync value,
        /// so a failed write comes back as false and does not throw.
        /// </summary>
        public async Task<bool> ResetChangedAsync(Side side, CancellationToken cancellationToken)
        {
            SanityCheck(side);

            var fapiContracts = await _hearingSystem.Fapi().GetContractsAsync(side, cancellationToken);

            Log.Message("Resetting WasDigitalAssistantSettingsChanged.", _hearingSystem.ToString(side), LogChannels.DA);

            var setRequest = _wasChangedRequest.GetWriteRequest(false, fapiContracts, _fapiRequestGeneratorFactory);

            return await _hearingSystem.Fapi().WriteDataAsync(side, setRequest, cancellationToken);
        }

        /// <summary>
        /// actorSettings goes straight to the builder, which encodes it into the request for this
        /// side; nothing is read back.
        /// </summary>
        public async Task<bool> SetActorSettingsAsync(ActorSettings actorSettings, Side side, CancellationToken cancellationToken)
        {
            SanityCheck(side);

            var fapiContracts = await _hearingSystem.Fapi().GetContractsAsync(side, cancellationToken);

            Log.Message("Setting actor settings.", _hearingSystem.ToString(side), LogChannels.DA);
            var fapiRequest = _actorSettingsRequest.GetRequest(actorSettings, fapiContracts, _fapiRequestGeneratorFactory);

            // result can only be true here, since WriteFapiRequestAsync throws on false; both the
            // log line and the return value reflect that.
            var result = await WriteFapiRequestAsync(side, fapiRequest, cancellationToken);
            Log.Message($"Set actor settings : {result}", _hearingSystem.ToString(side), LogChannels.DA);
            return result;
        }

        public async Task<bool> ResetUserConfigurableFeatureAsync(Side side, CancellationToken cancellationToken)
        {
            SanityCheck(side);

            var fapiContracts = await _hearingSystem.Fapi().GetContractsAsync(side, cancellationToken);

            Log.Message("Resetting user configurable features.", _hearingSystem.ToString(side), LogChannels.DA);
            var fapiRequest = _resetUserConfigurableFeaturesRequest.GetRequest(fapiContracts, _fapiRequestGeneratorFactory);

            // As with actor settings, a failed reset throws rather than returning false.
            var result = await WriteFapiRequestAsync(side, fapiRequest, cancellationToken);
            Log.Message($"Reset user configurable features: {result}", _hearingSystem.ToString(side), LogChannels.DA);
            return result;
        }

        public async Task<HearingInstrumentTypeIdentifierDto> GetHiTypeAsync(Side side, CancellationToken cancellationToken)
        {
            SanityCheck(side);

            var fapiContracts = await _hearingSystem.Fapi().GetContractsAsync(side, cancellationToken);

            Log.Message("Getting hi type.", _hearingSystem.ToString(side), LogChannels.DA);

            var fapiRequest = _hiTypeRequest.GetRequest(fapiContracts, _fapiRequestGeneratorFactory);

            await WriteFapiRequestAsync(side, fapiRequest, cancellationToken);

            var output = _hiTypeRequest.GetResponse(fapiContracts, _fapiSettingsViewerFactory, fapiRequest);

            Log.Message($"Got hi type: {output}", _hearingSystem.ToString(side), LogChannels.DA);

            return output;
        }

        /// <summary>
        /// The tuple's IsStreaming comes from the response decoder, so a successful write can still
        /// yield IsStreaming false when the device gives no usable source.
        /// </summary>
        public async Task<(bool IsStreaming, ActiveStreamedSource ActiveStreamedSource)> GetStreamingStatusAsync(Side side, CancellationToken cancellationToken)
        {
            SanityCheck(side);

            var fapiContracts = await _hearingSystem.Fapi().GetContractsAsync(side, cancellationToken);

            Log.Message("Getting streaming status.", _hearingSystem.ToString(side), LogChannels.DA);
            var fapiRequest = _getStreamingStatusRequest.GetRequest(fapiContracts, _fapiRequestGeneratorFactory);

            await WriteFapiRequestAsync(side, fapiRequest, cancellationToken);

            var output = _getStreamingStatusRequest.GetResponse(fapiContracts, _fapiSettingsViewerFactory, fapiRequest);
            Log.Message($"Got streaming status: {output}", _hearingSystem.ToString(side), LogChannels.DA);

            return output;
        }

        /// <summary>
        /// Checks run in this order and the first one that fails throws. An Unspecified side is
        /// rejected before the hearing system is touched. The next checks are a null hearing
        /// system, a side the system lacks, a side without FAPI support, and finally a side that is
        /// not Connected. Any connection status other than Connected raises
        /// HearingAidNotConnectedException.
        /// </summary>
        private void SanityCheck(Side side)
        {
            if (side == Side.Unspecified)
            {
                throw new InvalidSideException(side);
            }

            if (_hearingSystem == null)
            {
                throw new OperationNotSupportedException("_hearingSystem is null.");
            }

            if (!_hearingSystem.HasSide(side))
            {
                throw new OperationNotSupportedException($"{side} is not found.");
            }

            if (!_hearingSystem.Fapi().IsSupported(side))
            {
                throw new OperationNotSupportedException($"{side} does not supported by Fapi.");
            }

            if (_hearingSystem.DeviceState().GetConnectionStatus(side) != Bluetooth.Abstractions.Models.ConnectionStatus.Connected)
            {
                throw new HearingAidNotConnectedException(side);
            }
        }

        /// <summary>
        /// Awaits the write and throws System.Exception, as the alias at the top fixes, when the
        /// write reports false, so any value this method returns is true. The message includes
        /// request?.GetErrorCode(); with a null request, that part of the message carries no code.
        /// </summary>
        private async Task<bool> WriteFapiRequestAsync(Side side, DORVINIX.SAT.Fitting.DeviceAccess.FapiFramework.Contracts.FapiRequest request, CancellationToken cancellationToken)
        {
            var result = await _hearingSystem.Fapi().WriteDataAsync(side, request, cancellationToken);
            if (!result)
            {
                throw new Exception($"Error occurred while handling FAPI request, error code - {request?.GetErrorCode()}");
            }

            return result;
        }
    }
}
