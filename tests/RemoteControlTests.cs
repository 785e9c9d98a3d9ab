/*
 * Tests the remote control on the home screen against HearingAidSimulator's pair of aids: each
 * test calls Home to start the App, adjust the simulator beforehand if asked, and usually sign in.
 * It then acts through Screen taps and slider sets, and reads the aids' registers by name through
 * Left and Right or through the App's services. _app holds the App from the latest Home call, and
 * Simulator, Left and Right resolve through it on each access, so after a restart they point at
 * the new App's aids. Registers read as numbers and are cast to enums where the test compares
 * modes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using HearingAidSimulation;
using Host;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using Xunit;

namespace FrontEnd.Tests
{
    /// <summary>
    /// The remote control (023/024) as the App joins it, on the home screen's first tab, against
    /// the simulated pair of hearing aids; then the rules and error paths its jobs rest on.
    /// </summary>
    public class RemoteControlTests
    {
        /// <summary>
        /// Replaced by every Home call; tests that start the App twice use the second App
        /// afterwards.
        /// </summary>
        private DRALADEX.App _app;

        private HearingAidSimulator Simulator => _app.Get<HearingAidSimulator>();

        private SimulatedHearingInstrument Left => Simulator.Pair.Instrument(Side.Left);

        private SimulatedHearingInstrument Right => Simulator.Pair.Instrument(Side.Right);

        [Fact]
        public void HomeShowsTheTabsThePairSupportsAndSwitchesBetweenThem()
        {
            // With zero TV boxes on both aids, the home screen offers no streaming tab while the
            // other feature tabs remain.
            Home(aids => aids.Pair.SetAll("NumberOfTvBoxes", 0));

            var screen = Screen.Render();
            Assert.Contains("[tap] tab Remote control (selected)", screen);
            Assert.Contains("[set] LeftVolumeSlider", screen);
            Assert.Contains("TinnitusTab", screen);
            Assert.Contains("DirectionalHearingTab", screen);
            Assert.DoesNotContain("StreamingTab", screen);

            Screen.Tap("TinnitusTab");
            Assert.Contains("[set] LeftTinnitusSlider", Screen.Render());
            Screen.Tap("ControlTab");
            Assert.Contains("[set] LeftVolumeSlider", Screen.Render());
        }

        [Fact]
        public void ProgramBarOpensTheListThatSwitchesAndRenamesPrograms()
        {
            Home();
            Screen.Tap("ProgramBar");
            // The second list entry sets ActiveHearingProgram to 1: labels count from 1 and the
            // register from 0.
            Screen.Tap("Program 2");
            Assert.Equal(1, Left["ActiveHearingProgram"]);

            Screen.Tap("EditButton");
            Screen.Tap("Program 2");
            Screen.Type("ProgramNameEntry", "Kitchen");
            Screen.Tap("SaveButton");
            Screen.Tap("CloseButton");

            var screen = Screen.Render();
            // The list entry shows the label with the new name on the indented line below, and the
            // program service stores the name for program id 1.
            Assert.Contains("Program 2\n    Kitchen", TestApp.Lines(screen));
            Assert.DoesNotContain("Universal", screen);
            Assert.Equal("Kitchen", _app.Get<IProgramService>().Programs.Single(program => program.ProgramId == 1).Program.UserDefinedName);
        }

        [Fact]
        public void VolumeSlidersWriteTheirSideOrBothAndOtherPartsHearOfIt()
        {
            Home();
            var changes = new List<VolumeChangedEventArgs>();
            // Subscribed only after Home, so the recorded list holds just the two slider changes
            // below.
            _app.Get<INotifyVolumeChanged>().VolumeChanged += (sender, args) => changes.Add(args);

            Screen.Set("LeftVolumeSlider", "11");
            // Both sides start at 8 and the sliders start independent, so setting the left slider
            // to 11 leaves the right at 8.
            Assert.Equal((11, 8), (Left["CurrentVcPosition"], Right["CurrentVcPosition"]));
            Screen.Tap("AdjustIndependentlyToggle");
            Assert.DoesNotContain("RightVolumeSlider", Screen.Render());
            Screen.Set("LeftVolumeSlider", "5");

            // Once coupled, the single left slider writes both sides: 5 and 5.
            Assert.Equal((5, 5), (Left["CurrentVcPosition"], Right["CurrentVcPosition"]));
            // The two changes arrive as 8 to 11 Increased, then 11 to 5 Decreased; the coupled
            // write raises one event, not one per side.
            Assert.Equal(new[] { (8, 11, VolumeStatus.Increased), (11, 5, VolumeStatus.Decreased) }, changes.Select(change => (change.OldValue, change.NewValue, change.Action)));
        }

        [Fact]
        public void DecouplingIsOfferedOnlyWhenEverySideCanAndTheChoiceIsKept()
        {
            var dataFolder = TestApp.NewDataFolder();
            Home(dataFolder: dataFolder);
            Screen.Tap("AdjustIndependentlyToggle");
            // Restarts on the same folder without signing in; the coupled choice persists, so
            // there is still no right slider.
            Home(dataFolder: dataFolder, signIn: false);
            Assert.DoesNotContain("RightVolumeSlider", Screen.Render());

            // With the right aid unable to set its volume independently, neither the toggle nor a
            // right slider is shown.
            Home(aids => aids.Pair.Instrument(Side.Right)["VolumeIndependent"] = 0);

            var screen = Screen.Render();
            Assert.DoesNotContain("AdjustIndependentlyToggle", screen);
            Assert.DoesNotContain("RightVolumeSlider", screen);
        }

        [Fact]
        public void MaskModeToggleExplainsItselfOnceAndIsRefusedWhileStreaming()
        {
            Home();
            Screen.Tap("MaskModeToggle");
            // The first tap shows an explanatory alert, and the mode is written only after OK.
            Assert.Contains("== Alert: Tinnitus mask mode", Screen.Render());
            Screen.Tap("OK");
            Assert.Equal(MaskMode.Movement, (MaskMode)Left["MaskMode"]);

            Screen.Tap("MaskModeToggle");
            // The second tap switches back to Normal without an alert.
            Assert.Equal(MaskMode.Normal, (MaskMode)Left["MaskMode"]);
            Simulator.Pair.SetAll("StreamingSource", (double)StreamingSource.TvBox);
            Screen.Tap("MaskModeToggle");

            // While a TV box streams, the tap shows the refusal text and leaves the mode as it
            // was.
            Assert.Contains("The mask mode cannot be changed while streaming.", Screen.Render());
            Assert.Equal(MaskMode.Normal, (MaskMode)Left["MaskMode"]);
        }

        [Fact]
        public void SixthTapOnTheVolumeTitleOpensTheDebugPage()
        {
            Home();
            // Five taps keep HomePage; the sixth is what opens the debug page.
            TestApp.Tap("VolumeTitle", 5);
            Assert.StartsWith("== Page: HomePage", Screen.Render());

            Screen.Tap("VolumeTitle");

            Assert.Contains("DebugPage", Screen.Render());
            // The debug page replaces the home content, so the wellbeing shortcut is no longer
            // rendered.
            Assert.DoesNotContain("WellbeingButton", Screen.Render());
        }

        [Fact]
        public void WellbeingShortcutShowsTheWellbeingTab()
        {
            Home();

            Screen.Tap("WellbeingButton");

            var screen = Screen.Render();
            Assert.Contains("[tap] tab Wellbeing (selected)", screen);
            Assert.Contains("Steps", screen);
        }

        [Fact]
        public void LicenceBadgeShowsOnTheVolumeTabOnceTheSyncFindsTheStoredContractExpired()
        {
            Home();
            Assert.DoesNotContain("Licence expired", Screen.Render());

            // The expired contract is stored after start; reconnecting the left aid makes the App
            // sync again and find it expired.
            HearingAsAServiceTests.StoreExpiredContract(_app, hoursWritten: false);
            Simulator.Disconnect(Side.Left);
            Simulator.Connect(Side.Left);

            TestApp.RunUntil(() => Screen.Render().Contains("Licence expired"));
        }

        [Fact]
        public void CrosTabSetsTheCrosVolumeAndTheAidsOwnVolume()
        {
            // Giving the left aid CROS volume in programs 0 to 3 makes the home screen show a CROS
            // slider and a single volume slider.
            Home(aids => aids.Pair.Instrument(Side.Left).Set("CrosVolumeSupportedPrograms", 0, 1, 2, 3));

            Screen.Set("CrosSlider", "6");
            Screen.Set("VolumeSlider", "10");

            Assert.Equal(6, Left["CrosVolume"]);
            // The CROS value goes to the left aid, while the single volume slider writes both
            // sides.
            Assert.Equal((10, 10), (Left["CurrentVcPosition"], Right["CurrentVcPosition"]));
        }

        [Fact]
        public void TinnitusSliderSetsTheNoiseOfBothSides()
        {
            Home();
            Screen.Tap("TinnitusTab");

            Screen.Set("LeftTinnitusSlider", "6");

            // The left tinnitus slider writes the same noise level to both sides, and no right
            // tinnitus slider is shown.
            Assert.Equal((6, 6), (Left["TinnitusVolume"], Right["TinnitusVolume"]));
            Assert.DoesNotContain("RightTinnitusSlider", Screen.Render());
        }

        [Fact]
        public void SoundBalanceSliderSetsBothSidesAndIsKeptInTheProgram()
        {
            Home();
            Screen.Tap("SoundBalanceTab");

            Screen.Set("SoundBalanceSlider", "3");

            Assert.Equal((3, 3), (Left["SoundBalancePosition"], Right["SoundBalancePosition"]));
            // The balance value is also stored as ScValue on the current program the program
            // service returns.
            Assert.Equal(3, TestApp.Run(_app.Get<IProgramService>().GetCurrentProgram()).ScValue);
        }

        [Fact]
        public void StreamingTabStartsAndStopsTheTvBoxAndSetsItsVolume()
        {
            Home();
            Screen.Tap("StreamingTab");
            Assert.Contains("Not streaming", Screen.Render());

            Screen.Tap("TvBoxButton");
            Assert.Contains("Streaming from TV box", Screen.Render());
            Screen.Set("StreamingVolumeSlider", "12");
            // The streaming volume slider exists only while streaming, and its value reaches the
            // left aid.
            Assert.Equal(12, Left["StreamingVolume"]);
            Screen.Tap("TvBoxButton");

            // A second tap on the same button stops streaming and removes the volume slider.
            Assert.Equal(StreamingSource.None, (StreamingSource)Left["StreamingSource"]);
            Assert.DoesNotContain("StreamingVolumeSlider", Screen.Render());
        }

        [Fact]
        public void DirectionalTabSetsTheDirectionAndTheZoom()
        {
            Home();
            Screen.Tap("DirectionalHearingTab");

            Screen.Tap("LeftButton");
            Assert.Equal(Slnf.LockLeft, (Slnf)Left["Slnf"]);
            Screen.Tap("FrontButton");
            Screen.Set("ZoomSlider", "3");
            // Zoom step 3 is stored as FrontAnd120Degrees while the direction stays LockFront.
            Assert.Equal((Slnf.LockFront, IntelliZoom.FrontAnd120Degrees), ((Slnf)Left["Slnf"], (IntelliZoom)Left["IntelliZoom"]));
            Screen.Tap("Status360Button");

            // The 360 setting reaches the right aid too, and the zoom slider disappears.
            Assert.Equal(IntelliZoom.Status360, (IntelliZoom)Right["IntelliZoom"]);
            Assert.DoesNotContain("ZoomSlider", Screen.Render());
        }

        [Fact]
        public void ModesBannerSwitchesBassBoostAmbientAndTheFavouriteMode()
        {
            Home();

            Screen.Tap("BassBoostToggle");
            Screen.Tap("AmbientModeToggle");
            Screen.Tap("MyModeToggle");

            // After one tap on each toggle, bass boost is On, ambient mode sets LockFront with
            // IZoom1 and the favourite mode writes Music.
            Assert.Equal(BabyBoomer.On, (BabyBoomer)Left["BabyBoomer"]);
            Assert.Equal((Slnf.LockFront, IntelliZoom.IZoom1), ((Slnf)Left["Slnf"], (IntelliZoom)Left["IntelliZoom"]));
            Assert.Equal(TemporaryHearingInstrumentSetting.Music, (TemporaryHearingInstrumentSetting)Left["TemporaryHearingInstrumentSetting"]);
            Screen.Tap("AmbientModeToggle");
            // Turning ambient mode off writes Off and IZoom5 instead.
            Assert.Equal((Slnf.Off, IntelliZoom.IZoom5), ((Slnf)Left["Slnf"], (IntelliZoom)Left["IntelliZoom"]));
        }

        [Fact]
        public void PickedFavouriteModeIsTheOneTheBannerSwitches()
        {
            Home();
            Screen.Tap("MyModeListButton");

            Screen.Tap("Relax");
            // Picking an entry closes the list and returns to HomePage.
            Assert.StartsWith("== Page: HomePage", Screen.Render());
            Screen.Tap("MyModeToggle");

            // The toggle then writes the picked Relax setting, checked on the right aid.
            Assert.Equal(TemporaryHearingInstrumentSetting.Relax, (TemporaryHearingInstrumentSetting)Right["TemporaryHearingInstrumentSetting"]);
        }

        [Fact]
        public void InformationProviderAnswersForTheHostAndFalseWithoutHearingAids()
        {
            Home();
            var information = _app.Get<IInformationProvider>();
            // With the pair connected, all four answers are true.
            Assert.True(TestApp.Run(information.IsVolumeControlDecoupled()) && TestApp.Run(information.IsAnyProgramSupportsTinnitus()) && TestApp.Run(information.IsAnyProgramSupportsSoundBalance()) && TestApp.Run(information.IsDirectionalHearingSupported()));

            Simulator.Disconnect(Side.Right);
            Simulator.Disconnect(Side.Left);

            // With both aids disconnected, all four answers are false.
            Assert.False(TestApp.Run(information.IsVolumeControlDecoupled()) || TestApp.Run(information.IsAnyProgramSupportsTinnitus()) || TestApp.Run(information.IsAnyProgramSupportsSoundBalance()) || TestApp.Run(information.IsDirectionalHearingSupported()));
        }

        [Fact]
        public void ChangesMadeOnTheAidsAreShownAndKeptForReadsWithoutConnection()
        {
            Home();

            Left["CurrentVcPosition"] = 3;
            Right["TinnitusVolume"] = 2;
            // A register changed on the aid appears on the slider without any action in the App.
            Assert.Contains("[set] LeftVolumeSlider: 3", Screen.Render());
            Simulator.Disconnect(Side.Right);
            Simulator.Disconnect(Side.Left);

            // After both aids disconnect, the volume and tinnitus services still return the last
            // values read, 3 and 2, and the slider still shows 3.
            Assert.Equal(3, TestApp.Run(_app.Get<IVolumeService>().GetAsync(Side.Left)).SliderValue);
            Assert.Equal(2, TestApp.Run(_app.Get<ITinnitusVolumeService>().GetAsync(Side.Right)).SliderValue);
            Assert.Contains("[set] LeftVolumeSlider: 3", Screen.Render());
        }

        [Fact]
        public void WriteRefusedWhileATonePlaysShowsTheToneErrorAndKeepsTheVolume()
        {
            Home();
            // A playing tone makes the aid refuse writes.
            Left["TonePlaying"] = 1;

            Screen.Set("LeftVolumeSlider", "12");

            Assert.Contains("== Alert: Hearing aid busy", Screen.Render());
            // The refused write raises the busy alert and leaves the volume at 8.
            Assert.Equal(8, Left["CurrentVcPosition"]);
        }

        [Fact]
        public void MonauralSystemShowsItsOneSideOnTheLeftSlider()
        {
            Home();
            // A right-only system with volume 4, a fixed coupling and a connected state replaces
            // the pair.
            var single = new SimulatedHearingInstrument(Side.Right, "SIM0002R");
            single.Set("CurrentVcPosition", 4);
            single.Set("VolumeIndependent", 0);
            single.Set("ConnectionStatus", (double)ConnectionStatus.Connected);
            Simulator.Select(new SimulatedHearingSystem(_app.Services, single));
            // The component is refreshed so the page is rebuilt for the new system.
            _app.Get<IRemoteControlClientHelper>().RefreshComponent(true);
            Assert.Contains("[set] LeftVolumeSlider: 4", Screen.Render());

            Screen.Set("LeftVolumeSlider", "9");

            // The left slider shows and writes the only aid's value even though that aid is the
            // right one.
            Assert.Equal(9, single["CurrentVcPosition"]);
            Assert.DoesNotContain("RightVolumeSlider", Screen.Render());
        }

        [Fact]
        public void TabOfAFeatureTheNewProgramLacksFallsBackToTheVolumeTab()
        {
            Home();
            Screen.Tap("TinnitusTab");

            // Register value 2 is the third program, which the UI labels Program 3; it lacks
            // tinnitus, so the open tab falls back to volume.
            Simulator.Pair.SetAll("ActiveHearingProgram", 2);

            var screen = Screen.Render();
            Assert.DoesNotContain("TinnitusTab", screen);
            Assert.Contains("[set] LeftVolumeSlider", screen);
            Assert.Contains("Program 3", screen);
        }

        private void Home(Action<HearingAidSimulator> aids = null, string dataFolder = null, bool signIn = true)
        {
            // The callback runs before the App starts and receives that App's simulator; a null
            // callback leaves the aids as they are.
            _app = TestApp.Start(dataFolder, beforeStart: app => aids?.Invoke(app.Get<HearingAidSimulator>()));
            if (signIn)
            {
                // Signing in is skipped only when the caller asks, as on a restart over a folder
                // that is already signed in.
                TestApp.SignIn();
            }
        }
    }
}
