namespace Component.DigitalAssistant.Facade
{
    /// <summary>
    /// Where the conversation stands; BeforeConversation is the default.
    /// </summary>
    public enum ConversationState
    {
        BeforeConversation,
        InConversation,
        UserDeclaredThatConversationEnded
    }
}
