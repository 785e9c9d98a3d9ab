using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Component.Contracts;
using Component.Contracts.Models;
using Component.DigitalAssistant;
using Component.DigitalAssistant.Chat;
using Component.DigitalAssistant.Configuration.DigitalAssistant;
using Component.DigitalAssistant.Facade;
using Component.DigitalAssistant.Forms.ViewModels;
using Component.DigitalAssistant.Wrapper.Adapter;
using DigitalAssistant.Backend;
using HearingAidSimulation;
using Host;
using IdentityProvider;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Logger;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using Xunit;

namespace FrontEnd.Tests
{
    /// <summary>
    /// The digital assistant (004) as the App joins it: the chat on the home screen's Assistant
    /// tab, against the simulated pair of hearing aids and the assistant's backend stand-in; then
    /// the rules and error paths its jobs rest on.
    /// </summary>
    public class DigitalAssistantTests
    {
        /// <summary>
        /// Set by each test through TestApp.Start or OpenChat; the Simulator, Left, Right and
        /// Adapter properties read through it, so they can only be used after a start.
        /// </summary>
        private DRALADEX.App _app;

        public DigitalAssistantTests()
        {
            // xUnit builds a new instance for each test, so this runs before every test; two tests
            // set FailWith and one that fails early would never reach its own reset.
            Backend.FailWith = null;
        }

        private static DigitalAssistantServer Backend => DigitalAssistantServer.On(TestApp.DigitalAssistantPort);

        private HearingAidSimulator Simulator => _app.Get<HearingAidSimulator>();

        private SimulatedHearingInstrument Left => Simulator.Pair.Instrument(Side.Left);

        private SimulatedHearingInstrument Right => Simulator.Pair.Instrument(Side.Right);

        private IDigitalAssistantAdapter Adapter => _app.Get<IDigitalAssistantAdapter>();

        /// <summary>
        /// The assistant's id in the right hearing aid, which stands for the pair.
        /// </summary>
        private string Guid => new Guid(Right.Values("DigitalAssistantGuid").Select(value => (byte)value).ToArray()).ToString();

        [Fact]
        public void ChatStartsAfterItsOnboardingAndAnsweringWalksTheGraph()
        {
            _app = TestApp.Start();
            TestApp.SignIn();

            // The first visit to the tab shows the onboarding alert, and OK dismisses it to reach
            // the graph's first question.
            Assert.Contains("== Alert: Your hearing assistant", Tap("tab Assistant"));
            var screen = Tap("OK");
            Assert.Contains("Hello! I am your hearing assistant.", screen);
            Assert.Contains("[tap]: Music", screen);
            Assert.True(Logged("[DigitalAssistantStarted, True]"));
            Assert.Equal("hi-type:1/12/34/2", Adapter.GetConfiguration<string>("RightHiTypeUri").Result);
            Assert.Equal("1.2.3", Adapter.GetFirmwareVersion());

            screen = Tap("Speech");
            Assert.Contains("How does speech sound?", screen);
            Assert.Contains("[tap]: Too soft", screen);
            // Answering replaces the root choices with the follow-up question's, so Music is no
            // longer offered.
            Assert.DoesNotContain("[tap]: Music", screen);
            // Selections are tracked only with the user's consent.
            Assert.False(Logged("DigitalAssistantUserSelection"));
            // Leaving the tab and coming back shows no alert again, so the onboarding appears
            // once.
            Tap("tab Account");
            Assert.DoesNotContain("== Alert", Tap("tab Assistant"));
        }

        [Fact]
        public void HearingAidsWithoutTheAssistantGetNoOnboarding()
        {
            // beforeStart runs before the App starts, so both aids already report the assistant as
            // off and the chat opens straight at its root question.
            _app = TestApp.Start(beforeStart: app => app.Get<HearingAidSimulator>().Pair.SetAll("DigitalAssistantEnable", 0));
            TestApp.SignIn();

            var screen = Tap("tab Assistant");
            Assert.DoesNotContain("== Alert", screen);
            Assert.Contains("What would you like to improve?", screen);
        }

