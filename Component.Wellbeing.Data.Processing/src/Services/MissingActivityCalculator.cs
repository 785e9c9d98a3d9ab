/*
 * Estimates how much activity was lost between the last stored Fitbit package and a new batch of
 * packages. It also keeps a running total of the activity already caught up. Both public methods
 * read the caught-up LongTermActivity and the previous estimation date from the configuration
 * service. CalculateMissingActivity also reads the total long-term activity and subtracts
 * caught-up plus newly received time for each mobility class; when the result shows lost wearing
 * time, it adds the missing steps and the missing period, taken from the repository's last stored
 * package, and saves the record. UpsertCatchedUpLongTermActivity adds the new per-class counts to
 * the caught-up totals and moves the estimation date to now. New packages are those fetched after
 * that date, so running the upsert before the calculation on the same batch makes the batch count
 * as old.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Core.Logging;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.Contracts.Models;
using Component.Wellbeing.Data.Processing.Services.DataProvider;
using Microsoft.Extensions.Logging;

namespace Component.Wellbeing.Data.Processing.Services
{
    /// <summary>
    /// Holds no state of its own beyond the injected services. Every value carried between calls
    /// lives in the configuration service under the TotalLongTermActivity,
    /// CatchedUpLongTermActivity, PreviousEstimationDate and MissingLongTermActivity keys.
    /// </summary>
    public class MissingActivityCalculator : IMissingActivityCalculator
    {
        /// <summary>
        /// Tolerance subtracted from each mobility class's gap before the gap counts as missing, in
        /// the same units as the activity times it is taken from; a gap of 15 or less comes out as
        /// zero.
        /// </summary>
        private const int PossibleIgnoredTime = 15;
        private readonly IConfigurationService   _configurationService;
        private readonly IInternalFitBitRepository _fitbitPackageRepository;
        private readonly ILogger<MissingActivityCalculator> _logger;
        private readonly IDateTimeProvider       _dateTimeProvider;

        /// <summary>
        /// Log message texts; the values travel separately as custom dimensions built by the two
        /// dictionary helpers below.
        /// </summary>
        private const string BeforeCalculationTotalLongTermActivityMessage = "Before Calculation LongTermActivity";
        private const string BeforeCalculationCatchedUpLongTermActivityMessage = "Before Calculation CatchedUpLongTermActivity";
        private const string CalculatedMissingActivityMessage = "Calculated MissingActivity";
        private const string CalculatedCatchedUpLongTermActivityMessage = "Calculated Missed CatchedUpLongTermActivity ";

        public MissingActivityCalculator(IConfigurationService configurationService,
            IInternalFitBitRepository fitbitPackageRepository,
            ILogger<MissingActivityCalculator> logger,
            IDateTimeProvider dateTimeProvider)
        {
            _configurationService   = configurationService;
            _fitbitPackageRepository = fitbitPackageRepository;
            _logger                 = logger;
            _dateTimeProvider       = dateTimeProvider;
        }

        /// <summary>
        /// The per-class missing times are always computed, but steps, period, operation counter
        /// and the saved record are only filled in when lost data is detected. Otherwise the
        /// returned object carries just the six class times and nothing is stored. The caught-up
        /// totals and the estimation date are read here but never written.
        /// </summary>
        public async Task<MissingActivity> CalculateMissingActivity(IEnumerable<FitbitPackage> fitbitPackages)
        {
            // The total is dereferenced without a null fallback in CalculateMissingMobility, so
            // this setting must exist; the caught-up setting may be absent and is then treated as
            // all zeros.
            var totalActivity = await _configurationService.GetConfiguration<LongTermActivity>(ConfigurationKeys.TotalLongTermActivity);
            var catchedUpActivity = await _configurationService.GetConfiguration<LongTermActivity>(ConfigurationKeys.CatchedUpLongTermActivity);
            var previousEstimationDate = await _configurationService.GetConfiguration<DateTime>(ConfigurationKeys.PreviousEstimationDate);
            // A null activity logs an empty set of dimensions instead of failing.
            LogActivities(BeforeCalculationTotalLongTermActivityMessage, GetTotalAndCatchedLongTermActivityLoggerKeysValues(totalActivity));
            LogActivities(BeforeCalculationCatchedUpLongTermActivityMessage, GetTotalAndCatchedLongTermActivityLoggerKeysValues(catchedUpActivity));

            var missingActivity = new MissingActivity();
            CalculateMissingMobility(totalActivity, catchedUpActivity, missingActivity, fitbitPackages, previousEstimationDate);

            // The package already stored, which marks where the gap begins. It is null when
            // nothing is stored, and the step and period helpers then leave their fields at zero
            // or unset.
            var lastKnownFitbitPackage = await GetPreviousKnownFitBitPackage();
            // Only a nonzero WearingTime on the missed activity triggers the step, period and
            // persistence work.
            if (DataHasBeenLost(missingActivity))
            {
                CalculateMissingSteps(missingActivity, fitbitPackages, lastKnownFitbitPackage);
                CalculateMissingPeriod(missingActivity, fitbitPackages, lastKnownFitbitPackage);
                // Zero when no package is stored.
                missingActivity.LastKnownOperationTimeCounter = lastKnownFitbitPackage?.OperationTimeCounter ?? default;
                await _configurationService.SetConfiguration(ConfigurationKeys.MissingLongTermActivity, missingActivity);
                LogActivities(CalculatedMissingActivityMessage, GetMissingLongTermActivityLoggerKeysValues(missingActivity));
            }
            return missingActivity;
        }

        /// <summary>
        /// Accumulates per-class activity from a batch into the caught-up totals and sets Steps to
        /// the batch's highest counter. It then advances the estimation date so later batches are
        /// measured from this point.
        /// </summary>
        public async Task UpsertCatchedUpLongTermActivity(IEnumerable<FitbitPackage> totalFitbitPackages)
        {
            // A null batch leaves the caught-up totals and the estimation date untouched, so the
            // next call still counts from the old date.
            if (totalFitbitPackages == null)
            {
                return;
            }

            var updatedCatchedUpLongTermActivity = new LongTermActivity();
            var catchedUpLongTermActivity = await _configurationService.GetConfiguration<LongTermActivity>(ConfigurationKeys.CatchedUpLongTermActivity);
            var previousEstimationDate = await _configurationService.GetConfiguration<DateTime>(ConfigurationKeys.PreviousEstimationDate);

            var catchedUpLongTermActivityOrEmpty = catchedUpLongTermActivity ?? new LongTermActivity();
            // Materialised once because the list is scanned seven times below.
            var fitbitPackages = totalFitbitPackages.ToList();

            // Steps is replaced, not accumulated: it becomes the highest step counter in the
            // batch, with null counters read as 0 and an empty batch giving 0. Math.Max with 0U
            // cannot change a uint.
            updatedCatchedUpLongTermActivity.Steps = Math.Max(0U, (uint)(fitbitPackages.Any() ? fitbitPackages.Max(p => p.StepCounter ?? default) : 0));

            // Example: a stored Motionless of 40 plus three Motionless packages fetched after the
            // previous estimation date gives 43.
            updatedCatchedUpLongTermActivity.Motionless     = catchedUpLongTermActivityOrEmpty.Motionless +     (uint)NewActivityForMobilityClass(fitbitPackages, previousEstimationDate, MobilityClass.Motionless);
            updatedCatchedUpLongTermActivity.Relaxing        = catchedUpLongTermActivityOrEmpty.Relaxing +       (uint)NewActivityForMobilityClass(fitbitPackages, previousEstimationDate, MobilityClass.Relaxing);
            updatedCatchedUpLongTermActivity.LessActive     = catchedUpLongTermActivityOrEmpty.LessActive +     (uint)NewActivityForMobilityClass(fitbitPackages, previousEstimationDate, MobilityClass.LessActive);
            updatedCatchedUpLongTermActivity.MoreActive     = catchedUpLongTermActivityOrEmpty.MoreActive +     (uint)NewActivityForMobilityClass(fitbitPackages, previousEstimationDate, MobilityClass.MoreActive);
            updatedCatchedUpLongTermActivity.Sports         = catchedUpLongTermActivityOrEmpty.Sports +         (uint)NewActivityForMobilityClass(fitbitPackages, previousEstimationDate, MobilityClass.Sports);
            updatedCatchedUpLongTermActivity.StrenuousSports = catchedUpLongTermActivityOrEmpty.StrenuousSports + (uint)NewActivityForMobilityClass(fitbitPackages, previousEstimationDate, MobilityClass.StrenuousSports);

            // The totals are saved first, then the date moves to the current UTC time.
            // NewActivityForMobilityClass compares fetch times against this date, so packages
            // fetched before now no longer count as new.
            await _configurationService.SetConfiguration(ConfigurationKeys.CatchedUpLongTermActivity, updatedCatchedUpLongTermActivity);
            await _configurationService.SetConfiguration(ConfigurationKeys.PreviousEstimationDate, _dateTimeProvider.UtcNow);

            LogActivities(CalculatedCatchedUpLongTermActivityMessage, GetTotalAndCatchedLongTermActivityLoggerKeysValues(updatedCatchedUpLongTermActivity));
        }

        /// <summary>
        /// Writes the six per-class gaps into MissedActivity; Steps and WearingTime are not set
        /// here.
        /// </summary>
        private void CalculateMissingMobility(
            LongTermActivity totalActivity,
            LongTermActivity catchedUpActivity,
            MissingActivity missingActivity,
            IEnumerable<FitbitPackage> fitbitPackages,
            DateTime previousEstimationDate)
        {
            catchedUpActivity = catchedUpActivity ?? new LongTermActivity();

            missingActivity.MissedActivity.Motionless     = CalculateMissingTime(totalActivity.Motionless,     catchedUpActivity.Motionless,     NewActivityForMobilityClass(fitbitPackages, previousEstimationDate, MobilityClass.Motionless));
            missingActivity.MissedActivity.Relaxing      = CalculateMissingTime(totalActivity.Relaxing,      catchedUpActivity.Relaxing,      NewActivityForMobilityClass(fitbitPackages, previousEstimationDate, MobilityClass.Relaxing));
            missingActivity.MissedActivity.LessActive   = CalculateMissingTime(totalActivity.LessActive,   catchedUpActivity.LessActive,   NewActivityForMobilityClass(fitbitPackages, previousEstimationDate, MobilityClass.LessActive));
            missingActivity.MissedActivity.MoreActive   = CalculateMissingTime(totalActivity.MoreActive,   catchedUpActivity.MoreActive,   NewActivityForMobilityClass(fitbitPackages, previousEstimationDate, MobilityClass.MoreActive));
            missingActivity.MissedActivity.Sports       = CalculateMissingTime(totalActivity.Sports,       catchedUpActivity.Sports,       NewActivityForMobilityClass(fitbitPackages, previousEstimationDate, MobilityClass.Sports));
            missingActivity.MissedActivity.StrenuousSports = CalculateMissingTime(totalActivity.StrenuousSports, catchedUpActivity.StrenuousSports, NewActivityForMobilityClass(fitbitPackages, previousEstimationDate, MobilityClass.StrenuousSports));
        }

        /// <summary>
        /// Treats step counters as cumulative. The gap is the smallest counter in the new batch
        /// minus the last stored counter, clamped at 0. LastKnownStepCount is only set when the
        /// stored package has a counter.
        /// </summary>
        private void CalculateMissingSteps(MissingActivity missingActivity, IEnumerable<FitbitPackage> fitbitPackages,
            FitbitPackage lastKnownFitbitPackage)
        {
            if (lastKnownFitbitPackage?.StepCounter != null)
            {
                var minStepsCountFromFitBitPackages = GetMinStepsCountFromFitBitPackages(fitbitPackages);
                // Example: stored 1200 and a batch minimum of 1500 give 300; a batch minimum of
                // 800, below the stored value, gives 0 through the long arithmetic and clamp.
                var missingSteps = (uint)Math.Max(0L, (long)minStepsCountFromFitBitPackages - lastKnownFitbitPackage.StepCounter.Value);

                missingActivity.MissedActivity.Steps = missingSteps;
                missingActivity.LastKnownStepCount = lastKnownFitbitPackage.StepCounter.Value;
            }
            else
            {
                missingActivity.MissedActivity.Steps = 0;
            }
        }

        /// <summary>
        /// The period runs from the stored package's latest estimated time to the earliest
        /// estimated time in the new batch; with no stored package both bounds stay unset.
        /// </summary>
        private void CalculateMissingPeriod(MissingActivity missingActivity, IEnumerable<FitbitPackage> fitbitPackages,
            FitbitPackage lastKnownFitbitPackage)
        {
            if (lastKnownFitbitPackage != null)
            {
                missingActivity.MissedPeriodStart = lastKnownFitbitPackage.EstimatedTimestampMax;
                missingActivity.MissedPeriodEnd = GetOldestEstimatedTimestampMin(fitbitPackages);
            }
        }

        private async Task<FitbitPackage> GetPreviousKnownFitBitPackage()
        {
            return await _fitbitPackageRepository.GetLastPackage(TimeZoneInfo.Local);
        }

        /// <summary>
        /// Min over non-nullable DateTime values throws InvalidOperationException on an empty
        /// batch.
        /// </summary>
        private DateTime GetOldestEstimatedTimestampMin(IEnumerable<FitbitPackage> fitbitPackages)
        {
            return fitbitPackages.Min(p => p.EstimatedTimestampMin);
        }

        /// <summary>
        /// Each matching package counts as one unit of time for its class. Only packages fetched
        /// strictly after the previous estimation date (UTC) are counted; a package not yet stored
        /// still carries the phone's local fetch time.
        /// </summary>
        private int NewActivityForMobilityClass(IEnumerable<FitbitPackage> fitbitPackages,
            DateTime previousEstimationDate, MobilityClass mobilityClass)
        {
            // ToUniversalTime converts Local and Unspecified kinds from the machine's zone and
            // leaves Utc values as they are. A fetch time exactly equal to the previous date is
            // not counted.
            return fitbitPackages
                    .Count(p => p.MobilityClass == (int)mobilityClass && p.FetchTime.ToUniversalTime() > previousEstimationDate);
        }

        /// <summary>
        /// In C#, uint plus int promotes to long, so the subtraction can go negative and is clamped
        /// at 0 instead of wrapping. Example: total 100, caught up 60, new 20 gives 100 - 80 - 15 =
        /// 5; total 50, caught up 40, new 5 gives -10, stored as 0.
        /// </summary>
        private uint CalculateMissingTime(uint totalActivityTime, uint catchedUpActivityTime, int newActivityTime)
        {
            return (uint)Math.Max(0, totalActivityTime - (catchedUpActivityTime + newActivityTime) - PossibleIgnoredTime);
        }

        /// <summary>
        /// Only WearingTime decides this; the six class values set by CalculateMissingMobility are
        /// not checked directly.
        /// </summary>
        private bool DataHasBeenLost(MissingActivity missingActivity)
        {
            return missingActivity.MissedActivity.WearingTime != 0;
        }

        /// <summary>
        /// The nullable Min ignores packages without a counter. An empty batch, or one with no
        /// counters, yields null, which maps to 0 and makes the missing steps 0.
        /// </summary>
        private uint GetMinStepsCountFromFitBitPackages(IEnumerable<FitbitPackage> fitbitPackages)
        {
            return fitbitPackages.Min(p => p.StepCounter) ?? default;
        }

        /// <summary>
        /// Keys are the bare property names from nameof, and numbers use the invariant culture, so
        /// the logged values read the same on any locale.
        /// </summary>
        private Dictionary<string, string> GetTotalAndCatchedLongTermActivityLoggerKeysValues(
            LongTermActivity longTermActivity)
        {
            if (longTermActivity == null)
            {
                return new Dictionary<string, string> ();
            }

            return new Dictionary<string, string>
            {
                {nameof(longTermActivity.Motionless),     longTermActivity.Motionless.ToString(CultureInfo.InvariantCulture)},
                {nameof(longTermActivity.Relaxing),       longTermActivity.Relaxing.ToString(CultureInfo.InvariantCulture)},
                {nameof(longTermActivity.LessActive),     longTermActivity.LessActive.ToString(CultureInfo.InvariantCulture)},
                {nameof(longTermActivity.MoreActive),     longTermActivity.MoreActive.ToString(CultureInfo.InvariantCulture)},
                {nameof(longTermActivity.Sports),         longTermActivity.Sports.ToString(CultureInfo.InvariantCulture)},
                {nameof(longTermActivity.StrenuousSports), longTermActivity.StrenuousSports.ToString(CultureInfo.InvariantCulture)},
                {nameof(longTermActivity.WearingTime),    longTermActivity.WearingTime.ToString(CultureInfo.InvariantCulture)},
                {nameof(longTermActivity.Steps),          longTermActivity.Steps.ToString(CultureInfo.InvariantCulture)},
            };
        }

        /// <summary>
        /// Same class keys as the long-term helper, plus the last-known values and period bounds;
        /// the dates are formatted with the invariant culture.
        /// </summary>
        private Dictionary<string, string> GetMissingLongTermActivityLoggerKeysValues(
            MissingActivity missingActivity)
        {
            return new Dictionary<string, string>
            {
                {nameof(missingActivity.MissedActivity.Motionless),     missingActivity.MissedActivity.Motionless.ToString(CultureInfo.InvariantCulture)},
                {nameof(missingActivity.MissedActivity.Relaxing),       missingActivity.MissedActivity.Relaxing.ToString(CultureInfo.InvariantCulture)},
                {nameof(missingActivity.MissedActivity.LessActive),     missingActivity.MissedActivity.LessActive.ToString(CultureInfo.InvariantCulture)},
                {nameof(missingActivity.MissedActivity.MoreActive),     missingActivity.MissedActivity.MoreActive.ToString(CultureInfo.InvariantCulture)},
                {nameof(missingActivity.MissedActivity.Sports),         missingActivity.MissedActivity.Sports.ToString(CultureInfo.InvariantCulture)},
                {nameof(missingActivity.MissedActivity.StrenuousSports), missingActivity.MissedActivity.StrenuousSports.ToString(CultureInfo.InvariantCulture)},
                {nameof(missingActivity.MissedActivity.WearingTime),    missingActivity.MissedActivity.WearingTime.ToString(CultureInfo.InvariantCulture)},
                {nameof(missingActivity.MissedActivity.Steps),          missingActivity.MissedActivity.Steps.ToString(CultureInfo.InvariantCulture)},
                {nameof(missingActivity.LastKnownStepCount),            missingActivity.LastKnownStepCount.ToString(CultureInfo.InvariantCulture)},
                {nameof(missingActivity.LastKnownOperationTimeCounter), missingActivity.LastKnownOperationTimeCounter.ToString(CultureInfo.InvariantCulture)},
                {nameof(missingActivity.MissedPeriodStart),             missingActivity.MissedPeriodStart.ToString(CultureInfo.InvariantCulture)},
                {nameof(missingActivity.MissedPeriodEnd),               missingActivity.MissedPeriodEnd.ToString(CultureInfo.InvariantCulture)},
            };
        }

        /// <summary>
        /// Sends the dimensions through the LogWithCustomDimensions extension at Information level.
        /// </summary>
        private void LogActivities(string message, Dictionary<string, string> customDimensions)
        {
            _logger.LogWithCustomDimensions(LogLevel.Information, message, customDimensions);
        }
    }
}
