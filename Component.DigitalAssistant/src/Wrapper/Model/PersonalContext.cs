/*
 * Pairs hearing loss data with an experience level held as a string.
 */
namespace Component.DigitalAssistant.Wrapper.Model
{
    public class PersonalContext
    {
        public HearingLoss HearingLoss { get; set; }
        public string ExperienceLevel { get; set; }
    }
}
