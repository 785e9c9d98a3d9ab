namespace Component.DigitalAssistant.Chat
{
    /// <summary>
    /// A waiting animation while the backend is asked; LottieAnimation names the animation file.
    /// </summary>
    public class AnimationChatElement : ChatElement
    {
        public string LottieAnimation { get; set; }
    }
}
