using Component.DigitalAssistant.Models;

namespace Component.DigitalAssistant.Chat
{
    /// <summary>
    /// The hearing aids' settings before the assistant first changed them. FittingId is the
    /// assistant id of the hearing aids they belong to.
    /// </summary>
    public class OriginalFittingSetting
    {
        public string FittingId { get; set; }

        public ActorSettings ActorSettings { get; set; }

        public static OriginalFittingSetting CreateFromActorSettings(ActorSettings actorSettings, string fittingId)
        {
            return new OriginalFittingSetting { FittingId = fittingId, ActorSettings = actorSettings };
        }
    }
}