        [Fact]
        public void GraphIsCachedWithItsETagAndARestartSkipsTheIntroductionWithinTwoWeeksOfUse()
        {
            OpenChat();
            Tap("Music");
            // HTTP ETags are quoted strings, so a stored value starting with a quote shows the
            // ETag from the backend's answer was kept.
            Assert.StartsWith("\"", Adapter.GetConfiguration<string>("DialogEngineETag").Result);
            Assert.NotEmpty(Adapter.GetConfiguration<List<Component.DigitalAssistant.Models.NodeSource>>("DialogEngineGraph").Result);

            // A restart within the usage window skips both the introduction and the question
            // answered before it.
            var screen = Restart();
            Assert.DoesNotContain("Hello! I am your hearing assistant.", screen);
            Assert.DoesNotContain("How does music sound?", screen);
            Assert.Contains("What would you like to improve?", screen);

            // Resetting the usage tracker makes the next restart count as a first use again.
            TestApp.Run(_app.Get<Component.DigitalAssistant.Utility.IDigitalAssistantUsageTracker>().Reset());
            Assert.Contains("Hello! I am your hearing assistant.", Restart());
        }

        [Fact]
        public void SolutionIsAppliedToTheHearingAidsAndCanBeImprovedUndoneTriedOtherwiseAndKept()
        {
            OpenChat();
            // The volume position is checked below after the step moves it from 12 to 7.
            Left["CurrentVcPosition"] = 12;
            // The hearing aids' own fitting, which every step moves from.
            var fitting = new double[] { 1, 1, 1, 1, 1, 1, 1, 1 };
            foreach (var side in new[] { Left, Right })
            {
                side.Set("CbfsGainOffsetRelax", fitting);
                side["NaturalFocusStrengthPreset"] = 4;
            }
            Tap("Speech");

            // Worked through: every Relax band goes from the fitting's 1 to 3, Music stays all
            // zero, the last Challenging band reads 2, and the change flag in the right aid
            // becomes 1.
            var screen = Tap("Too soft");
            Assert.Contains("Your hearing aids have new settings.", screen);
            Assert.Equal(new double[] { 3, 3, 3, 3, 3, 3, 3, 3 }, Left.Values("CbfsGainOffsetRelax"));
            Assert.Equal(new double[8], Right.Values("CbfsGainOffsetMusic"));
            Assert.Equal(2, Right.Values("CbfsGainOffsetChallenging")[7]);
            Assert.Equal(7, Left["CurrentVcPosition"]);
            Assert.Equal(1, Right["DigitalAssistantSettingsChanged"]);

            screen = Tap("Undo the change");
            Assert.Contains("I undid the change.", screen);
            // Undo restores the fitting on both sides, not only the side the checks above looked
            // at.
            Assert.Equal(fitting, Left.Values("CbfsGainOffsetRelax"));
            Assert.Equal(fitting, Right.Values("CbfsGainOffsetRelax"));

            // Another way starts from the same fitting.
            Tap("Try something else");
            // The other way moves the preset from the 4 set above to 6, and Improve further moves
            // it on to 8.
            Assert.Equal(6, Right["NaturalFocusStrengthPreset"]);
            Tap("Improve further");
            Assert.Equal(8, Left["NaturalFocusStrengthPreset"]);

            screen = Tap("Keep it");
            Assert.Contains("Good, the new settings stay.", screen);
            Assert.Contains("What else can I help you with?", screen);
            Assert.Contains("[tap]: That's all", screen);
        }

        [Fact]
        public void StreamedSoundIsAdjustedByItsStreamingSettingsUntilTheStreamingChanges()
        {
            // The pair is streaming from the TV box before the App starts, so the first answer
            // already uses the TV streaming settings.
            OpenChat(beforeStart: app => app.Get<HearingAidSimulator>().Pair.SetAll("StreamingSource", (double)StreamingSource.TvBox));

            Assert.Contains("You are streaming audio. How does it sound?", Tap("Streamed sound"));
            Tap("Too soft");
            // Both sides get the same microphone attenuation, read as a tuple so one assertion
            // covers the pair.
            Assert.Equal((1, 1), (Left["SbssMicAttenuationForTvStreaming"], Right["SbssMicAttenuationForTvStreaming"]));
            Assert.Equal(new double[] { 2, 2, 2, 2 }, Right.Values("SbssGainOffsetTv"));

            // Changing the source in the middle of a solution makes the next step report the
            // change instead of applying settings.
            Simulator.Pair.SetAll("StreamingSource", (double)StreamingSource.ConnectClip);
            Assert.Contains("You are streaming something else now.", Tap("Improve further"));
            Tap("Start over");
            // With the clip as source, the same Streamed sound choice now asks about a call.
            Assert.Contains("You are on a call. How does the call sound?", Tap("Streamed sound"));
            Simulator.Pair.SetAll("StreamingSource", (double)StreamingSource.None);
            Assert.Contains("Streaming has stopped.", Tap("Too loud"));
        }

