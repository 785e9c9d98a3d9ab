/*
 * Holds the state of one conversation: the current, previous and retry nodes, a string-keyed
 * ContextState, backend state, the last ML response and callbacks. Subclasses supply the internet
 * and hearing-aid checks.
 */
namespace Component.DigitalAssistant.Models
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public abstract class ChatContext
    {
        public DigitalAssistantNode RetryPoint { get; set; }

        public DigitalAssistantNode CurrentNode { get; set; }

        public DigitalAssistantNode PreviousNode { get; set; }

        public DigitalAssistantNode PreviousAutoProcessedSingleSelectionNode { get; set; }

        public Dictionary<string, string> ContextState { get; set; } = new Dictionary<string, string>();

        public object BackendState { get; set; }

        public MlResponse MlResponse { get; set; }

        public (string, string) ProblemStatement { get; set; } = (string.Empty, string.Empty);

        public abstract Task<bool> IsInternetAvailable();

        public abstract Task<bool> IsHearingAidConnected();

        public Action MarkEndOfConversation { get; set; }

        public Action LeaveChat { get; set; }

        public Action RestartConversation { get; set; }

        public Guid ChatSessionId { get; set; }

        /// <summary>
        /// Static, so the flag is shared by every context, and Reset on any instance clears it for
        /// all.
        /// </summary>
        public static bool IsQuestionNodeSet { get; set; }

        /// <summary>
        /// Leaves MlResponse and ChatSessionId as they are; ContextState is cleared in place rather
        /// than replaced.
        /// </summary>
        public virtual void Reset()
        {
            RetryPoint = null;
            CurrentNode = null;
            PreviousNode = null;
            PreviousAutoProcessedSingleSelectionNode = null;
            ContextState.Clear();
            BackendState = null;
            MarkEndOfConversation = null;
            LeaveChat = null;
            RestartConversation = null;
            IsQuestionNodeSet = false;
            ProblemStatement = default((string, string));
        }
    }
}
