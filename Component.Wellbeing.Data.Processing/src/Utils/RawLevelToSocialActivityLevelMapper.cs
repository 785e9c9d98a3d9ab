/*
 * Maps a nullable raw social level to a band from 0 to 4. Null gives 0. Otherwise the thresholds
 * from SocialActivityConfiguration are tested highest first, so a value meeting several gets the
 * highest band, and anything below the medium threshold gives 1.
 */
using Component.Wellbeing.Data.Processing.Services;

namespace Component.Wellbeing.Data.Processing.Utils
{
    public static class RawLevelToSocialActivityLevelMapper
    {
        public static int Map(int? levelRaw)
        {
            if (!levelRaw.HasValue)
            {
                return 0;
            }

            if (levelRaw >= SocialActivityConfiguration.PSaMappingHighThr)
            {
                return 4;
            }

            if (levelRaw >= SocialActivityConfiguration.PSaMappingMedHighThr)
            {
                return 3;
            }

            if (levelRaw >= SocialActivityConfiguration.PSaMappingMedThr)
            {
                return 2;
            }

            return 1;
        }
    }
}
