/*
 * Navigation argument telling whether the conversation should restart.
 */
namespace Component.DigitalAssistant.Models
{
    public class DigitalAssistantNavigationArgs
    {
        public bool RestartConversation { get; set; }
    }
}
