/*
 * Turns raw packages into scored social activities grouped by day. Packages are grouped by
 * PacketGuid, and each group becomes one SocialActivity whose score is built from three
 * per-package threshold counts. The activities are then keyed by calendar date. CalculateByDays
 * runs these three steps in order, and the static steps keep no state between calls.
 */
using Component.Wellbeing.Contracts.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Component.Wellbeing.Data.Processing.Models;

namespace Component.Wellbeing.Data.Processing.Services
{
    /// <summary>
    /// Calculate social scores from fitbit gateway packages.
    /// </summary>
    public class SocialScoresCalculator : ISocialScoresCalculator
    {
        /// <summary>
        /// Divisor in the three linear score functions, so a counter equal to this value yields
        /// that function's high limit.
        /// </summary>
        private const int NumberOfMinutesPerPacket = 15;

        /// <summary>
        /// Calculates SocialActivity Score over all IFitbitPackages, sorted by DateTime.Date keys.
        /// </summary>
        /// <param name="fitbitPackages">The Fitbit packages.</param>
        public IDictionary<DateTime, IList<SocialActivity>> CalculateByDays(IEnumerable<FitbitPackage> fitbitPackages)
        {
            var packetList = SortPackagesIntoPackets(fitbitPackages);
            var socialActivities = ComputeSocialActivityIndicators(packetList);
            return SortActivitiesPerDay(socialActivities);
        }

        /// <summary>
        /// Sorts the packages into packets.
        /// </summary>
        /// <param name="fitbitPackages">The fitbit packages.</param>
        public static IEnumerable<IList<FitbitPackage>> SortPackagesIntoPackets(IEnumerable<FitbitPackage> fitbitPackages)
        {
            var dict = new Dictionary<string, IList<FitbitPackage>>();
            foreach (var package in fitbitPackages)
            {
                // Packages without a PacketGuid belong to no group and are ignored.
                if (package.PacketGuid == null) continue;

                if (dict.ContainsKey(package.PacketGuid))
                {
                    dict[package.PacketGuid].Add(package);
                }
                else
                {
                    dict[package.PacketGuid] = new List<FitbitPackage> { package };
                }
            }
            // Each group holds at least one package, because a list is only created together with
            // its first package. This keeps the Min and Max calls on a group from running on an
            // empty list.
            return dict.Select(packages => packages.Value).ToList();
        }

        /// <summary>
        /// Computes the social activity indicators.
        /// </summary>
        /// <param name="fitbitPackets">The Fitbit packets.</param>
        public static IEnumerable<SocialActivity> ComputeSocialActivityIndicators(IEnumerable<IList<FitbitPackage>> fitbitPackets)
        {
            var activityIndicatorList = new List<SocialActivity>();

            foreach (var packetsOfWakeupTime in fitbitPackets)
            {
                var minutesOfSpeech = 0;
                var minutesOfSpeechInNoise = 0;
                var minutesOfOwnVoiceActivity = 0;

                // Each package that passes a threshold adds one to that counter, and a single
                // package can add to all three. Speech requires both the class sum above
                // PCntClaThr and LevelMean above PCntLvlLimLo.
                foreach (var package in packetsOfWakeupTime)
                {
                    if (package.Class1Raw + package.Class2Raw > SocialActivityConfiguration.PCntClaThr &&
                        package.LevelMean > SocialActivityConfiguration.PCntLvlLimLo)
                    {
                        minutesOfSpeech++;
                    }

                    if (package.Class2Raw > SocialActivityConfiguration.PCntSinThr)
                    {
                        minutesOfSpeechInNoise++;
                    }

                    if (package.OwnVoiceRaw > SocialActivityConfiguration.PCntOvdThr)
                    {
                        minutesOfOwnVoiceActivity++;
                    }
                }

                // The three partial scores are added before a single rounding, with halves going
                // away from zero.
                var score = (int)Math.Round
                    (SpeechScore(minutesOfSpeech) +
                    OwnVoiceScore(minutesOfOwnVoiceActivity) +
                    SpeechInNoiseScore(minutesOfSpeechInNoise), MidpointRounding.AwayFromZero);

                activityIndicatorList.Add(new SocialActivity
                {
                    SpeechActivityScore = Math.Min(score, 10),
                    EstimatedTimestampMin = packetsOfWakeupTime.Min(p => p.EstimatedTimestampMin),
                    EstimatedTimestampMax = packetsOfWakeupTime.Max(p => p.EstimatedTimestampMax)
                });
            }

            return activityIndicatorList;
        }

        /// <summary>
        /// Linear from PScrClaLimLo at zero minutes to PScrClaLimHi at NumberOfMinutesPerPacket
        /// minutes: with m &gt; 0, m * (x + lo / m) equals m * x + lo. For example, lo 1 and hi 4
        /// give m = 0.2, so 15 minutes score 0.2 * 15 + 1 = 4. When hi is not above lo, t is 0 and
        /// the result is m * x, without the offset.
        /// </summary>
        private static double SpeechScore(int minutesOfSpeech)
        {
            var m = (SocialActivityConfiguration.PScrClaLimHi - SocialActivityConfiguration.PScrClaLimLo) / (double)NumberOfMinutesPerPacket;
            var t = (m > 0) ? (double)SocialActivityConfiguration.PScrClaLimLo / m : 0;
            return m * (minutesOfSpeech + t);
        }

        /// <summary>
        /// Same linear form as SpeechScore, between PScrOvdOffLo and PScrOvdOffHi.
        /// </summary>
        private static double OwnVoiceScore(int minutesOfOwnVoiceActivity)
        {
            var m = (SocialActivityConfiguration.PScrOvdOffHi - SocialActivityConfiguration.PScrOvdOffLo) / (double)NumberOfMinutesPerPacket;
            var t = (m > 0) ? (double)SocialActivityConfiguration.PScrOvdOffLo / m : 0;
            return m * (minutesOfOwnVoiceActivity + t);
        }

        /// <summary>
        /// Same linear form as SpeechScore, between PScrSinOffLo and PScrSinOffHi.
        /// </summary>
        private static double SpeechInNoiseScore(int minutesOfSpeechInNoise)
        {
            var m = (SocialActivityConfiguration.PScrSinOffHi - SocialActivityConfiguration.PScrSinOffLo) / (double)NumberOfMinutesPerPacket;
            var t = (m > 0) ? (double)SocialActivityConfiguration.PScrSinOffLo / m : 0;
            return m * (minutesOfSpeechInNoise + t);
        }

        /// <summary>
        /// Sorts the activities per day, so that activities are fully contained in one day (i.e. split between days are removed).
        /// </summary>
        /// <param name="socialActivities">The social activities.</param>
        private static IDictionary<DateTime, IList<SocialActivity>> SortActivitiesPerDay(IEnumerable<SocialActivity> socialActivities)
        {
            var dictOfDays = new Dictionary<DateTime, IList<SocialActivity>>();
            foreach (var socialActivity in socialActivities)
            {
                var day = socialActivity.EstimatedTimestampMax.Date;
                // An activity whose start and end fall on different dates is skipped and appears
                // under no day. The rest are keyed by the date of their end.
                if(day != socialActivity.EstimatedTimestampMin.Date) continue;

                if (dictOfDays.ContainsKey(day))
                {
                    dictOfDays[day].Add(socialActivity);
                }
                else
                {
                    dictOfDays[day] = new List<SocialActivity> { socialActivity };
                }
            }

            return dictOfDays;
        }
    }
}
