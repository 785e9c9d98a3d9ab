namespace Component.Wellbeing.Contracts.Models
{
    public class LongTermActivity
    {
        /// <summary>
        /// WearingTime sums all six class totals, so a new mobility class must also be added to
        /// that sum. The uint addition wraps silently if the total overflows.
        /// </summary>
        public uint Motionless { get; set; }

        public uint Relaxing { get; set; }

        public uint LessActive { get; set; }

        public uint MoreActive { get; set; }

        public uint Sports { get; set; }

        public uint StrenuousSports { get; set; }

        /// <summary>
        /// Sum of all mobility classes, the total time including the missed time
        /// Midnight to GoodNight in Activeheath.cs
        /// Referred to as "Measured time" in Figma designs
        /// </summary>
        public uint WearingTime => Motionless + Relaxing + LessActive + MoreActive + Sports + StrenuousSports;
        
        /// <summary>
        /// Steps is kept apart and is not counted in WearingTime.
        /// </summary>
        public uint Steps { get; set; }
    }
}
