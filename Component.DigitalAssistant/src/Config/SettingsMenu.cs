/*
 * Builds the chat's settings action sheet. GetMenuItems yields the items in a fixed order, and the
 * factory turns each item into a labelled entry that shares the restart callback. The adapter then
 * shows the labels under the localised settings title and reports the tapped index back. That
 * index picks the entry whose action runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Component.DigitalAssistant.Facade;
using Component.DigitalAssistant.Models;

namespace Component.DigitalAssistant.Config
{
    /// <summary>
    /// The chat's settings action sheet: consent and restart always, revert once an original
    /// fitting is stored, and the debug entries in debug mode.
    /// </summary>
    public class SettingsMenu
    {
        private readonly IDigitalAssistantAdapter _digitalAssistantAdapter;
        private readonly MenuEntryFactory _menuEntryFactory;
        private readonly Func<Task> _restartConversation;
        private readonly SettingsMenuOptions _options;

        public SettingsMenu(IDigitalAssistantAdapter digitalAssistantAdapter, MenuEntryFactory menuEntryFactory, Func<Task> restartConversation, SettingsMenuOptions options)
        {
            _digitalAssistantAdapter = digitalAssistantAdapter;
            _menuEntryFactory = menuEntryFactory;
            _restartConversation = restartConversation;
            _options = options;
        }

        /// <summary>
        /// Shows the sheet; the chosen entry runs without being awaited.
        /// </summary>
        public void OpenSettingsActionSheet()
        {
            // The entries are materialised into a list so the index the alert reports maps back to
            // the same entry. Consent is always index 0 and RestartChat is always index 1.
            var entries = GetMenuItems().Select(item => _menuEntryFactory.Create(item, _restartConversation)).ToList();
            _digitalAssistantAdapter.ShowActionAlert(
                entries.Select(entry => entry.Label).ToList(),
                index => entries[index].Action(),
                _digitalAssistantAdapter.GetLocalizedString(LocalizationKeys.Settings));
        }

        /// <summary>
        /// This is a lazy iterator, so the yield order here fixes the order of the sheet.
        /// </summary>
        private IEnumerable<MenuItem> GetMenuItems()
        {
            yield return MenuItem.Consent;
            yield return MenuItem.RestartChat;
            // HasFlag tests each flag separately. With both flags set, the sheet lists Consent,
            // RestartChat, RevertChanges and then the five debug items, eight entries in all.
            if (_options.HasFlag(SettingsMenuOptions.AddRevertEntry))
            {
                yield return MenuItem.RevertChanges;
            }
            if (_options.HasFlag(SettingsMenuOptions.AddDebugEntries))
            {
                yield return MenuItem.ResetUsageTracker;
                yield return MenuItem.SwitchEnvironmentDevelopment;
                yield return MenuItem.SwitchEnvironmentStaging;
                yield return MenuItem.SwitchEnvironmentProduction;
                yield return MenuItem.SessionId;
            }
        }
    }
}
