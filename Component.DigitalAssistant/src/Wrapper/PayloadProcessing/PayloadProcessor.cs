/*
 * Applies a chatbot response payload to the hearing system and then saves its backend state
 * through the adapter. A null payload skips all hearing system writes and saves a null state.
 * ApplyNewPayloadSettings returns early when the payload has no new settings. Otherwise it resets
 * the user-configurable features, writes actor settings built from the payload's offsets and
 * strengths, and sets a configuration flag when the hearing system adapter reports a change. Any
 * failure propagates, so the backend state of a failed payload is never saved.
 */
using System;
using System.Threading.Tasks;
using Component.DigitalAssistant.Constants;
using Component.DigitalAssistant.Facade;
using Component.DigitalAssistant.Models;
using Component.DigitalAssistant.Utils;
using Component.DigitalAssistant.Wrapper.Adapter;

namespace Component.DigitalAssistant.Wrapper.PayloadProcessing
{
    public class PayloadProcessor
    {
        private readonly ILogAdapter _logger;
        private readonly IHearingSystemAdapter _hearingSystemAdapter;
        private readonly IDigitalAssistantAdapter _digitalAssistantAdapter;

        public PayloadProcessor(ILogAdapter logger, IHearingSystemAdapter hearingSystemAdapter, IDigitalAssistantAdapter digitalAssistantAdapter)
        {
            _logger = logger;
            _hearingSystemAdapter = hearingSystemAdapter;
            _digitalAssistantAdapter = digitalAssistantAdapter;
        }

        public virtual async Task ProcessResponsePayload(ResponsePayload responsePayload)
        {
            if (responsePayload == null)
            {
                _logger.DebugMessage("Skipping update of hearing system as no payload settings are provided.");
                await _digitalAssistantAdapter.SaveChatbotBackendState(null);
            }
            else
            {
                // Times both the write and the save. The logger is disposed even when applying
                // throws, so a failed attempt still logs a duration, while the save is skipped.
                using (new PerformanceLogger(_logger, PerformanceLogger.WriteToHearingInstrument))
                {
                    await ApplyNewPayloadSettings(responsePayload);
                    await _digitalAssistantAdapter.SaveChatbotBackendState(responsePayload.BackendState);
                }
            }
        }

        public virtual async Task ApplyNewPayloadSettings(ResponsePayload payload)
        {
            if (!payload.HasNewSettings())
            {
                return;
            }
            _logger.DebugMessage("Updating hearing system with new payload settings...");
            // Runs before the new actor settings are written, so they land on the reset state. It
            // sits outside the try, so its exceptions propagate without the custom log entry
            // below.
            await _hearingSystemAdapter.ResetUserConfigurableFeaturesToDefaultAsync();

            try
            {
                var daActorSettings = new ActorSettings()
                {
                    CBFS_GainOffsets = payload.OffsetGain,
                    CBFS_CR1Offsets = payload.OffsetCr1,
                    CBFS_CR2Offsets = payload.OffsetCr2,
                    OwnVoiceStrength = payload.OwnVoiceStrength,
                    NaturalFocusStrength = payload.NaturalFocusStrength,
                    Sbss = payload.Sbss
                };

                await _hearingSystemAdapter.SetDigitalAssistantActorSettingsAsync(daActorSettings);

                // The flag is only ever set to true here, never cleared.
                if (await _hearingSystemAdapter.SetDigitalAssistantWasChangedAsync())
                {
                    await _digitalAssistantAdapter.SetConfiguration<bool>(Constants.ConfigurationKeys.IsDaSettingsChangedForTheFirstTime, true);
                }
            }
            catch (Exception ex)
            {
                var properties = new System.Collections.Generic.Dictionary<string, string>() { { "CustomMessage", "Failed to apply new payload settings. Error: " + ex.Message } };
                _logger.Exception(ex, properties);
                // Rethrowing with throw keeps the original stack trace and stops
                // ProcessResponsePayload from saving the backend state.
                throw;
            }
            _logger.DebugMessage("Finished updating hearing system with new payload settings.");
        }
    }
}
