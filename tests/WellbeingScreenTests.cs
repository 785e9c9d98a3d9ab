/*
 * Drives the wellbeing screens of the running App by tapping named elements and checking the
 * rendered text, the settings stored and the drawn charts. Every test first starts the App through
 * StartWithData, StartWellbeing, StartAsGuest or StartApp, then works only through Screen, the
 * simulator and the clock. The expected chart values are not fixed in the tests. They are read
 * back from the activity calculator through Data, Today and History, so the bars must match
 * whatever data the App holds. The last four helpers turn the chart view's entries and its PNG
 * into assertions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Component.Wellbeing.Contracts.Models;
using Component.Wellbeing.Data.Processing.Services;
using Component.Wellbeing.NormeVan.Charts;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.NormeVan.ViewModel.SocialActivity;
using Host;
using Microcharts.Forms;
using Phone.Platform;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;
using NormeVanKeys = Component.Wellbeing.NormeVan.ConfigurationKeys;

namespace FrontEnd.Tests
{
    /// <summary>
    /// The wellbeing screens (009/010) through the App with the simulated pair: main menu,
    /// banners, dashboards and their charts, popups, goals, calorie settings, guest mode,
    /// onboarding and the debug menu; then the display rules (units, periods, guest limits, goal
    /// bounds).
    /// </summary>
    public class WellbeingScreenTests : WellbeingAppTests
    {
        [Fact]
        public void MainMenuShowsTodayPerTileAndTheLastSyncExplainsTheUpdates()
        {
            // The figures below come from StartWithData's three hours. 300% means a movement goal
            // of 30 min (90 / 30 = 3). 33% of the hearing goal means 9 h (3 / 9). 179% is measured
            // against the 5000-step goal that the step dashboard shows.
            StartWithData();

            var menu = Screen.Render();
            Assert.Contains("Updated just now", menu);
            // The step count is taken from the calculator rather than written out, so this line
            // holds whatever count the simulated pair produced.
            Assert.Contains($"Steps\n    {Today(Activity.Steps).StepCount}\n    179% of your goal", TestApp.Lines(menu));
            Assert.Contains("Movement\n    90 min\n    300% of your goal", TestApp.Lines(menu));
            Assert.Contains("Hearing\n    3 h 00 min\n    33% of your goal", TestApp.Lines(menu));
            Assert.Contains("Conversations\n    Very high", TestApp.Lines(menu));
            // The last-sync label opens an explanation popup. Back must close it, which shows as
            // the "== Popup" marker leaving the render.
            Screen.Tap("Updated just now");
            Assert.Contains("Your hearing aids send their data to the app from time to time.", Screen.Render());
            Screen.Back();
            Assert.DoesNotContain("== Popup", Screen.Render());
            // Leaving for another tab and coming back through WellbeingButton must land on the
            // wellbeing tab with it marked selected.
            Screen.Tap("tab Remote control");
            Screen.Tap("WellbeingButton");
            Assert.Contains("tab Wellbeing (selected)", Screen.Render());
        }

        [Fact]
        public void HeaderBannerTellsBluetoothOffBeforeHearingAidsNotConnected()
        {
            StartWellbeing();
            Screen.Tap("tab Wellbeing");

            // Both faults are set at once, so only the Bluetooth message may show: it takes
            // precedence over the connection message.
            _simulator.SetBluetooth(false);
            _simulator.Disconnect(Side.Left);
            Assert.Contains("Bluetooth is off.", Screen.Render());
            Assert.DoesNotContain("Your hearing aids are not connected.", Screen.Render());
            // "Switch on" opens the system Bluetooth settings page, which is recorded as the last
            // opened page.
            Screen.Tap("Switch on");
            Assert.Equal("Bluetooth", SettingPageService.OpenedPages.Last());
            _simulator.SetBluetooth(true);
            // With Bluetooth back on but the left side still disconnected, the connection message
            // appears.
            Assert.Contains("Your hearing aids are not connected.", Screen.Render());
            _simulator.Connect(Side.Left);
            Assert.DoesNotContain("Your hearing aids are not connected.", Screen.Render());
        }

        [Fact]
        public void MovementDashboardShowsTodayAndTheWeeksModerateAndFastBars()
        {
            StartWithData();

            Screen.Tap("Movement");

            // Label, Label#2 and Label#3 are the info icons that the popup test taps. The lines
            // read: today 90 min, goal 30 min, 300%, then 30 moderate and 60 fast minutes.
            Assert.Contains("Movement\n  [tap] Label\n  90 min\n  30 min\n  300% of your goal\n  Moderate\n  [tap] Label#2\n  30\n  min\n  Fast\n  [tap] Label#3\n  60\n  min", TestApp.Lines(Screen.Render()));
            Assert.Contains("Well done, you reached your goal.", Screen.Render());
            // The movement chart carries two series, moderate in Entries and fast in
            // FastMovementEntries. Both are compared in hours.
            var chart = (WellbeingPhysicalActivityHistoryChart)HistoryChart().Chart;
            AssertBars(chart.Entries, History(HistoricPeriod.LastSevenDays, Activity.ModerateMovement).Select(r => (float)r.Duration.TotalHours));
            AssertBars(chart.FastMovementEntries, History(HistoricPeriod.LastSevenDays, Activity.FastMovement).Select(r => (float)r.Duration.TotalHours));
            // Index 6 is today, the last of seven days: 30 min of moderate movement is 0.5 h and
            // 60 min of fast movement is 1 h.
            Assert.Equal((0.5f, 1f), (chart.Entries.ElementAt(6).Value, chart.FastMovementEntries.ElementAt(6).Value));
            // Both colours must appear in the rendered image, so both of today's bars are actually
            // drawn and not just present as entries.
            AssertDrawn(chart.Entries.ElementAt(6).Color, chart.FastMovementEntries.ElementAt(6).Color);
        }

        [Fact]
        public void HearingDashboardShowsTheWearingTimeOfTodayAndTheWeek()
        {
            StartWithData();

            Screen.Tap("Hearing");

            Assert.Contains("Hearing\n  [tap] Label\n  3 h 00 min\n  9 h 00 min\n  33% of your goal", TestApp.Lines(Screen.Render()));
            AssertBars(HistoryChart().Chart.Entries, History(HistoricPeriod.LastSevenDays, Activity.Wearing).Select(r => (float)r.Duration.TotalHours));
            // Today's wearing bar is the full 3 h of the simulated pair, 10:00 to 13:00.
            Assert.Equal(3f, HistoryChart().Chart.Entries.ElementAt(6).Value);
            AssertDrawn(HistoryChart().Chart.Entries.ElementAt(6).Color);
        }

        [Fact]
        public void SocialDashboardShowsTodaysLevelAndTheWeeksLevels()
        {
            StartWithData();

            Screen.Tap("Conversations");

            // The progress bar reports status 4 and full, alongside the "Very high" text.
            Assert.Equal((4, true), (_app.Get<ProgressBarViewModel>().ProgressBarStatus, _app.Get<ProgressBarViewModel>().IsBarFull));
            Assert.Contains("Conversations:\n  Very high", TestApp.Lines(Screen.Render()));
            // Conversation bars use each record's Level rather than a duration.
            AssertBars(HistoryChart().Chart.Entries, History(HistoricPeriod.LastSevenDays, Activity.Social).Select(r => (float)r.Level));
            AssertDrawn(HistoryChart().Chart.Entries.ElementAt(6).Color);
        }

        [Fact]
        public void StepDashboardShowsTodaysStepsDistanceAndCaloriesAndTheWeeksSteps()
        {
            StartWithData();

            Screen.Tap("Steps");

            var steps = Today(Activity.Steps).StepCount;
            // The distance and calories here use the height and weight held before any calorie
            // settings are entered. The calorie test shows them change to 7.09 km and 638 kcal
            // after 190 cm and 100 kg.
            Assert.Contains($"Steps\n  [tap] Label\n  {steps}\n  5000\n  179% of your goal\n  Distance walked\n  [tap] Label#2\n  5.84 km\n  Calories burned\n  [tap] Label#3\n  431 kcal", TestApp.Lines(Screen.Render()));
            AssertBars(HistoryChart().Chart.Entries, History(HistoricPeriod.LastSevenDays, Activity.Steps).Select(r => (float)r.StepCount));
            Assert.Equal(steps, HistoryChart().Chart.Entries.ElementAt(6).Value);
            AssertDrawn(HistoryChart().Chart.Entries.ElementAt(6).Color);
        }

        [Fact]
        public void TileInfoIconsExplainTheirTileAndBackClosesThePopup()
        {
            StartWithData();
            Screen.Tap("Movement");

            // "Label" is the first info icon (Movement) and "Label#3" the third (Fast). Back
            // closes the first popup and OK closes the second.
            Screen.Tap("Label");
            Assert.Contains("== Popup: PopupPage\n  Movement\n  How long you moved today.", TestApp.Lines(Screen.Render()));
            Screen.Back();
            Screen.Tap("Label#3");
            Assert.Contains("== Popup: PopupPage\n  Fast", TestApp.Lines(Screen.Render()));
            Screen.Tap("OK");
            Assert.DoesNotContain("== Popup", Screen.Render());
            // Each popup shown logs one InfoPopupShown event, so two popups give 2.
            Assert.Equal(2, TestApp.LogCount("InfoPopupShown"));
        }

        [Fact]
        public void PeriodTabsRedrawTheHistoryFromTheDataHeld()
        {
            StartWithData();
            Screen.Tap("Hearing");

            // Today shows three slots of the day, month the last four weeks and year the last
            // twelve months. Each redraw must match the same calculator data.
            Screen.Tap("TA-TodayButton");
            AssertBars(HistoryChart().Chart.Entries, History(HistoricPeriod.ThreeTimesOfToday, Activity.Wearing).Select(r => (float)r.Duration.TotalHours));
            Screen.Tap("TA-MonthButton");
            AssertBars(HistoryChart().Chart.Entries, History(HistoricPeriod.LastFourWeeks, Activity.Wearing).Select(r => (float)r.Duration.TotalHours));
            Screen.Tap("TA-YearButton");
            AssertBars(HistoryChart().Chart.Entries, History(HistoricPeriod.LastTwelveMonths, Activity.Wearing).Select(r => (float)r.Duration.TotalHours));
            // Each of the three period taps logs one change event.
            Assert.Equal(3, TestApp.LogCount("HearingActivityHistoricPeriodChange"));
        }

        [Fact]
        public void AverageDataInfoExplainsTheEstimatedBars()
        {
            StartWellbeing();
            // These three passes take the place of StartWithData's two, which gives the dashboard
            // the average bars that More info explains.
            Pass(1);
            Pass(60);
            Pass(30 * 60);
            Screen.Tap("tab Wellbeing");
            Screen.Tap("Movement");

            Screen.Tap("More info");

            Assert.Contains("== Popup: PopupPage\n  Average\n  The average of the days with data in this period.", TestApp.Lines(Screen.Render()));
        }

        [Fact]
        public void NewGoalsForMovementAndStepsAreStoredAndShown()
        {
            StartWithData();
            Screen.Tap("Movement");

            // The picker sets a 60 min movement goal here and a 10000-step goal below. Both are
            // checked afterwards in the stored settings.
            Screen.Tap("Edit goal");
            Screen.Set("min", "60 min");
            Screen.Tap("Save");
            Screen.Back();
            Screen.Tap("Steps");
            Screen.Tap("Edit goal");
            Screen.Set("steps", "10000 steps");
            Screen.Tap("Save");

            Assert.Equal((TimeSpan.FromMinutes(60), 10000), (Setting(NormeVanKeys.PhysicalActivityTargetSettings), Setting(NormeVanKeys.StepCounterTargetSettings)));
            // The same step count against twice the goal shows about half the percentage: 179%
            // becomes 89%, and the message drops from "Well done" to halfway.
            Assert.Contains("10000\n  89% of your goal", TestApp.Lines(Screen.Render()));
            Assert.Contains("More than halfway there, keep going.", Screen.Render());
            Screen.Back();
            // The menu tile follows the new goal: 90 min against 60 min is 150%.
            Assert.Contains("Movement\n    90 min\n    150% of your goal", TestApp.Lines(Screen.Render()));
        }

        [Fact]
        public void AClosedInfoBannerStaysClosedAndMovesBelowTheGoal()
        {
            StartWellbeing();
            Screen.Tap("tab Wellbeing");
            Screen.Tap("Movement");

            // Closing the banner stores ShowPhysicalActivityBanner as false. The dashboard is
            // reopened to prove the choice outlives the page.
            Screen.Tap("TA-InfoBannerCloseButton");
            Screen.Back();
            Screen.Tap("Movement");

            Assert.False(Setting(NormeVanKeys.ShowPhysicalActivityBanner));
            Assert.DoesNotContain("TA-InfoBannerCloseButton", Screen.Render());
            // The banner's text stays on the page without its close button and now ends it, below
            // the goal.
            Assert.EndsWith("Why movement matters\n  Moving every day keeps you fit and well.\n", TestApp.Lines(Screen.Render()));
        }

        [Fact]
        public void SyncReminderShowsOnceHoursWereMissedUntilItIsClosed()
        {
            StartWellbeing();
            // The same three passes as the average test leave hours without data, which brings up
            // the sync reminder.
            Pass(1);
            Pass(60);
            Pass(30 * 60);

            Screen.Tap("tab Wellbeing");
            Assert.Contains("Sync your data", Screen.Render());
            Screen.Tap("TA-InfoBannerCloseButton");
            // A round trip through another tab rebuilds the wellbeing page, proving the closed
            // reminder stays hidden.
            Screen.Tap("tab Account");
            Screen.Tap("tab Wellbeing");

            Assert.DoesNotContain("Sync your data", Screen.Render());
            // Closing the reminder stores the missed hours at that moment, 6.0.
            Assert.Equal(6.0, Setting(NormeVanKeys.PopupShownForMissedOperationTimeHours));
        }

        [Fact]
        public void GuestsAreAskedToLogInAndLoggingInLiftsTheLimits()
        {
            StartAsGuest();
            Screen.Tap("tab Wellbeing");
            Assert.Contains("Log in to keep your wellbeing data.", Screen.Render());
            Screen.Tap("Movement");

            // The first tap on the week tab brings up a login prompt that Close dismisses. The
            // second tap goes on through Log in and the sign-up page to leave guest mode.
            Screen.Tap("TA-WeekButton");
            Screen.Tap("Close");
            Screen.Tap("TA-WeekButton");
            Screen.Tap("Log in");
            Screen.Tap("TA-GoToSignUpPage");

            // Once logged in, the guest banner is gone and Edit goal opens the goal page instead
            // of a prompt.
            Assert.DoesNotContain("Log in to keep your wellbeing data.", Screen.Render());
            Screen.Tap("Edit goal");
            Assert.Contains("Daily movement goal", Screen.Render());
        }

        [Fact]
        public void CalorieSettingsStoreHeightAndWeightAndTheDistanceTileFollows()
        {
            StartWithData();
            Screen.Tap("Calories");

            Screen.Type("cm", "190");
            Screen.Type("kg", "100");
            // A height that does not parse leaves nothing to save.
            Screen.Type("cm", "1 90");
            // With the height not parsing, Save stays disabled. The valid value is typed again
            // before saving.
            Assert.Contains("[tap]: Save (disabled)", Screen.Render());
            Screen.Type("cm", "190");
            Screen.Tap("Save");
            Assert.Contains("Your height and weight were saved.", Screen.Render());
            Screen.Back();
            Screen.Tap("Steps");
            Screen.Tap("Label#3");

            // Height and weight are stored in metric, whatever is shown.
            Assert.Equal((190.0, 100.0), (Setting(NormeVanKeys.UserHeight).HeightInCm, Setting(NormeVanKeys.UserWeight).WeightInKg));
            // The tile reckons with the height as shown in feet and inches: 190 cm is 6 ft 3 in.
            Assert.Contains("Distance walked\n  [tap] Label#2\n  7.09 km\n  Calories burned\n  [tap] Label#3\n  638 kcal", TestApp.Lines(Screen.Render()));
            // The calorie info popup opened through Label#3 explains how the calorie figure is
            // reached.
            Assert.Contains("Calories are estimated from your distance and weight.", Screen.Render());
        }

        [Fact]
        public void OnboardingPageShowsInTheOnboardingColoursOfTheBrand()
        {
            // The same data folder is used for both starts, so the second StartApp runs on what
            // the first one left.
            var dataFolder = TestApp.NewDataFolder();
            StartWellbeing(dataFolder);

            StartApp(dataFolder: dataFolder);

            var colors = _app.Get<Component.Contracts.IColorRepository>();
            var page = (Grid)Screen.Find("TA_WellbeingOnboardingView_Grid");
            // Both colours are read from the repository under the onboarding keys, so the test
            // follows the brand's colours without fixing them.
            Assert.Equal((Color)colors.Retrieve(Component.Onboarding.ColorKeys.BackgroundColor).Result, page.BackgroundColor);
            Assert.Equal((Color)colors.Retrieve(Component.Onboarding.ColorKeys.TextColor).Result, ((Label)Screen.Find("Wellbeing")).TextColor);
            Screen.Tap("Close");
            Assert.DoesNotContain("== Popup", Screen.Render());
        }

        [Fact]
        public void DebugMenuSimulatesAReadoutOnTheLastSyncLabel()
        {
            StartWellbeing();
            Screen.Tap("tab Wellbeing");
            Screen.Tap("Movement");
            OpenDebugMenu();

            // The simulated readout shows "Updating…" on the last-sync label until the clock has
            // moved on ten seconds.
            Screen.Tap("Simulate Data Readout");
            Screen.Back();
            Assert.Contains("Updating…", Screen.Render());
            for (var second = 0; second < 10; second++)
            {
                _clock.Advance(TimeSpan.FromSeconds(1));
            }

            Assert.Contains("Updated just now", Screen.Render());
        }

        [Fact]
        public void HeightAndWeightAreShownInTheChosenUnitsAndTheDistanceInMilesWhereSet()
        {
            StartWithData();
            Screen.Tap("Calories");

            // 180 cm is 70.9 in, shown as 5 ft 11 in. 100 kg is 220.5 lbs, shown as 220.
            Screen.Type("cm", "180");
            Screen.Type("kg", "100");
            Screen.Tap("ft/in");
            Screen.Tap("lbs");
            Assert.Contains("[type] ft: 5\n  [type] in: 11", TestApp.Lines(Screen.Render()));
            Assert.Contains("[type] lbs: 220", Screen.Render());
            Screen.Type("ft", "6");
            Screen.Type("in", "0");
            // Switching back to cm converts the typed 6 ft 0 in: 72 in × 2.54 = 182.88, shown as
            // 183.
            Screen.Tap("cm");
            Assert.Contains("[type] cm: 183", Screen.Render());
            // The unit for distance is set straight through the configuration service, since
            // nothing on the calorie page sets it.
            TestApp.Run(_app.Get<Component.Contracts.IConfigurationService>().SetConfiguration(NormeVanKeys.MeasurementUnit, MeasurementUnit.Mile));
            Screen.Back();
            Screen.Tap("Steps");

            // No Save was tapped, so the distance stays the 5.84 km of the step dashboard: 5.84 /
            // 1.609 = 3.63 mi.
            Assert.Contains("3.63 mi", Screen.Render());
        }

        [Fact]
        public void HistoryLabelsFollowThePeriodAndMarkTheCurrentSlot()
        {
            StartWithData();
            // The clock is read before any taps, so the expected day and month labels are built
            // from the same moment as the chart's.
            var now = _clock.Now;
            Screen.Tap("Steps");

            Screen.Tap("TA-TodayButton");
            // After StartWithData the clock stands at 13:00, so Afternoon, index 1, is the current
            // slot.
            AssertLabels(new[] { "Morning", "Afternoon", "Evening" }, 1);
            Screen.Tap("TA-WeekButton");
            // The week runs from six days ago to today, and today is the last label, index 6.
            AssertLabels(Enumerable.Range(-6, 7).Select(day => now.AddDays(day).ToString("ddd", CultureInfo.CurrentCulture)), 6);
            Screen.Tap("TA-YearButton");
            // The year shows the first letter of each month name over the last twelve months, with
            // the current month last.
            AssertLabels(Enumerable.Range(-11, 12).Select(month => now.AddMonths(month).ToString("MMM", CultureInfo.CurrentCulture).Substring(0, 1)), 11);
        }

        [Fact]
        public void GuestsSeeOnlyTodayAndCannotSetGoals()
        {
            StartAsGuest();
            Screen.Tap("tab Wellbeing");
            Screen.Tap("Hearing");

            // Each locked period and Edit goal must show the same login prompt, and Back must
            // close it before the next tap.
            foreach (var period in new[] { "TA-WeekButton", "TA-MonthButton", "TA-YearButton", "Edit goal" })
            {
                Screen.Tap(period);
                Assert.Contains("Log in to see your history and set goals.", Screen.Render());
                Screen.Back();
            }

            // None of the taps changed the selection, so the chart stays on the three times of
            // today.
            Assert.Equal(HistoricPeriod.ThreeTimesOfToday, _app.Get<Component.Wellbeing.NormeVan.ViewModel.HearingActivity.HearingActivityDashboardViewModel>().HistoryViewModel.CurrentHistorySelection);
            // Only the three time slots carry labels; the closing entry has none.
            Assert.Equal(3, HistoryChart().Chart.Entries.Count(e => !string.IsNullOrEmpty(e.Label)));
            // The locked week tab is drawn in the shared disabled text colour from the App's
            // resources.
            Assert.Equal((Color)(System.Drawing.Color)Application.Current.Resources["Wellbeing.Global_DisabledTextColor"], ((Label)((Frame)Screen.Find("TA-WeekButton")).Content).TextColor);
        }

        [Fact]
        public void AGoalOfZeroIsStoredAsOneStepOfThePickerAndAGoalSwitchedOffShowsNone()
        {
            StartWithData();
            Screen.Tap("Movement");

            Screen.Tap("Edit goal");
            Screen.Set("min", "0 min");
            Screen.Tap("Save");
            // A goal of 0 min is stored as 10 min, so today's 90 min shows as 900%.
            Assert.Equal(TimeSpan.FromMinutes(10), Setting(NormeVanKeys.PhysicalActivityTargetSettings));
            Assert.Contains("900% of your goal", Screen.Render());
            Screen.Back();
            Screen.Tap("Hearing");
            Screen.Tap("Edit goal");
            Screen.Set("h", "0 h");
            Screen.Set("CustomSwitch", "off");
            Screen.Tap("Save");

            // Zero hours is stored as 15 min for hearing. Switching the goal off stores the
            // enabled flag as false, and the dashboard then offers "Set goal".
            Assert.Equal((TimeSpan.FromMinutes(15), false), (Setting(NormeVanKeys.HearingActivityTargetSettings), Setting(NormeVanKeys.HearingActivityTargetSettingsEnabled)));
            Assert.Contains("No goal set", Screen.Render());
            Assert.Contains("[tap] Frame\n    Set goal", TestApp.Lines(Screen.Render()));
        }

        /// <summary>
        /// Three hours of the simulated pair, 10:00 to 13:00: half an hour of moderate movement
        /// and an hour of fast movement; then the wellbeing tab.
        /// </summary>
        private void StartWithData()
        {
            // Pass(180) covers the three hours of the summary. The first pass sets the simulated
            // pair going before them.
            StartWellbeing();
            Pass(1);
            Pass(180);
            Screen.Tap("tab Wellbeing");
        }

        private void StartAsGuest()
        {
            StartApp(settings: settings => settings.SignInBrand = "NorriVio");
            // The onboarding is skipped forward to the guest choice. The loop then runs until the
            // main tabs have rendered the wellbeing tab.
            Screen.Tap("TA-Onboarding_ForwardBtn");
            Screen.Tap("Continue as guest");
            TestApp.RunUntil(() => Screen.Render().Contains("tab Wellbeing"));
        }

        /// <summary>
        /// Each call blocks on a fresh calculation, so Today and History always read the data as it
        /// stands at the moment of the assertion.
        /// </summary>
        private WellbeingData Data() => _app.Get<IActivityCalculator>().CalculateWellbeingData().Result;

        private ActivityRecord Today(Activity activity) => Data().ForActualPeriod(ActualPeriod.Today, activity);

        private IEnumerable<ActivityRecord> History(HistoricPeriod period, Activity activity) => Data().ForHistoricPeriod(period, activity);

        /// <summary>
        /// The chart is looked up anew on each call, so after a period tap the redrawn chart is the
        /// one checked.
        /// </summary>
        private static ChartView HistoryChart() => (ChartView)Screen.Find("TA-ActivityChart");

        /// <summary>
        /// The chart's bars are the records' values; a last empty entry closes the chart.
        /// </summary>
        private static void AssertBars(IEnumerable<Microcharts.Entry> entries, IEnumerable<float> values)
        {
            // SkipLast(1) drops the empty closing entry before the values are compared in order. A
            // missing or extra bar fails the comparison.
            Assert.Equal(values.ToList(), entries.SkipLast(1).Select(entry => entry.Value).ToList());
            Assert.Equal(0, entries.Last().Value);
        }

        /// <summary>
        /// The drawn chart holds bars of each colour.
        /// </summary>
        private static void AssertDrawn(params SKColor[] barColors)
        {
            // The chart's PNG is decoded so the colours can be checked pixel by pixel. Each bar
            // colour must match at least one pixel exactly.
            using (var bitmap = SKBitmap.Decode(HistoryChart().Png))
            {
                var pixels = bitmap.Pixels;
                Assert.All(barColors, color => Assert.Contains(color, pixels));
            }
        }

        /// <summary>
        /// The labels of the bars, the current slot's in black.
        /// </summary>
        private static void AssertLabels(IEnumerable<string> labels, int current)
        {
            // The closing entry is dropped first. FindIndex gives -1 when no label is black, which
            // fails against any expected slot.
            var entries = HistoryChart().Chart.Entries.SkipLast(1).ToList();
            Assert.Equal(labels, entries.Select(entry => entry.Label));
            Assert.Equal(current, entries.FindIndex(entry => entry.TextColor == SKColors.Black));
        }
    }
}
