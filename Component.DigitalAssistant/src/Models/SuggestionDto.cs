/*
 * Data for one suggestion: main and detail text, a content URI, and whether it is final.
 */
namespace Component.DigitalAssistant.Models
{
    public class SuggestionDto
    {
        public string Text { get; set; }
        public string DetailText { get; set; }
        public bool IsFinalSuggestion { get; set; }
        public string ContentUri { get; set; }
    }
}
