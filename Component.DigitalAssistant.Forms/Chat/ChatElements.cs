using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Component.DigitalAssistant.Chat;
using Component.DigitalAssistant.Models;
using Xamarin.Forms;

namespace Component.DigitalAssistant.Forms.Chat
{
    /// <summary>
    /// A text of the assistant, with an optional detail. Inline icons are not drawn here.
    /// </summary>
    public class MessageChatElement : ChatElement
    {
        public MessageChatElement(string text, string detailText = null)
        {
            Text = text;
            DetailText = detailText;
        }

        public string Text { get; }

        public string DetailText { get; }
    }

    /// <summary>
    /// An answer the user can pick.
    /// </summary>
    public class SuggestionChatElement : MessageChatElement
    {
        public SuggestionChatElement(SuggestionDto suggestion, Func<SuggestionChatElement, Task> select)
            : base(suggestion.Text, suggestion.DetailText)
        {
            SelectCommand = new Xamarin.Forms.Command(async () => await select(this));
        }

        public ICommand SelectCommand { get; }
    }

    /// <summary>
    /// The user's pick; its undo icon replays the question it answered.
    /// </summary>
    public class UserChatElement : RevertibleChatElement
    {
        public UserChatElement(string text, Func<Task> undo)
            : base(text)
        {
            UndoCommand = new Xamarin.Forms.Command(async () => await undo());
        }

        public ICommand UndoCommand { get; }
    }

    /// <summary>
    /// A video or image card; tapping its title opens the content. Previews are not drawn here.
    /// </summary>
    public class MediaChatElement : ChatElement
    {
        public MediaChatElement(string title, string description, Action open)
        {
            Title = title;
            Description = description;
            OpenCommand = new Xamarin.Forms.Command(open);
        }

        public string Title { get; }

        public string Description { get; }

        public ICommand OpenCommand { get; }
    }

    /// <summary>
    /// The assistant is typing.
    /// </summary>
    public class WaitingChatElement : ChatElement
    {
    }

    /// <summary>
    /// Picks the row template by the kind of chat element.
    /// </summary>
    public class ChatElementTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Message { get; set; }
        public DataTemplate Suggestion { get; set; }
        public DataTemplate User { get; set; }
        public DataTemplate Media { get; set; }
        public DataTemplate Programming { get; set; }
        public DataTemplate Waiting { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            switch (item)
            {
                case SuggestionChatElement _:
                    return Suggestion;
                case RevertibleChatElement _:
                    return User;
                case MediaChatElement _:
                    return Media;
                case ProgrammingChatElement _:
                    return Programming;
                case MessageChatElement _:
                    return Message;
                default:
                    // The waiting bubble and the loading animation.
                    return Waiting;
            }
        }
    }
}
