/*
 * Fills a gap in logged activity with artificial one-minute packages built from a summary of what
 * was missed. Wearing minutes, capped at the whole minutes in the missed period, are dealt out
 * round-robin over six mobility classes. Each turn adds at most that class's per-packet share.
 * Steps rise by an even increment per package, and the last package is set to the exact total.
 * Packages fall into blocks of 15, and unworn time is spread as a gap before each block. Working
 * state lives in fields that InitStateFromMissingActivity resets on every call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Component.Wellbeing.Contracts.Models;
using Component.Wellbeing.Contracts.Services;

namespace Component.Wellbeing.Data.DeviceReadout.Persistence
{
    public class MissingActivityDistributor : IMissingActivityDistributor
    {
        /// <summary>
        /// For each class: the most packages one turn may add, and the class minutes still to
        /// place.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private class MobilityClassDistributionState
        {
            public uint PackagesPerPacket { get; set; }
            public uint MinutesToDistribute { get; set; }
        }

        /// <summary>
        /// The per-package step increment and the count the sequence starts from; the last package
        /// absorbs the flooring loss.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private class StepsDistributionSpec
        {
            public uint StepsIncrement { get; set; }
            public uint StartingStepCount { get; set; }
            public uint StepsRemainder { get; set; }
        }

        /// <summary>
        /// The whole minutes of unworn gap placed before each block of 15 packages, and the
        /// leftover offset applied once before the first block.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private class TimeDistributionSpec
        {
            public double TimeGapInMinutes { get; set; }
            public double TimeGapRemainder { get; set; }
        }

        /// <summary>
        /// Serves both as the block size for time gaps and as the divisor for the minimal packet
        /// count.
        /// </summary>
        private const int NumberOfPackagesPerPacket = 15;
        /// <summary>
        /// The 1-based Order of the next artificial package; it keeps rising across blocks and
        /// decides where gaps go.
        /// </summary>
        private int _packageOrderInPacket;
        private int _sellatix;
        /// <summary>
        /// _sellatix holds the OperationTimeCounter of the first readout package. Every artificial
        /// package gets this value, and it picks the readout packages to renumber.
        /// </summary>
        private DateTime _fetchTime;
        private uint _currentMobilityClass;
        private string _currentPacketGuid;
        private uint _currentStepCount;
        /// <summary>
        /// The timestamp of the next package; it advances one minute per package plus a gap at each
        /// block start.
        /// </summary>
        private DateTime _currentEstimatedTimestamp;
        private int _minimalNumberOfPackets;
        private uint _minutesLeftToDistribute;
        private Dictionary<uint, MobilityClassDistributionState>
            _mobilityClassDistributionSpec;
        private StepsDistributionSpec _stepsDistributionSpec;
        private TimeDistributionSpec _timeDistributionSpec;

        /// <summary>
        /// Returns an empty list when the summary is null, has zero wearing time or spans less than a
        /// minute.
        /// Readout packages sharing the first package's operation time counter get their Order
        /// shifted by the number of added packages.
        /// </summary>
        public IEnumerable<FitbitPackage> GetDistributedPackages(MissingActivity missingActivity,
            List<FitbitPackage> readOutPackets)
        {
            var distributedPackageList = new List<FitbitPackage>();

            // These guards keep the eligible minutes at 1 or more, so the step division in init
            // never divides by zero.
            if (ActivityIsMissing(missingActivity) && TimeSpanForMissingActivityIsAvailable(missingActivity))
            {
                InitStateFromMissingActivity(missingActivity, readOutPackets);
                // Example: 20 wearing minutes in a 40-minute gap, 12 of them Motionless and 8
                // Relaxing, give 2 packets and shares of 6 and 4. The turns run 1:6, 2:4, 3 to
                // 6:0, 1:6, 2:4, which makes 20 packages. Classes with no minutes left yield 0 and
                // are passed over, and the loop ends when the overall count reaches zero.
                while (ThereIsActivityEligibleToDistribute())
                {
                    uint packagesToAdd = GetRemainingPackagesToAddForCurrentMobilityClass();
                    AddPackages(distributedPackageList, packagesToAdd);
                    UpdateRemainingMinutesToDistribute(packagesToAdd);
                    SwitchToNextAvailableMobilityClass();
                }
                // Covers the steps lost to flooring: with 103 steps over 20 minutes the increment
                // is 5, and the last package gets +103 rather than +100.
                EnsureAllStepsAreDistributed(missingActivity, distributedPackageList);
                // Must run after every package is added, because the offset is their final count.
                EnsureCorrectPackageOrder(readOutPackets, distributedPackageList);
            }

            return distributedPackageList;
        }

        private bool ThereIsActivityEligibleToDistribute()
        {
            return _minutesLeftToDistribute != 0;
        }

        /// <summary>
        /// Artificial packages hold Orders 1 to N, so shifting by N places the readout packages
        /// with that counter after them. The entries are changed in place in the caller's list.
        /// </summary>
        private void EnsureCorrectPackageOrder(List<FitbitPackage> readOutPackets,
            List<FitbitPackage> distributedPackageList)
        {
            List<FitbitPackage> packageToBeNumbered = readOutPackets
                .Where(p => p.OperationTimeCounter == _sellatix)
                .OrderBy(p => p.Order)
                .ToList();
            var orderOffset = distributedPackageList.Count;
            packageToBeNumbered.ForEach(p => p.Order += orderOffset);
        }

        private bool ActivityIsMissing(MissingActivity missingActivity)
        {
            return missingActivity != null && missingActivity.MissedActivity.WearingTime != 0;
        }

        private bool TimeSpanForMissingActivityIsAvailable(MissingActivity missingActivity)
        {
            // Partial minutes are dropped below, so a span under one minute holds no package.
            return (missingActivity.MissedPeriodEnd - missingActivity.MissedPeriodStart).TotalMinutes >= 1;
        }

        private void SwitchToNextAvailableMobilityClass()
        {
            // The assignment overwrites the post-increment, so the result is old % 6 + 1: 1
            // becomes 2, and 6 becomes 1.
            _currentMobilityClass = _currentMobilityClass++ % 6 + 1;
        }

        private static void EnsureAllStepsAreDistributed(MissingActivity missingActivity,
            List<FitbitPackage> distributedPackageList)
        {
            // The list is never empty here, because the loop ends only after every eligible
            // minute, at least one, has become a package.
            distributedPackageList.Last().StepCounter =
                missingActivity.LastKnownStepCount + missingActivity.MissedActivity.Steps;
        }

        private void UpdateRemainingMinutesToDistribute(uint numberOfPackagesToAdd)
        {
            // The Min in GetRemainingPackagesToAddForCurrentMobilityClass keeps both subtractions
            // from wrapping below zero.
            _mobilityClassDistributionSpec[_currentMobilityClass].MinutesToDistribute -= numberOfPackagesToAdd;
            _minutesLeftToDistribute -= numberOfPackagesToAdd;
        }

        private void InitStateFromMissingActivity(MissingActivity missingActivity, List<FitbitPackage> readOutPackets)
        {
            TimeSpan missingPeriodTimeSpan = missingActivity.MissedPeriodEnd - missingActivity.MissedPeriodStart;
            // The uint cast drops partial minutes, so 40.7 becomes 40.
            var maximumAvailableMinutesToDistribute = (uint) missingPeriodTimeSpan.TotalMinutes;

            var eligibleTimeForDistribution =
                Math.Min(missingActivity.MissedActivity.WearingTime, maximumAvailableMinutesToDistribute);
            _minutesLeftToDistribute = eligibleTimeForDistribution;
            // With 20 eligible minutes: ceil(20 / 15) = 2 packets.
            _minimalNumberOfPackets =
                (int) Math.Ceiling((decimal) eligibleTimeForDistribution / NumberOfPackagesPerPacket);
            _mobilityClassDistributionSpec =
                GetInitialDistributionForMobilityClasses(missingActivity, _minimalNumberOfPackets);
            _stepsDistributionSpec = GetStepsDistributionSpec(missingActivity, eligibleTimeForDistribution);
            _timeDistributionSpec =
                GetTimeDistributionSpec(missingActivity, _minimalNumberOfPackets, eligibleTimeForDistribution);
            _packageOrderInPacket = 1;
            // The second OrderBy makes Order the primary key, and the stable sort leaves ties
            // ordered by OperationTimeCounter. First() throws if readOutPackets is empty.
            FitbitPackage firstPackage = readOutPackets.OrderBy(p => p.OperationTimeCounter).OrderBy(p => p.Order)
                .First();
            _sellatix = firstPackage.OperationTimeCounter;
            _currentMobilityClass = 1;
            _currentPacketGuid = firstPackage.PacketGuid;
            _currentStepCount = _stepsDistributionSpec.StartingStepCount;
            // The leftover offset is applied once, before the first block's gap.
            _currentEstimatedTimestamp =
                missingActivity.MissedPeriodStart.AddMinutes(_timeDistributionSpec.TimeGapRemainder);
            _fetchTime = firstPackage.FetchTime;
        }

        private void AddPackages(List<FitbitPackage> distributedPackageList, uint numberOfPackagesToAdd)
        {
            // For a uint this fires only on zero, which happens for classes with no minutes left.
            if (numberOfPackagesToAdd <= 0)
            {
                return;
            }

            for (var actual = 0; actual < numberOfPackagesToAdd; actual++)
            {
                MoveEstimatedTimestampIfNeeded();
                distributedPackageList.Add(new FitbitPackage()
                {
                    Guid = Guid.NewGuid().ToString(),
                    MobilityClass = _currentMobilityClass,
                    StepCounter = _currentStepCount += _stepsDistributionSpec.StepsIncrement,
                    Estimated = true,
                    Artificial = true,
                    EstimatedTimestampMin = _currentEstimatedTimestamp,
                    EstimatedTimestampMax = _currentEstimatedTimestamp,
                    FetchTime = _fetchTime,
                    Order = _packageOrderInPacket,
                    OperationTimeCounter = _sellatix,
                    PacketGuid = _currentPacketGuid,
                    PackageNumber = 1
                });
                MoveToNextPackage();
            }
        }

        private void MoveToNextPackage()
        {
            _currentEstimatedTimestamp = _currentEstimatedTimestamp.AddMinutes(1);
            _packageOrderInPacket++;
        }

        private void MoveEstimatedTimestampIfNeeded()
        {
            // True for Orders 1, 16, 31 and so on. With a 10-minute gap, packages 1 to 15 land at
            // start+10 through start+24, and packages 16 to 20 at start+35 through start+39.
            if ((_packageOrderInPacket - 1) % NumberOfPackagesPerPacket == 0)
            {
                _currentEstimatedTimestamp = _currentEstimatedTimestamp.AddMinutes(_timeDistributionSpec.TimeGapInMinutes);
            }
        }

        private uint GetRemainingPackagesToAddForCurrentMobilityClass()
        {
            MobilityClassDistributionState state = _mobilityClassDistributionSpec[_currentMobilityClass];
            // The smallest of the class share, the class remainder and the overall remainder.
            return new[] {state.PackagesPerPacket, state.MinutesToDistribute, _minutesLeftToDistribute}.Min();
        }

        private StepsDistributionSpec GetStepsDistributionSpec(MissingActivity missingActivity,
            uint maximalEligibleActivityToDistribute)
        {
            var stepsIncrement = (uint) Math.Floor((decimal) missingActivity.MissedActivity.Steps /
                                                   maximalEligibleActivityToDistribute);
            // This remainder is not spread per package; EnsureAllStepsAreDistributed folds it into
            // the last package.
            uint stepsRemainder = missingActivity.MissedActivity.Steps % maximalEligibleActivityToDistribute;
            return new StepsDistributionSpec()
            {
                StartingStepCount = missingActivity.LastKnownStepCount,
                StepsIncrement = stepsIncrement,
                StepsRemainder = stepsRemainder
            };
        }

        private TimeDistributionSpec GetTimeDistributionSpec(MissingActivity missingActivity, int numberOfPackets,
            uint maximalEligibleActivityToDistribute)
        {
            TimeSpan missingPeriodTimeSpan = missingActivity.MissedPeriodEnd - missingActivity.MissedPeriodStart;
            // Counts the unworn minutes, including any partial minute dropped earlier: 40.5 - 20 =
            // 20.5, so the gap is floor(20.5 / 2) = 10 and the remainder is 20.5 % 2 = 0.5.
            double remainingTime = missingPeriodTimeSpan.TotalMinutes - maximalEligibleActivityToDistribute;
            double timeGap = Math.Floor(remainingTime / numberOfPackets);
            double timeGapRemainder = remainingTime % numberOfPackets;

            return new TimeDistributionSpec()
            {
                TimeGapInMinutes = timeGap,
                TimeGapRemainder = timeGapRemainder,
            };
        }

        private Dictionary<uint, MobilityClassDistributionState> GetInitialDistributionForMobilityClasses(
            MissingActivity missingActivity, decimal minimalNumberOfPackets)
        {
            var distributionSpec = new Dictionary<uint, MobilityClassDistributionState>();

            // Keys 1 to 6 follow Motionless through StrenuousSports. The lookups during rotation
            // need exactly these keys.
            AddDistributionStateForMobilityClass(distributionSpec, 1, missingActivity.MissedActivity.Motionless,
                minimalNumberOfPackets);
            AddDistributionStateForMobilityClass(distributionSpec, 2, missingActivity.MissedActivity.Relaxing,
                minimalNumberOfPackets);
            AddDistributionStateForMobilityClass(distributionSpec, 3, missingActivity.MissedActivity.LessActive,
                minimalNumberOfPackets);
            AddDistributionStateForMobilityClass(distributionSpec, 4, missingActivity.MissedActivity.MoreActive,
                minimalNumberOfPackets);
            AddDistributionStateForMobilityClass(distributionSpec, 5, missingActivity.MissedActivity.Sports,
                minimalNumberOfPackets);
            AddDistributionStateForMobilityClass(distributionSpec, 6, missingActivity.MissedActivity.StrenuousSports,
                minimalNumberOfPackets);
            return distributionSpec;
        }

        private void AddDistributionStateForMobilityClass(
            Dictionary<uint, MobilityClassDistributionState> distributionSpec, uint mobilityClass,
            uint numberOfMinutes,
            decimal numberOfPackets)
        {
            // Max lifts a zero share to 1: 12 minutes over 2 packets gives 6, and 1 minute gives
            // 1. A class with 0 minutes still adds nothing, because its MinutesToDistribute is 0.
            uint packagesPerPacket = Math.Max((uint) Math.Floor(numberOfMinutes / numberOfPackets), 1);
            distributionSpec.Add(mobilityClass, new MobilityClassDistributionState()
            {
                PackagesPerPacket = packagesPerPacket,
                MinutesToDistribute = numberOfMinutes
            });
        }
    }
}
