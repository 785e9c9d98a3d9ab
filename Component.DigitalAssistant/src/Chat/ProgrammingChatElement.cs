/*
 * Holds the state of one chat row that can change while the row is shown: whether programming is
 * still running, and then its title, text, action and image. Every setter goes through
 * ChatElement.SetValue, so a bound row redraws itself without being replaced.
 */
using Component.DigitalAssistant.Chat.Enums;
using Component.DigitalAssistant.Models;

namespace Component.DigitalAssistant.Chat
{
    /// <summary>
    /// Shows a solution being written to the hearing aids, then its result text and image.
    /// </summary>
    public class ProgrammingChatElement : ChatElement
    {
        private bool _programmingInProgress;
        private string _title;
        private string _message;
        private SolutionAction _solutionAction;
        private string _imageSource;

        public ProgrammingChatElement(ChatElementSource source)
            : base(source)
        {
        }

        /// <summary>
        /// Assigning the value the property already holds raises no PropertyChanged. Equality uses
        /// the default comparer, so for SolutionAction it depends on that type's Equals.
        /// </summary>
        public bool ProgrammingInProgress
        {
            get => _programmingInProgress;
            set => SetValue(ref _programmingInProgress, value);
        }

        public string Title
        {
            get => _title;
            set => SetValue(ref _title, value);
        }

        public string Message
        {
            get => _message;
            set => SetValue(ref _message, value);
        }

        public SolutionAction SolutionAction
        {
            get => _solutionAction;
            set => SetValue(ref _solutionAction, value);
        }

        public string ImageSource
        {
            get => _imageSource;
            set => SetValue(ref _imageSource, value);
        }
    }
}
