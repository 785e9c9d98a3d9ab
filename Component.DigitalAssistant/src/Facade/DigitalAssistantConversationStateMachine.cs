/*
 * Tracks the phase of one conversation as a single ConversationState value: before, in, or after
 * the user declared the end. The three transition methods set the state without checking the
 * current one. Instances come from FromState or FromInitialState, and Reset goes back to the state
 * FromInitialState starts in.
 */
namespace Component.DigitalAssistant.Facade
{
    public class DigitalAssistantConversationStateMachine
    {
        public ConversationState ConversationState { get; private set; }

        public void ConversationJustStarted()
        {
            ConversationState = ConversationState.InConversation;
        }

        public void DeclareEndOfConversation()
        {
            ConversationState = ConversationState.UserDeclaredThatConversationEnded;
        }

        public void EndConversationCompletely()
        {
            ConversationState = ConversationState.BeforeConversation;
        }

        public bool HasConversationNotYetStarted()
        {
            return ConversationState == ConversationState.BeforeConversation;
        }

        public static DigitalAssistantConversationStateMachine FromInitialState()
        {
            return FromState(ConversationState.BeforeConversation);
        }

        public static DigitalAssistantConversationStateMachine FromState(ConversationState state)
        {
            return new DigitalAssistantConversationStateMachine {ConversationState = state};
        }

        public void Reset()
        {
            // Takes the state from a fresh initial instance, so Reset always lands where
            // FromInitialState begins (BeforeConversation).
            ConversationState = FromInitialState().ConversationState;
        }
    }
}