        [Fact]
        public void UndoReplaysTheQuestionOfTheLastSelection()
        {
            OpenChat();
            // Selections are logged and Undo is offered only with this consent, so it is given
            // before the first answer.
            TestApp.Run(Adapter.SetConfiguration(ConfigurationKeys.ShareDataWithHcpConsentGivenConfigurationKey, true));
            Assert.Contains("[tap] Undo", Tap("Speech"));

            // Undo goes back to the question of the last selection, which here is the root, so the
            // Undo choice disappears with it.
            var screen = Tap("Undo");
            Assert.DoesNotContain("How does speech sound?", screen);
            Assert.Contains("[tap]: Music", screen);
            Assert.DoesNotContain("[tap] Undo", screen);
            Assert.True(Logged("[DigitalAssistantUserSelection, UndoLastSelection]"));
        }

        [Fact]
        public void WithoutASolutionRemoteHelpIsOfferedToUsersConnectedWithTeleCare()
        {
            // Without the TeleCare setting the dead end just returns to the help prompt.
            OpenChat();
            Tap("My own voice");
            var screen = Tap("Hollow");
            Assert.Contains("Sorry, I have no further solution for this.", screen);
            Assert.Contains("What else can I help you with?", screen);

            // A second OpenChat starts another App with its own data folder; the settings callback
            // turns on the TeleCare connection.
            OpenChat(settings => settings.ConnectedWithTeleCare = true);
            Tap("My own voice");
            screen = Tap("Hollow");
            Assert.Contains("Would you like to ask your hearing care professional for remote help?", screen);
            screen = Tap("Yes");
            // The request text names the path of the user's selections, joined by arrows.
            Assert.Contains("Ask your hearing care professional for remote help with: My own voice -> Hollow", screen);
            Assert.True(Logged("[DigitalAssistantConnectToTelecareUsed, True]"));
        }

        [Fact]
        public void HearingAidsNotConnectedUnreadableOrOutdatedGetNoSolution()
        {
            OpenChat();
            Tap("Music");
            // Dropping one side is enough for the step to report the aids as not connected.
            Simulator.Disconnect(Side.Right);
            var screen = Tap("Too loud");
            Assert.Contains("Your hearing aids are not connected.", screen);
            Simulator.Connect(Side.Right);
            Assert.Contains("Your hearing aids have new settings.", Tap("Try again"));

            // Only the next write fails, so the pair counts as not connected once and the adapter
            // keeps the error flag for that access.
            Right.FailNextWrite(9);
            Assert.Contains("Your hearing aids are not connected.", Tap("Improve further"));
            Assert.True(_app.Get<IHearingSystemAdapter>().DidErrorOccurOnLastDeviceAccess);

            // The right aid otherwise reports major 12 (see the readout test); with 11 the
            // assistant asks for a firmware update and offers only leaving.
            Right["FapiRulesetMajorNumber"] = 11;
            screen = Tap("Try again");
            Assert.Contains("Your hearing aids need a firmware update first.", screen);
            Assert.Contains("[tap]: Leave the chat", screen);
        }

        [Fact]
        public void BackendTroubleShowsNoInternetOrBackendFailureWithTheirWayOut()
        {
            OpenChat();
            Tap("Music");
            // A backend answering 503 is shown to the user as missing internet; clearing it lets
            // Try again succeed.
            Backend.FailWith = HttpStatusCode.ServiceUnavailable;
            var screen = Tap("Too loud");
            Assert.Contains("I cannot reach the internet.", screen);
            Backend.FailWith = null;
            Assert.Contains("Your hearing aids have new settings.", Tap("Try again"));

            // With sign-in cancelled the next step cannot get a token and ends in the backend
            // failure message with Try later as its way out.
            _app.Get<SignInService>().Cancel = true;
            screen = Tap("Improve further");
            Assert.Contains("Something went wrong on my side.", screen);
            Assert.Contains("[tap]: Try later", screen);
            Assert.Contains("See you next time!", Tap("Try later"));
        }

        [Fact]
        public void WithoutAnyGraphTheChatAsksToTryLater()
        {
            // The backend fails from the start and the data folder is new, so there is neither a
            // fetched nor a cached graph.
            Backend.FailWith = HttpStatusCode.ServiceUnavailable;
            _app = TestApp.Start();
            TestApp.SignIn();
            Screen.Tap("tab Assistant");
            Screen.Tap("OK");
            // Screen.Tap is used here rather than the Tap helper; the explicit wait lets
            // initialization finish before the screen and the busy flag are checked.
            TestApp.Run(_app.Get<IDigitalAssistantFacade>().WaitForInitilizationCompletionAsync);

            Assert.Contains("Something went wrong. Please try again later.", Screen.Render());
            // The view model must not stay busy, or the chat would be blocked after the error.
            Assert.False(_app.Get<DigitalAssistantViewModel>().IsBusy);
        }

