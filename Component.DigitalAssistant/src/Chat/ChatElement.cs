using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Component.DigitalAssistant.Chat.Enums;

namespace Component.DigitalAssistant.Chat
{
    /// <summary>
    /// One row of the chat history. Changes are announced, so a row can be updated after it was
    /// shown.
    /// </summary>
    public class ChatElement : INotifyPropertyChanged
    {
        public ChatElement()
            : this(ChatElementSource.Remote)
        {
        }

        public ChatElement(ChatElementSource source)
        {
            Source = source;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ChatElementSource Source { get; }

        /// <summary>
        /// When the element was created (UTC); an undo removes what came after the replayed node's
        /// process time.
        /// </summary>
        public DateTime Time { get; } = DateTime.UtcNow;

        protected void SetValue<T>(ref T backingField, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingField, value))
            {
                return;
            }
            backingField = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
