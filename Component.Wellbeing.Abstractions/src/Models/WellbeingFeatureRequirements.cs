/*
 * Settable description of what a wellbeing feature needs: platform, theme, sensor, firmware, login
 * and optional capabilities, plus supported brands.
 */
using System;
using System.Collections.Generic;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace Component.Wellbeing.Abstractions.Models
{
    public class WellbeingFeatureRequirements
    {
        public Platform MinimumPlatform { get; set; }
        public Theme Theme { get; set; }
        public bool MotionSensor { get; set; }
        /// <summary>
        /// Version is a reference type, so this stays null unless assigned.
        /// </summary>
        public Version MinimumFirmwareVersion { get; set; }
        public bool LoginRequired { get; set; }
        public bool IsDataReadoutProgressAvailable { get; set; }
        public bool IsDistanceAndCalorieTrackingAvailable { get; set; }
        /// <summary>
        /// The set is created once and has no setter, so callers add brands to it; duplicates are
        /// dropped.
        /// </summary>
        public HashSet<Brand> SupportedBrandsIds { get; } = new HashSet<Brand>();
    }
}