        [Fact]
        public void TipShowsItsVideoAndThatsAllEndsTheConversationUntilTheTabIsShownAgain()
        {
            OpenChat();

            var screen = Tap("Show me a tip");
            Assert.Contains("Clean hearing aids sound best.", screen);
            Tap("Cleaning your hearing aids");
            // The headless forms record every address the App asks the phone to open, so the video
            // link is checked there.
            Assert.Contains(new Uri("https://media.draladex.example/videos/cleaning.mp4"), Phone.Platform.HeadlessForms.OpenedUris);
            // That's all ends the conversation and removes the root choices until the tab is shown
            // again.
            Assert.DoesNotContain("[tap]: Speech", Tap("That's all"));
            Tap("tab Account");
            Assert.Contains("[tap]: Speech", Tap("tab Assistant"));
        }

        [Fact]
        public void SettingsMenuSharesDataOnConsentAndOffersDebugEntriesFromTheDebugMenu()
        {
            OpenChat();
            var menu = Tap("Settings");
            Assert.Contains("[tap] Data sharing", menu);
            // Outside the debug menu the settings menu has neither the revert entry nor the
            // session id.
            Assert.DoesNotContain("Revert to original settings", menu);
            Assert.DoesNotContain("Session id", menu);
            Tap("Data sharing");
            Tap("OK");
            Assert.True(Adapter.GetConfiguration<bool>(ConfigurationKeys.ShareDataWithHcpConsentGivenConfigurationKey).Result);

            _app.ShowDebugPage();
            Tap("Digital assistant");
            menu = Tap("Settings");
            Assert.Contains("[tap] Reset usage tracker", menu);
            Tap("Session id");
            Assert.Contains(Adapter.GetSessionId(), Screen.Render());
            Tap("OK");
            Tap("Settings");
            // Switching the environment restarts the chat at its root question.
            var screen = Tap("Environment: Staging");
            Assert.Contains("Environment: Stage", screen);
            Assert.Contains("What would you like to improve?", screen);
        }

        [Fact]
        public void TheOriginalFittingIsCapturedOnFirstUseAndRevertWritesItBackToTheSameHearingAids()
        {
            OpenChat();
            Tap("Speech");
            Tap("Too soft");
            // The original fitting is stored locally keyed by the pair's id; before the first
            // change the aids' Relax bands read 0.
            var stored = Adapter.GetConfiguration<Dictionary<string, OriginalFittingSetting>>("originalFittingSettings").Result;
            Assert.Equal(0, stored[Guid].ActorSettings.CBFS_GainOffsets.Relax["Band03"]);
            // The same fitting is also held by the backend under the pair's id.
            Assert.Contains($"\"FittingId\":\"{Guid}\"", Backend.Held($"original-fitting/{Guid}"));

            Simulator.Disconnect(Side.Left);
            Tap("Settings");
            Tap("Revert to original settings");
            // With the left side gone the revert stops at not connected; the second OK dismisses
            // that message.
            Assert.Contains("Your hearing aids are not connected.", Tap("OK"));
            Tap("OK");
            Simulator.Connect(Side.Left);

            var guid = Right.Values("DigitalAssistantGuid");
            // Reversing the id's values makes the pair look like other hearing aids, so the stored
            // fitting is refused.
            Right.Set("DigitalAssistantGuid", guid.Reverse().ToArray());
            Tap("Settings");
            Tap("Revert to original settings");
            Assert.Contains("The original settings belong to other hearing aids.", Tap("OK"));
            Tap("OK");

            Right.Set("DigitalAssistantGuid", guid);
            Tap("Settings");
            Tap("Revert to original settings");
            Tap("OK");
            // The revert finishes in the background, so the test waits for its log entry before
            // checking that the zeros are back and the change flag is cleared.
            TestApp.RunUntil(() => Logged("[RevertToHcpSettings, True]"));
            Assert.Equal(new double[8], Right.Values("CbfsGainOffsetRelax"));
            Assert.Equal(0, Left["DigitalAssistantSettingsChanged"]);
        }

