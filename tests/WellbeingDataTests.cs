/*
 * Exercises the wellbeing data path through the app: Pass advances the simulated hearing-aid pair
 * and the phone clock, the readout stores one row per minute, calculators turn the rows into today
 * and history figures, and uploads go to the wellbeing server on its own port. Tests read results
 * from stored settings, the row repository and rendered pages, waiting with RunUntil while the app
 * works in the background. The later tests call the calculator and distributor types directly,
 * with fixed clocks and hand-built rows, to pin down period boundaries, time zones and the rules
 * for missing data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Component.Contracts;
using Component.Contracts.Models;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.Contracts.Models;
using Component.Wellbeing.Contracts.Services;
using Component.Wellbeing.Data.DeviceReadout.Persistence;
using Component.Wellbeing.Data.Processing.Services;
using Component.Wellbeing.Data.Processing.ViewModels.DebugPages;
using HearingAidSimulation;
using Host;
using Phone.Platform;
using RENBEVIA.Foundation.Logger;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using WellbeingBackend;
using Xunit;
using ReadoutKeys = Component.Wellbeing.Data.DeviceReadout.ConfigurationKeys;

namespace FrontEnd.Tests
{
    /// <summary>
    /// The wellbeing data jobs (011-015) through the App with the simulated pair: activation,
    /// readout, storage, calculation, sync, upload, CSV export and debug pages; then the rules
    /// they rest on.
    /// </summary>
    public class WellbeingDataTests : WellbeingAppTests
    {
        [Fact]
        public void WellbeingActivatesWhenThePairConnectsAndItsMenuBecomesAHomeTab()
        {
            // StartWellbeing signs in and waits until the wellbeing tab shows, so activation has
            // already happened here.
            StartWellbeing();

            Assert.True(Setting(ConfigurationKeys.IsWellbeingActive));
            Assert.Equal(FeatureStatus.Supported, _app.Get<IHearingSystemFeatureService>().GetHearingSystemFeature("OvdTrainingHearingSystemFeature").Result.Status);
            Screen.Tap("tab Wellbeing");
            // The page shows Updated once its data has loaded, and only then are the activity
            // tiles checked.
            TestApp.RunUntil(() => Screen.Render().Contains("Updated"));
            Assert.Contains("Movement", Screen.Render());
            Assert.Contains("Conversations", Screen.Render());
        }

        [Fact]
        public void WellbeingOnboardingShowsOnceAtTheNextStart()
        {
            // One data folder is shared, so the second start sees wellbeing as newly active and
            // shows its onboarding; the third start shows no popup at all.
            var dataFolder = TestApp.NewDataFolder();
            StartWellbeing(dataFolder);

            TestApp.Start(dataFolder);
            Assert.Contains("Your hearing aids now track how you live your day.", Screen.Render());
            TestApp.Start(dataFolder);
            Assert.DoesNotContain("== Popup", Screen.Render());
        }

        [Fact]
        public void ReadoutStoresTheNewFitPacketsAsMinuteRows()
        {
            StartWellbeing();

            // One minute completes no packet, so nothing is stored yet; 60 more minutes give 60
            // minute rows spread over four packets.
            Pass(1);
            Assert.Empty(Rows());
            Pass(60);

            var rows = Rows();
            Assert.Equal(60, rows.Count);
            Assert.Equal(new[] { 1, 2, 3, 4 }, rows.Select(row => row.PackageNumber).Distinct().OrderBy(number => number));
            // The highest step counter among the stored rows is 600.
            Assert.Equal(600u, rows.Max(row => row.StepCounter));
            Assert.All(rows, row => Assert.Equal(("1.2.3", "SIM0001L"), (row.HearingAidFirmwareVersion, row.HearingAidSerialNumber)));
            var total = Setting(ConfigurationKeys.TotalLongTermActivity);
            // The long-term totals are counted in minutes per class over the same hour.
            Assert.Equal((30u, 30u, 1u), (total.Motionless, total.Relaxing, total.LessActive));
        }

        [Fact]
        public void DataServiceCalculatesTodayAndTheHistoryFromTheStoredRows()
        {
            StartWellbeing();
            Pass(1);
            Pass(60);

            WellbeingData data = null;
            // The handler is attached after the readout, and RunUntil waits for an event whose
            // today figure holds a full hour of wearing.
            _app.Get<IWellbeingDataService>().NewDataReceived += (sender, args) => data = args.WellbeingData;

            TestApp.RunUntil(() => data?.ForActualPeriod(ActualPeriod.Today, Activity.Wearing).Duration == TimeSpan.FromHours(1));
            Assert.Equal(590u, data.ForActualPeriod(ActualPeriod.Today, Activity.Steps).StepCount);
            // StartApp sets the clock to 10:00, so the hour read out lies in the first part of
            // today, and the last of the seven days is today.
            Assert.Equal(TimeSpan.FromHours(1), data.ForHistoricPeriod(HistoricPeriod.ThreeTimesOfToday, Activity.Wearing).First().Duration);
            Assert.Equal(TimeSpan.FromHours(1), data.ForHistoricPeriod(HistoricPeriod.LastSevenDays, Activity.Wearing).Last().Duration);
        }

        [Fact]
        public void SyncTimeTriggerKeepsTheDaysBetweenSyncsAndTheLongestGapIsFound()
        {
            StartWellbeing();
            // The start is taken before 241 minutes pass; the last Pass alone adds 180 minutes.
            var start = _clock.UtcNow;
            Pass(1);
            Pass(60);
            Pass(180);

            // The setting is counted in days: 180 minutes is 0.125 days, and 0.125 * 24 * 60 =
            // 180.
            TestApp.RunUntil(() => Math.Abs(Setting(ConfigurationKeys.ElapsedDaysSincePreviousSync) * 24 * 60 - 180) < 1);
            var gap = _app.Get<ISyncTimeSpanCalculator>().CalculateLongestSyncTimeSpan(start).Result;
            // The longest gap since the start is the last Pass, about 180 minutes.
            Assert.InRange(gap.TotalMinutes, 179, 181);
        }

        [Fact]
        public void UploadPostsTheCompleteHalfHoursSinceSignInWithTheTokenAndMovesTheStartPoint()
        {
            StartWellbeing();
            // Backend clears the server's list, so Single below sees only this test's upload.
            var backend = Backend();
            Pass(1);
            Pass(60);

            TestApp.RunUntil(() => Setting(Component.Wellbeing.Data.Processing.ConfigurationKeys.LastRecordFetchDateTime) != default);
            var (authorization, upload) = backend.Received.Single();
            Assert.StartsWith("Bearer ", authorization);
            Assert.Equal(("test-user", "test.user@example.com"), ((string)upload["SydaNexUserId"], (string)upload["AppRegistrationEmail"]));
            var blocks = upload["TrackingData"].ToList();
            // The 61 minutes since sign-in hold two complete half hours, so there are two blocks,
            // each worn for the whole 30 minutes.
            Assert.Equal(2, blocks.Count);
            Assert.Equal(("00:30:00", "00:00:00"), ((string)blocks[0]["WearingTime"], (string)blocks[0]["ModerateMovement"]));
            Assert.NotNull(blocks[0]["StepCounter"]);
            // The start point moves to the end of the second block, one hour after sign-in, within
            // a second.
            Assert.Equal(_signedIn.AddHours(1), Setting(Component.Wellbeing.Data.Processing.ConfigurationKeys.LastRecordFetchDateTime), TimeSpan.FromSeconds(1));
        }

        [Fact]
        public void DataPageExportsTheStoredRowsAndTheCalculatedActivitiesAsCsv()
        {
            StartWellbeing();
            Pass(1);
            Pass(60);
            TestApp.Run(_app.Get<INavigationService>().NavigateAsync(NavigationPaths.FitbitPackagePage));

            Screen.Tap("Export rows as CSV");
            Screen.Tap("Export activities as CSV");

            var rows = File.ReadAllLines(Directory.GetFiles(FileStorageService.DownloadFolder, "FitbitPackages_*.csv").Single());
            // 61 lines: one header line and one line for each of the 60 stored rows.
            Assert.Equal(61, rows.Length);
            Assert.StartsWith("Guid,PacketGuid,Order,", rows[0]);
            var activities = File.ReadAllLines(Directory.GetFiles(FileStorageService.DownloadFolder, "WellbeingActivities_*.csv").Single());
            Assert.Equal("PeriodStart,PeriodEnd,Duration,Level,LevelRaw,Quality,IsEstimated,StepCount,HistoricPeriod,Activity", activities[0]);
            // The hour worn appears as one ThreeTimesOfToday line with a one-hour duration.
            Assert.Contains(activities, line => line.Contains(",01:00:00,") && line.EndsWith(",ThreeTimesOfToday,Wearing"));
        }

        [Fact]
        public void DebugMenuLeadsToTheStoredRowsTheirCalculationAndTheDevicesValues()
        {
            StartWellbeing();
            Pass(1);
            Pass(60);
            Screen.Tap("tab Wellbeing");
            Screen.Tap("Movement");

            // Five taps on the today label open the debug menu.
            OpenDebugMenu();
            Screen.Tap("Show Wellbeing Debug Page");
            // All 60 rows come from the hearing aids; none of them is estimated or added for
            // missing time.
            TestApp.RunUntil(() => Screen.Render().Contains("60 stored rows, 0 estimated, 0 artificial"));
            Screen.Tap("Show Raw Data");
            TestApp.RunUntil(() => Screen.Render().Contains("ThreeTimesOfToday"));
            Screen.Back();
            Screen.Tap("Show Long Term Activity");
            Assert.Contains("Motionless: 30", Screen.Render());
            Screen.Back();
            Screen.Back();
            OpenDebugMenu();
            Screen.Tap("Show DeviceReadout Debug Page");
            // The device page shows the pair's own counters after 61 minutes, steps included.
            TestApp.RunUntil(() => Screen.Render().Contains("LatestOperationTime: 1004"));
            Assert.Contains("Steps: 610", Screen.Render());
        }

        [Fact]
        public void SyncReminderDebugPageSavesTheValuesTheSyncReminderReads()
        {
            StartWellbeing();
            TestApp.Run(_app.Get<INavigationService>().NavigateAsync(NavigationPaths.SyncReminderDebugPage));
            // The page's view model comes from the container; the test sets its values directly,
            // and Save stores them.
            var page = _app.Get<SyncReminderDebugPageViewModel>();
            page.MissedOperationTimeHours = 5;
            page.PopupShownForMissedOperationTimeHours = 3;

            Screen.Tap("Save");

            Assert.Equal((5.0, 3.0), (Setting(ConfigurationKeys.MissedOperationTimeHours), Setting(Component.Wellbeing.NormeVan.ConfigurationKeys.PopupShownForMissedOperationTimeHours)));
            // Save also closes the debug page.
            Assert.DoesNotContain("SyncReminderDebugPage", Screen.Render());
        }

        [Fact]
        public void AHearingAidBelowTheBrandsMinimumFirmwareLeavesWellbeingOff()
        {
            // The log is shared across tests, so the matching entries are counted first and the
            // test waits for one more.
            var refusals = TestApp.LogCount("Firmware version is not supported.");
            // The right instrument's firmware is set to 0.9.0 before the app starts, so the pair
            // is already below the brand's minimum when it connects.
            StartSignedIn(app => app.Get<HearingAidSimulator>().Pair.Instrument(Side.Right).Set("FirmwareVersion", 0, 9, 0));

            TestApp.RunUntil(() => TestApp.LogCount("Firmware version is not supported.") > refusals);
            Assert.False(Setting(ConfigurationKeys.IsWellbeingActive));
            Assert.DoesNotContain("tab Wellbeing", Screen.Render());
        }

        [Fact]
        public void PeriodsStartAtTheirBoundariesAndARowOnABoundaryBelongsToTheEarlierPeriod()
        {
            // A fixed clock at 15:00 local on a Wednesday; noonRow is one minute starting exactly
            // at 12:00, with mobility class 4.
            var wednesday = new FixedClock(new DateTime(2024, 3, 6, 15, 0, 0, DateTimeKind.Local));
            var noonRow = new FitbitPackage { EstimatedTimestampMin = new DateTime(2024, 3, 6, 12, 0, 0), EstimatedTimestampMax = new DateTime(2024, 3, 6, 12, 1, 0), MobilityClass = 4 };

            // The three parts of the day start at 00:00, 12:00 and 18:00.
            PeriodStarts(HistoricPeriod.ThreeTimesOfToday, wednesday, "2024-03-06 00:00", "2024-03-06 12:00", "2024-03-06 18:00");
            // Seven days that end with the clock's own day.
            PeriodStarts(HistoricPeriod.LastSevenDays, wednesday, "2024-02-29 00:00", "2024-03-01 00:00", "2024-03-02 00:00", "2024-03-03 00:00", "2024-03-04 00:00", "2024-03-05 00:00", "2024-03-06 00:00");
            // Four weeks starting on Mondays; the next clock is that last Monday itself at 08:00,
            // and it gives the same starts, so the current week starts on that day.
            PeriodStarts(HistoricPeriod.LastFourWeeks, wednesday, "2024-02-12 00:00", "2024-02-19 00:00", "2024-02-26 00:00", "2024-03-04 00:00");
            PeriodStarts(HistoricPeriod.LastFourWeeks, new FixedClock(new DateTime(2024, 3, 4, 8, 0, 0)), "2024-02-12 00:00", "2024-02-19 00:00", "2024-02-26 00:00", "2024-03-04 00:00");
            // Twelve months begin on the first day of the month eleven months before the clock's
            // month.
            Assert.Equal(new DateTime(2023, 4, 1), History(HistoricPeriod.LastTwelveMonths, wednesday).First().ActivityRecord.PeriodStart);
            // The row from 12:00 to 12:01 ends on the boundary, so its minute counts in the 00:00
            // period and not in the 12:00 one.
            Assert.Equal(new[] { 1, 0, 0 }, History(HistoricPeriod.ThreeTimesOfToday, wednesday, noonRow).Where(h => h.Activity == Activity.ModerateMovement).Select(h => (int)h.ActivityRecord.Duration.TotalMinutes));
        }

        [Fact]
        public void BehindUtcTheNewRowsCountAsCaughtUpAndTheTimeSinceTheLastSyncEndsNow()
        {
            // TZ chooses the local zone on systems where .NET reads it; ClearCachedData makes
            // TimeZoneInfo.Local read it again, and the finally block restores both.
            var zone = System.Environment.GetEnvironmentVariable("TZ");
            System.Environment.SetEnvironmentVariable("TZ", "America/New_York");
            TimeZoneInfo.ClearCachedData();
            try
            {
                StartWellbeing();
                Pass(1);
                Pass(60);
                Pass(60);
                // The clock moves 30 minutes past the last readout without any new packets.
                _clock.Advance(TimeSpan.FromMinutes(30));

                // Rows read behind UTC still count as caught up, so no activity is recorded as
                // missing.
                Assert.Null(Setting(ConfigurationKeys.MissingLongTermActivity));
                // The gap measured from ten minutes ago is about ten minutes, so the time since
                // the last sync ends at the clock's now.
                Assert.InRange(_app.Get<ISyncTimeSpanCalculator>().CalculateLongestSyncTimeSpan(_clock.UtcNow.AddMinutes(-10)).Result.TotalMinutes, 9.9, 10.1);
                var tokyo = TimeZoneInfo.FindSystemTimeZoneById("Asia/Tokyo");
                var local = Rows().Min(row => row.EstimatedTimestampMin);
                // GetAll with a zone returns the same rows with their timestamps converted into
                // that zone.
                Assert.Equal(TimeZoneInfo.ConvertTime(local, TimeZoneInfo.Local, tokyo), _app.Get<IFitbitPackageRepository>().GetAll(tokyo, null).Result.Min(row => row.EstimatedTimestampMin));
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void ADataloggingResetRebuildsTheCaughtUpActivityOnceAndKeepsTheRows()
        {
            StartWellbeing();
            Pass(1);
            Pass(60);
            // Both instruments reset their data logging at the current time.
            var reset = _clock.UtcNow;
            foreach (var instrument in _simulator.Pair.Instruments)
            {
                instrument.ResetDataLogging(reset);
            }

            Pass(60);

            // The reset time is stored, within a second.
            Assert.Equal(reset, Setting(ReadoutKeys.LatestDataLoggingReset), TimeSpan.FromSeconds(1));
            var total = Setting(ConfigurationKeys.TotalLongTermActivity);
            var caughtUp = Setting(ConfigurationKeys.CatchedUpLongTermActivity);
            // Caught-up is the total less 15 minutes, floored at zero, for both classes: a total
            // of 40 gives 25, and a total of 10 gives 0.
            Assert.Equal((Math.Max(total.LessActive, 15u) - 15, Math.Max(total.MoreActive, 15u) - 15), (caughtUp.LessActive, caughtUp.MoreActive));
            // The reset keeps the stored rows: 60 from before and 60 from after.
            Assert.Equal(120, Rows().Count);
            Pass(60);
            // Another hour leaves the stored reset time unchanged, so the rebuild happens once,
            // while Sports keeps growing.
            Assert.Equal(reset, Setting(ReadoutKeys.LatestDataLoggingReset), TimeSpan.FromSeconds(1));
            Assert.True(Setting(ConfigurationKeys.CatchedUpLongTermActivity).Sports > caughtUp.Sports);
        }

        [Fact]
        public void PacketsLostFromTheHearingAidsRingBufferCountAsMissedTimeAndMissingActivity()
        {
            StartWellbeing();
            Pass(1);
            Pass(60);

            // Thirty hours pass in one step, more than the hearing aids hold.
            Pass(30 * 60);

            // 60 rows from before plus 96 packets of 15 rows, which is 24 hours; the other 6 of
            // the 30 hours are lost and counted as missed time.
            Assert.Equal(60 + 96 * 15, Rows().Count);
            Assert.Equal(6.0, Setting(ReadoutKeys.MissedOperationTimeHours));
            Assert.True(Setting(ConfigurationKeys.MissingLongTermActivity).MissedActivity.WearingTime > 0);
        }

        [Fact]
        public void MissingActivityIsSpreadOverTheGapAsArtificialMinutesOfEachClass()
        {
            // A 100-minute gap starting at 10:00 with 20 motionless minutes, 20 more active
            // minutes and 400 steps, after a last known count of 1000.
            var gapStart = new DateTime(2024, 3, 6, 10, 0, 0);
            var missing = new MissingActivity { MissedPeriodStart = gapStart, MissedPeriodEnd = gapStart.AddMinutes(100), LastKnownStepCount = 1000 };
            missing.MissedActivity.Motionless = 20;
            missing.MissedActivity.MoreActive = 20;
            missing.MissedActivity.Steps = 400;
            var readOut = new List<FitbitPackage> { new FitbitPackage { OperationTimeCounter = 5, Order = 1 }, new FitbitPackage { OperationTimeCounter = 5, Order = 2 } };

            var added = new MissingActivityDistributor().GetDistributedPackages(missing, readOut).ToList();

            // Motionless minutes become class 1 rows and more active minutes become class 4 rows,
            // with each row inside the gap and marked artificial.
            Assert.Equal((20, 20), (added.Count(p => p.MobilityClass == 1), added.Count(p => p.MobilityClass == 4)));
            Assert.All(added, p => Assert.True(p.Artificial && p.EstimatedTimestampMin >= gapStart && p.EstimatedTimestampMin < missing.MissedPeriodEnd));
            // The steps are added onto the last known count: 1000 + 400 = 1400.
            Assert.Equal(1400u, added.Last().StepCounter);
            // The 40 added rows come first, so the rows read out move from Order 1 and 2 to 41 and
            // 42.
            Assert.Equal(new[] { 41, 42 }, readOut.Select(p => p.Order));
            missing.MissedPeriodEnd = gapStart.AddSeconds(30);
            // A 30-second gap holds no whole minute, so nothing is added.
            Assert.Empty(new MissingActivityDistributor().GetDistributedPackages(missing, readOut));
        }

        [Fact]
        public void AFailedUploadKeepsTheStartPointAndTheNextPacketsSendItAll()
        {
            StartWellbeing();
            var backend = Backend();
            // Every upload now fails with 500, and the finally block turns the failure off again.
            backend.FailWith = HttpStatusCode.InternalServerError;
            var failures = TestApp.LogCount("does not indicate success: 500");
            try
            {
                Pass(1);
                Pass(60);
                TestApp.RunUntil(() => TestApp.LogCount("does not indicate success: 500") > failures);
                // After the failed upload the start point keeps its default, so nothing counts as
                // sent.
                Assert.Equal(default, Setting(Component.Wellbeing.Data.Processing.ConfigurationKeys.LastRecordFetchDateTime));
            }
            finally
            {
                backend.FailWith = null;
            }

            Pass(60);

            TestApp.RunUntil(() => backend.Received.Any());
            // The next upload covers all 121 minutes since sign-in, which make four complete half
            // hours, in one call.
            Assert.Equal(4, backend.Received.Single().Body["TrackingData"].Count());
        }

        private static WellbeingServer Backend()
        {
            var backend = WellbeingServer.On(TestApp.WellbeingBackendPort);
            // The server's list outlives a single test, so it is emptied first.
            backend.Received.Clear();
            return backend;
        }

        /// <summary>
        /// All stored rows with their timestamps in the local zone.
        /// </summary>
        private List<FitbitPackage> Rows() => _app.Get<IFitbitPackageRepository>().GetAll(TimeZoneInfo.Local, null).Result.ToList();

        private static List<HistoricActivity> History(HistoricPeriod period, IDateTimeProvider clock, params FitbitPackage[] rows) =>
            ActivityTrackingCalculator.CreateHistoricActivity(period, rows, clock).ToList();

        /// <summary>
        /// Compares the start of each Wearing record, to the minute, with the expected starts in
        /// order.
        /// </summary>
        private static void PeriodStarts(HistoricPeriod period, IDateTimeProvider clock, params string[] starts) =>
            Assert.Equal(starts, History(period, clock).Where(h => h.Activity == Activity.Wearing).Select(h => h.ActivityRecord.PeriodStart.ToString("yyyy-MM-dd HH:mm")));

        /// <summary>
        /// A clock that stays at one moment; UtcNow converts Now, and a Now without a kind is taken
        /// as local time.
        /// </summary>
        private class FixedClock : IDateTimeProvider
        {
            public FixedClock(DateTime now) => Now = now;

            public DateTime Now { get; }

            public DateTime UtcNow => Now.ToUniversalTime();
        }
    }
}
