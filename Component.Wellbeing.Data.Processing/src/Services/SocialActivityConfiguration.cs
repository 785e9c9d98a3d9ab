/*
 * Static, publicly settable numeric thresholds, limits and offsets with built-in defaults, shared
 * across the whole process. A change made by any caller is seen by every later read.
 */
using System.Diagnostics.CodeAnalysis;

namespace Component.Wellbeing.Data.Processing.Services
{
    /// <summary>
    /// Properties without an initializer, such as PScrClaLimLo and both offset pairs, start at 0.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class SocialActivityConfiguration
    {
        public static int PCntClaThr { get; set; } = 7;
        public static int PCntOvdThr { get; set; } = 1;
        public static int PCntSinThr { get; set; } = 8;
        public static int PCntLvlLimLo { get; set; } = 55;
        public static int PScrClaLimHi { get; set; } = 3;
        public static int PScrClaLimLo { get; set; }
        public static int PScrOvdOffHi { get; set; } = 8;
        public static int PScrOvdOffLo { get; set; }
        public static int PScrSinOffHi { get; set; }
        public static int PScrSinOffLo { get; set; }
        public static int PScrNumMinDur { get; set; } = 4;
        public static int PScrNumMaxVal { get; set; } = 6;
        public static double PSaMappingMedThr { get; set; } = 3;
        public static double PSaMappingMedHighThr { get; set; } = 5;
        public static double PSaMappingHighThr { get; set; } = 8;
    }
}