        [Fact]
        public void BackendStateIsStoredInTheCloudAndLoadedOnANewInstall()
        {
            OpenChat();
            Tap("Music");
            Tap("Too loud");
            // Spaces are removed so the check does not depend on how the backend formats its JSON.
            Assert.Contains("\"step\":1", Backend.Held($"backend-state/{Guid}").Replace(" ", string.Empty));

            // A new App with a new data folder acts as a fresh install, so the state can only come
            // from the backend.
            OpenChat();
            Assert.Equal("Music-TooLoud-gain", (string)((Newtonsoft.Json.Linq.JToken)_app.Get<DigitalAssistantChatContext>().BackendState)["solution_key"]);
        }

        [Fact]
        public void ContextReadoutPairsTheSidesAndTakesSingleValuesFromTheRight()
        {
            // No sign-in is needed; the readout goes straight to the hearing system adapter.
            _app = TestApp.Start();
            Left.Set("AudiogramAc", 10, 15, 20, 25, 30, 35, 40, 45, 50, 55, 60);
            Right["NaturalFocusStrengthPreset"] = 6;
            Left["FapiRulesetMajorNumber"] = 13;

            var context = TestApp.Run(_app.Get<IHearingSystemAdapter>().GetContextInformationAsync());

            // The second of the values set on the left, 15, is expected at 250 Hz, while the right
            // keeps its own audiogram.
            Assert.Equal((15, 20), (context.PersonalContext.HearingLoss.AudiogramAc.LeftHearingSystemValue[Component.DigitalAssistant.Configuration.Therapy.AirConditionFrequencyPoints.Frequency250Hz],
                context.PersonalContext.HearingLoss.AudiogramAc.RightHearingSystemValue[Component.DigitalAssistant.Configuration.Therapy.AirConditionFrequencyPoints.Frequency250Hz]));
            // Only the left major was changed, so the two sides' versions differ in their first
            // part.
            Assert.Equal(("13.2.3.4", "12.2.3.4"), (context.DeviceInformationContext.FapiRulesetVersion.LeftHearingSystemValue, context.DeviceInformationContext.FapiRulesetVersion.RightHearingSystemValue));
            // Single values come from the right aid, whose preset 6 is expected to read out as
            // Step07.
            Assert.Equal("Step07", context.HiSettingsContext.ActorSettings.NaturalFocusStrength);
            Assert.Equal(Guid, context.HiSettingsContext.DigitalAssistantStatus.DigitalAssistantGUID);
            Assert.Equal(new[] { FourBandLevelMeter.Level01, FourBandLevelMeter.Level02, FourBandLevelMeter.Level03, FourBandLevelMeter.Level04 }, context.AcousticalContextCurrent.LevelMeter4Channel.Keys);
            Assert.Equal(100, context.AcousticalContextCurrent.Classes.Class1);
            Assert.Equal(Component.DigitalAssistant.Wrapper.Model.StreamingSource.None, context.HiStatus.StreamingSource);
        }

        [Fact]
        public void TheAssistantsTokenIsTheSignedInUsersToken()
        {
            _app = TestApp.Start();
            TestApp.SignIn();
            var broker = _app.Get<IAuthenticationService>();

            // The assistant's scope must give the same token as the sign-in scope.
            Assert.Equal(broker.GetToken("adb2c", true).Result.Token, broker.GetToken(AuthenticationScope.TeleCareAudiologistMobile.ToString(), true).Result.Token);
        }

        /// <summary>
        /// Starts the App on a new phone, signs in and opens the assistant's tab, past its
        /// onboarding.
        /// </summary>
        private string OpenChat(Action<HostSettings> settings = null, Action<DRALADEX.App> beforeStart = null)
        {
            // Neither argument names a data folder, so each call gets a new one.
            _app = TestApp.Start(settings: settings, beforeStart: beforeStart);
            TestApp.SignIn();
            Tap("tab Assistant");
            return Tap("OK");
        }

        private string Restart()
        {
            Tap("Settings");
            Tap("Restart chat");
            // The second tap, on the same name, confirms the restart from the screen the first tap
            // opened.
            return Tap("Restart chat");
        }

        /// <summary>
        /// Taps, then runs the app until the assistant's step has finished.
        /// </summary>
        private string Tap(string name)
        {
            Screen.Tap(name);
            // Stops only once the assistant's step is done; TestApp.RunUntil throws a
            // TimeoutException after eight seconds.
            TestApp.RunUntil(() => !_app.Get<DigitalAssistantViewModel>().IsBusy);
            TestApp.Run(_app.Get<IDigitalAssistantFacade>().WaitForInitilizationCompletionAsync);
            return Screen.Render();
        }

        /// <summary>
        /// Counts entries in the app's shared log, so any entry containing the text is enough.
        /// </summary>
        private static bool Logged(string text) => TestApp.LogCount(text) > 0;
    }
}
