/*
 * Extension methods that convert a package's three timestamps through an injected converter,
 * either from the machine's local zone to UTC or from UTC into a given device zone. Both edit the
 * packages in place and hand back those same objects.
 */
using System.Collections.Generic;
using System.Linq;
using Component.Wellbeing.Contracts.Models;
using Component.Wellbeing.Data.Processing.Services;

namespace Component.Wellbeing.Data.Processing.Utils
{
    public static class TimeZoneConverter
    {
        public static FitbitPackage ToUtc(this FitbitPackage fitbitPackage, IDateTimeConverter dateTimeConverter)
        {
            // ToUtc always takes the system local zone as the source, whatever device zone FromUtc
            // is later given.
            fitbitPackage.EstimatedTimestampMax = dateTimeConverter.ConvertTimeToUtc(fitbitPackage.EstimatedTimestampMax, System.TimeZoneInfo.Local);
            fitbitPackage.EstimatedTimestampMin = dateTimeConverter.ConvertTimeToUtc(fitbitPackage.EstimatedTimestampMin, System.TimeZoneInfo.Local);
            fitbitPackage.FetchTime = dateTimeConverter.ConvertTimeToUtc(fitbitPackage.FetchTime, System.TimeZoneInfo.Local);

            return fitbitPackage;
        }

        public static IEnumerable<FitbitPackage> FromUtc(this IEnumerable<FitbitPackage> fitbitPackages, System.TimeZoneInfo deviceTimeZone, IDateTimeConverter dateTimeConverter)
        {
            // Materializing first makes the returned list hold the very objects that were edited;
            // enumerating a deferred source again could produce fresh, unconverted ones.
            var packages = fitbitPackages.ToList();
            foreach (var package in packages)
            {
                package.EstimatedTimestampMax = dateTimeConverter.ConvertTimeFromUtc(package.EstimatedTimestampMax, deviceTimeZone);
                package.EstimatedTimestampMin = dateTimeConverter.ConvertTimeFromUtc(package.EstimatedTimestampMin, deviceTimeZone);
                package.FetchTime = dateTimeConverter.ConvertTimeFromUtc(package.FetchTime, deviceTimeZone);
            }

            return packages;
        }
    }
}
