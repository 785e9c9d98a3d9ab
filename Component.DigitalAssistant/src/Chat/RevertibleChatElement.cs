using Component.DigitalAssistant.Chat.Enums;

namespace Component.DigitalAssistant.Chat
{
    /// <summary>
    /// The user's selection in the chat; CanRevert shows the undo icon on it.
    /// </summary>
    public class RevertibleChatElement : ChatElement
    {
        private bool _canRevert;

        public RevertibleChatElement(string text)
            : base(ChatElementSource.User)
        {
            Text = text;
        }

        public string Text { get; }

        public bool CanRevert
        {
            get => _canRevert;
            set => SetValue(ref _canRevert, value);
        }
    }
}
