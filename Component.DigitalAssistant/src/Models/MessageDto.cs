/*
 * Display text, detail and optional icon URI sent through AddText.
 */
namespace Component.DigitalAssistant.Models
{
    public class MessageDto
    {
        public string DisplayText { get; set; }
        public string ContentUri { get; set; }
        public string DetailText { get; set; }
    }
}
