namespace Component.Wellbeing.Data.Processing.Models
{
    /// <summary>
    /// Per-activity social score together with the time range it was estimated over.
    /// </summary>
    public class SocialActivity
    {
        /// <summary>
        /// Defines the score of social activity from 0 - 100.
        /// </summary>
        public int SpeechActivityScore { get; set; }

        /// <summary>
        /// Defines the minimum estimated timestamp for this activity.
        /// </summary>
        public System.DateTime EstimatedTimestampMin { get; set; }

        /// <summary>
        /// Defines the maximum estimated timestamp for this activity.
        /// </summary>
        public System.DateTime EstimatedTimestampMax { get; set; }
    }
}
