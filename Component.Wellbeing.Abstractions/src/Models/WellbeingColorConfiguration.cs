/*
 * Settable System.Drawing colors for one theme, grouped into base, per-metric, text, banner and
 * shade colors.
 */
using System.Drawing;

namespace Component.Wellbeing.Abstractions.Models
{
    public class WellbeingColorConfiguration
    {
        /// <summary>
        /// Stays Unknown until set; nothing in this class ties the colors below to this value.
        /// </summary>
        public Theme Theme { get; set; }
        
        /// <summary>
        /// Each Color property holds default(Color), which is Color.Empty, until it is assigned.
        /// </summary>
        public Color PrimaryColor { get; set; }
        public Color SecondaryColor { get; set; }
        
        /// <summary>
        /// Colors for the steps, activity, wear time and conversations metrics, with a second tone
        /// only for activity.
        /// </summary>
        public Color PrimaryStepsColor { get; set; }
        public Color PrimaryActivityColor { get; set; }
        public Color SecondaryActivityColor { get; set; }
        public Color PrimaryWearTimeColor { get; set; }
        public Color PrimaryConversationsColor { get; set; }
        
        public Color PrimaryTextColor { get; set; }
        public Color SecondaryTextColor { get; set; }
        
        public Color InformationBannerColor { get; set; }
        public Color WarningBannerColor { get; set; }
        
        /// <summary>
        /// Only ShadeColor0 has opacity variants; each shade is a separate property, and none is
        /// computed from another.
        /// </summary>
        public Color ShadeColor0 { get; set; }
        public Color ShadeColor0Opacity50 { get; set; }
        public Color ShadeColor0Opacity90 { get; set; }
        public Color ShadeColor1 { get; set; }
        public Color ShadeColor2 { get; set; }
        public Color ShadeColor3 { get; set; }
        public Color ShadeColor4 { get; set; }
        public Color ShadeColor5 { get; set; }
        public Color ShadeColor6 { get; set; }
    }
}
