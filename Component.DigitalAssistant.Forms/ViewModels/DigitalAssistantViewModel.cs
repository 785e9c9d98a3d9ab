/*
 * Holds the chat transcript as an ObservableCollection that the view sees read-only, and serves as
 * the assistant's content handler: the assistant appends messages, suggestions, media cards, the
 * waiting bubble and environment info. The assistant also sets ProcessUserSelection and
 * RevertUserSelection. Picking a suggestion or tapping undo calls these back unless IsBusy is set.
 * Only the latest pick is tracked, in UserSelectedChatElement, and a revert removes elements by
 * comparing their time with the node's process time.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Component.Contracts;
using Component.DigitalAssistant.Chat;
using Component.DigitalAssistant.Facade;
using Component.DigitalAssistant.Forms.Chat;
using Component.DigitalAssistant.Models;
using Component.Domain.Model;
using Environment = Component.Contracts.Models.Environment;

namespace Component.DigitalAssistant.Forms.ViewModels
{
    /// <summary>
    /// Screen model of the chat and its transcript: the assistant appends to it, and it hands the
    /// user's picks and undo back to the assistant.
    /// </summary>
    public class DigitalAssistantViewModel : ViewModelBase, IChatContentHandler
    {
        private readonly IDigitalAssistantAdapter _adapter;
        private readonly ObservableCollection<ChatElement> _chatElements = new ObservableCollection<ChatElement>();
        /// <summary>
        /// One waiting element is reused, so it can be found and removed by reference. The Contains
        /// check keeps it from appearing twice.
        /// </summary>
        private readonly WaitingChatElement _waitingMessage = new WaitingChatElement();
        /// <summary>
        /// Assigned by the assistant through the write-only properties. SelectSuggestion and Undo
        /// call these without a null check, so they must be set before any pick or undo.
        /// </summary>
        private Func<string, Task> _processUserSelection;
        private Func<Task> _revertUserSelection;
        private bool _isBusy;
        private string _style;

        public DigitalAssistantViewModel(IUiThreadService uiThreadService, IDigitalAssistantAdapter adapter)
            : base(uiThreadService)
        {
            _adapter = adapter;
            // The wrapper lets the view observe changes while only this class can modify the
            // collection.
            ChatElementsInHistory = new ReadOnlyObservableCollection<ChatElement>(_chatElements);
        }

        /// <summary>
        /// The app's chat follows Syrora's conventions: errors show an icon in the error style
        /// and start a new transcript.
        /// </summary>
        public Company Company => Company.Syrora;

        public ReadOnlyObservableCollection<ChatElement> ChatElementsInHistory { get; }

        /// <summary>
        /// The newest user bubble. It is cleared on session reset, and on a revert that removes it.
        /// </summary>
        public RevertibleChatElement UserSelectedChatElement { get; private set; }

        public Func<string, Task> ProcessUserSelection { set => _processUserSelection = value; }

        public Func<Task> RevertUserSelection { set => _revertUserSelection = value; }

        public bool LastMessageWasFinal { get; set; }

        /// <summary>
        /// Adds the debug entries to the settings menu.
        /// </summary>
        public bool IsDebugMode { get; set; }

        /// <summary>
        /// True while the assistant processes a step; picks and undo wait until it is done.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            // SetValue notifies only on a real change, so setting IsBusy to true twice raises
            // PropertyChanged once.
            set => SetValue(ref _isBusy, value);
        }

        /// <summary>
        /// The chat's style: mainStyle, optionStyle or exceptionStyle.
        /// </summary>
        public string Style
        {
            get => _style;
            private set => SetValue(ref _style, value);
        }

        public string SettingsText => _adapter.GetLocalizedString(LocalizationKeys.Settings);

        public Task ShowOnboarding() => _adapter.CreateAlert(_adapter.GetLocalizedString(LocalizationKeys.Intro2), _adapter.GetLocalizedString(LocalizationKeys.Intro1));

        public Task AppendWaitingMessage()
        {
            if (!_chatElements.Contains(_waitingMessage))
            {
                _chatElements.Add(_waitingMessage);
            }
            return Task.CompletedTask;
        }

        public Task RemoveWaitingMessage()
        {
            _chatElements.Remove(_waitingMessage);
            return Task.CompletedTask;
        }

        public async Task AppendEnvironmentInfo()
        {
            var environment = await _adapter.GetCurrentEnvironment();
            // Only non-production environments are announced, as "Environment: " followed by the
            // enum name. Production adds nothing.
            if (environment != Environment.Prod)
            {
                _chatElements.Add(new MessageChatElement($"Environment: {environment}"));
            }
        }

        public Task AppendRemoteMessage(MessageDto message) => Append(new MessageChatElement(message.DisplayText, message.DetailText));

        public Task AppendDialogEngineUserInputSuggestionsToChat(SuggestionDto suggestion) => Append(new SuggestionChatElement(suggestion, SelectSuggestion));

        /// <summary>
        /// The Uri is built when the card is tapped, not when it is appended, so a malformed
        /// videoUrl throws only on open.
        /// </summary>
        public Task AppendVideo(string title, string description, string videoUrl, string previewUrl) =>
            Append(new MediaChatElement(title, description, () => _adapter.OpenVideo(new Uri(videoUrl))));

        public Task AppendImage(string contentTitle, string description, string imageUrl) =>
            Append(new MediaChatElement(contentTitle, description, () => _adapter.OpenUri(imageUrl)));

        public Task Append(ChatElement chatElement)
        {
            _chatElements.Add(chatElement);
            return Task.CompletedTask;
        }

        public Task ChangeStyle(string style)
        {
            Style = style;
            return Task.CompletedTask;
        }

        public Task ProcessException() => Append(new MessageChatElement(_adapter.GetLocalizedString(LocalizationKeys.TryAgainLater)));

        public Task ClearActiveSession()
        {
            // This also removes the waiting bubble. Dropping the tracked pick leaves no stale undo
            // target.
            _chatElements.Clear();
            UserSelectedChatElement = null;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Removes every element shown since the node was last processed, the user's pick among
        /// them.
        /// </summary>
        public Task ClearChatElementsUponRevertAction(DigitalAssistantNode node)
        {
            // ToList copies the matches first, because removing from the collection while
            // enumerating it would throw. Every element stamped at or after node.ProcessTime is
            // removed, and earlier ones stay.
            foreach (var chatElement in _chatElements.Where(element => element.Time >= node.ProcessTime).ToList())
            {
                _chatElements.Remove(chatElement);
            }
            // If the pick was among the removed elements, forgetting it keeps a later pick from
            // setting CanRevert on a bubble no longer shown.
            if (!_chatElements.Contains(UserSelectedChatElement))
            {
                UserSelectedChatElement = null;
            }
            return Task.CompletedTask;
        }

        public Task ExecuteOnUiThread(Action action) => UiThreadService.ExecuteOnUiThread(action);

        public Task<bool> CanSendDataCollection() => _adapter.GetConfiguration<bool>(ConfigurationKeys.ShareDataWithHcpConsentGivenConfigurationKey);

        /// <summary>
        /// The picked answer replaces the offered ones as the user's bubble; only the latest pick
        /// can be undone.
        /// </summary>
        private async Task SelectSuggestion(SuggestionChatElement suggestion)
        {
            // A pick made while busy is dropped, not queued, and the offered suggestions stay on
            // screen.
            if (IsBusy)
            {
                return;
            }
            // All offered suggestions go, not only the picked one. ToList is needed for the same
            // enumeration reason as in the revert.
            foreach (var offered in _chatElements.OfType<SuggestionChatElement>().ToList())
            {
                _chatElements.Remove(offered);
            }
            if (UserSelectedChatElement != null)
            {
                // Turning off CanRevert on the previous bubble leaves only the newest pick
                // undoable.
                UserSelectedChatElement.CanRevert = false;
            }
            UserSelectedChatElement = new UserChatElement(suggestion.Text, Undo);
            _chatElements.Add(UserSelectedChatElement);
            // The bubble is added before the assistant is called, so it shows while the text is
            // processed.
            await _processUserSelection(suggestion.Text);
        }

        /// <summary>
        /// Undo while busy does nothing and returns a completed task.
        /// </summary>
        private Task Undo() => IsBusy ? Task.CompletedTask : _revertUserSelection();
    }
}
