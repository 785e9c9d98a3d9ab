namespace Component.DigitalAssistant.Chat
{
    using System;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using Component.DigitalAssistant.Models;
    using Component.Domain.Model;

    /// <summary>
    /// The chat transcript: what the assistant appends to it, and the user's selections and undo
    /// that it hands back to the assistant.
    /// </summary>
    public interface IChatContentHandler
    {
        Company Company { get; }

        ReadOnlyObservableCollection<ChatElement> ChatElementsInHistory { get; }

        /// <summary>
        /// The user's latest selection, or null before the first one.
        /// </summary>
        RevertibleChatElement UserSelectedChatElement { get; }

        Func<string, Task> ProcessUserSelection { set; }

        Func<Task> RevertUserSelection { set; }

        bool LastMessageWasFinal { set; }

        Task AppendWaitingMessage();

        Task RemoveWaitingMessage();

        /// <summary>
        /// Tells the user which backend environment the chat works against, unless it is the
        /// production one.
        /// </summary>
        Task AppendEnvironmentInfo();

        Task AppendRemoteMessage(MessageDto message);

        Task AppendDialogEngineUserInputSuggestionsToChat(SuggestionDto suggestion);

        Task AppendVideo(string title, string description, string videoUrl, string previewUrl);

        Task AppendImage(string contentTitle, string description, string imageUrl);

        Task Append(ChatElement chatElement);

        Task ChangeStyle(string style);

        /// <summary>
        /// Shows that the step failed and the user should try again later.
        /// </summary>
        Task ProcessException();

        Task ClearActiveSession();

        /// <summary>
        /// Removes what the chat showed since <paramref name="node"/> was last processed, so it can
        /// be processed again.
        /// </summary>
        Task ClearChatElementsUponRevertAction(DigitalAssistantNode node);

        Task ExecuteOnUiThread(Action action);

        /// <summary>
        /// Whether the user's selections may be sent to analytics.
        /// </summary>
        Task<bool> CanSendDataCollection();
    }
}
