/*
 * Turns each settings menu item into a label and an action that runs only when it is invoked.
 * Consent opens a view. The restart and environment items use the caller's restartConversation
 * callback. The revert item asks for confirmation, then checks the connection, then looks up the
 * stored original fitting for the connected hearing aids before it writes that fitting back and
 * tracks the result. The debug items reset usage tracking or show the session id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using Component.DigitalAssistant.Chat;
using Component.DigitalAssistant.Facade;
using Component.DigitalAssistant.Models;
using Component.DigitalAssistant.Utility;
using Component.DigitalAssistant.Utils;
using Component.DigitalAssistant.Wrapper.Adapter;
using Environment = Component.Contracts.Models.Environment;

namespace Component.DigitalAssistant.Config
{
    /// <summary>
    /// Makes the label and the action of each settings menu entry.
    /// </summary>
    public class MenuEntryFactory
    {
        /// <summary>
        /// Configuration key of a dictionary of original fittings, keyed by the hearing aids'
        /// assistant id. This class only reads it.
        /// </summary>
        private const string OriginalFittingSettingsKey = "originalFittingSettings";

        private readonly IDigitalAssistantAdapter _digitalAssistantAdapter;
        private readonly IHearingSystemAdapter _hearingSystemAdapter;
        private readonly IDigitalAssistantUsageTracker _usageTracker;
        private readonly IDataTrackingService _dataTrackingService;
        private readonly ILogAdapter _logAdapter;

        public MenuEntryFactory(IDigitalAssistantAdapter digitalAssistantAdapter, IHearingSystemAdapter hearingSystemAdapter, IDigitalAssistantUsageTracker usageTracker,
            IDataTrackingService dataTrackingService, IChatContentHandler chatContentHandler, ILogAdapter logAdapter)
        {
            _digitalAssistantAdapter = digitalAssistantAdapter;
            _hearingSystemAdapter = hearingSystemAdapter;
            _usageTracker = usageTracker;
            _dataTrackingService = dataTrackingService;
            _logAdapter = logAdapter;
        }

        /// <summary>
        /// Debug entries are labelled in plain English; the others are localised.
        /// </summary>
        public (string Label, Func<Task> Action) Create(MenuItem menuItem, Func<Task> restartConversation)
        {
            // Items that no case handles throw ArgumentOutOfRangeException when the menu is built,
            // not when an entry is picked.
            switch (menuItem)
            {
                case MenuItem.Consent:
                    return (Localize(LocalizationKeys.Consent), () => _digitalAssistantAdapter.ShowView(View.Consent));
                case MenuItem.RestartChat:
                    return (Localize(LocalizationKeys.RestartChat), () => RestartChat(restartConversation));
                case MenuItem.RevertChanges:
                    return (Localize(LocalizationKeys.RevertChanges), RevertChanges);
                case MenuItem.ResetUsageTracker:
                    // The tracker's Reset method group is the action itself, so it gets no
                    // confirmation and no restart.
                    return ("Reset usage tracker", _usageTracker.Reset);
                case MenuItem.SwitchEnvironmentDevelopment:
                    return ("Environment: Development", () => SwitchEnvironment(Environment.Dev, restartConversation));
                case MenuItem.SwitchEnvironmentStaging:
                    return ("Environment: Staging", () => SwitchEnvironment(Environment.Stage, restartConversation));
                case MenuItem.SwitchEnvironmentProduction:
                    return ("Environment: Production", () => SwitchEnvironment(Environment.Prod, restartConversation));
                case MenuItem.SessionId:
                    return ("Session id", () => _digitalAssistantAdapter.CreateAlert(_digitalAssistantAdapter.GetSessionId(), "Session id"));
                default:
                    throw new ArgumentOutOfRangeException(nameof(menuItem), menuItem, "No settings entry for this item.");
            }
        }

        /// <summary>
        /// The conversation restarts only when the two-button alert returns true. Any other answer
        /// leaves the chat as it is.
        /// </summary>
        private async Task RestartChat(Func<Task> restartConversation)
        {
            if (await _digitalAssistantAdapter.CreateAlert(Localize(LocalizationKeys.RestartChatInformation), Localize(LocalizationKeys.NewChatTitle),
                    Localize(LocalizationKeys.RestartChat), Localize(LocalizationKeys.Cancel)))
            {
                await restartConversation();
            }
        }

        /// <summary>
        /// The new environment is set and awaited before the restart, so the restarted conversation
        /// runs against it.
        /// </summary>
        private async Task SwitchEnvironment(Environment environment, Func<Task> restartConversation)
        {
            await _digitalAssistantAdapter.SetCurrentEnvironment(environment);
            await restartConversation();
        }

        /// <summary>
        /// Writes the stored original fitting back to the hearing aids, after the user confirmed,
        /// and only to the hearing aids it was taken from.
        /// </summary>
        private async Task RevertChanges()
        {
            // Declining returns before the connection is checked or anything is read.
            if (!await _digitalAssistantAdapter.CreateAlert(Localize(LocalizationKeys.TitleConfirmReset), Localize(LocalizationKeys.RevertChanges),
                    Localize(LocalizationKeys.Ok), Localize(LocalizationKeys.Cancel)))
            {
                return;
            }
            if (!_hearingSystemAdapter.IsConnected)
            {
                await _digitalAssistantAdapter.CreateAlert(Localize(LocalizationKeys.DeviceNotConnected));
                return;
            }

            try
            {
                // A missing id, a missing dictionary or an id with no entry all lead to the same
                // alert. For example, if fittings are stored for "A" and "B" and the connected
                // aids report "C", nothing is written.
                var digitalAssistantGuid = await _hearingSystemAdapter.GetDigitalAssistantGuidAsync();
                var originalFittingSettings = await _digitalAssistantAdapter.GetConfiguration<Dictionary<string, OriginalFittingSetting>>(OriginalFittingSettingsKey);
                if (digitalAssistantGuid == null || originalFittingSettings == null || !originalFittingSettings.TryGetValue(digitalAssistantGuid, out var originalFittingSetting))
                {
                    await _digitalAssistantAdapter.CreateAlert(Localize(LocalizationKeys.RevertChangesWrongHi));
                    return;
                }

                // The dialog task is started but not awaited yet, so it runs while the settings
                // are written. Awaiting it afterwards means the method finishes only when both the
                // writes and the dialog are done.
                var programUpdateDialog = _digitalAssistantAdapter.ShowAutoTimeoutDialogAsync(Localize(LocalizationKeys.ProgramUpdateStarted),
                    Localize(LocalizationKeys.ProgramUpdateTitle), "SettingsReverted.svg", TimeSpan.FromSeconds(2));
                // The && stops early: if writing the settings returns false, the changed flag is
                // not reset and reverted is false.
                var reverted = await _hearingSystemAdapter.SetDigitalAssistantActorSettingsAsync(originalFittingSetting.ActorSettings)
                               && await _hearingSystemAdapter.ResetDigitalAssistantWasChangedAsync();
                await programUpdateDialog;
                if (!reverted)
                {
                    await _digitalAssistantAdapter.CreateAlert(Localize(LocalizationKeys.RevertSettingsFailed));
                    return;
                }
                // The revert is tracked only after both hearing-aid steps return true.
                await _dataTrackingService.TrackEvent(new DataTrackingEvent(DataTrackingEvents.DigitalAssistant).Add(DataTrackingFieldNames.RevertToHcpSettings, true));
            }
            catch (Exception e)
            {
                // An exception from reading the id or the configuration, from writing, or from
                // tracking is logged and then shown with the same alert as a false result.
                _logAdapter.Exception(e);
                await _digitalAssistantAdapter.CreateAlert(Localize(LocalizationKeys.RevertSettingsFailed));
            }
        }

        /// <summary>
        /// Every localised label and alert text comes from the adapter's string lookup.
        /// </summary>
        private string Localize(string localizationKey) => _digitalAssistantAdapter.GetLocalizedString(localizationKey);
    }
}
