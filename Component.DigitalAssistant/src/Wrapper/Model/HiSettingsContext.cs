/*
 * Groups ActorSettings, DigitalAssistantStatus and FittingContext into one settings context; any
 * part may be null.
 */
using Component.DigitalAssistant.Models;

namespace Component.DigitalAssistant.Wrapper.Model
{
	public class HiSettingsContext
	{
		public ActorSettings ActorSettings { get; set; }
		public DigitalAssistantStatus DigitalAssistantStatus { get; set; }
		public FittingContext FittingContext { get; set; }
	}
}
