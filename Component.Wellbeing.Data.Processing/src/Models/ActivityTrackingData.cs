using System;
using System.Collections.Generic;

namespace Component.Wellbeing.Data.Processing.Models
{
    /// <summary>
    /// The upload body. It is serialized with enums written as strings.
    /// </summary>
    public class ActivityTrackingData
    {
        /// <summary>
        /// random unique id
        /// </summary>
        public Guid MessageId { get; set; }

        /// <summary>
        /// SydaNex User Id
        /// </summary>
        public string SydaNexUserId { get; set; }

        /// <summary>
        /// RT App Registration Emaild
        /// </summary>
        public string AppRegistrationEmail { get; set; }

        /// <summary>
        /// Left serial number
        /// </summary>
        public string SerialNumberLeft { get; set; }

        /// <summary>
        /// Right serial number
        /// </summary>
        public string SerialNumberRight { get; set; }

        /// <summary>
        /// Tracking data in 30min batches
        /// </summary>
        public IEnumerable<ActivityData> TrackingData { get; set; }
    }
}
