namespace Component.DigitalAssistant.Chat.Enums
{
    /// <summary>
    /// Who a chat element comes from: the assistant (Remote) or the user.
    /// </summary>
    public enum ChatElementSource
    {
        Remote,
        User
    }
}
