/*
 * Exercises the pairing flows through the App's rendered screen: each test starts the App with
 * TestApp.Start, taps controls by label, then checks Screen.Render text, settings stored under
 * ConfigurationKeys, request bodies held by a PairingServer and the popup stack. Tests that
 * restart the App first create a folder with TestApp.NewDataFolder and pass it to every Start, so
 * a later start reads the settings the earlier one stored. Several tests also check the setup web
 * view's URL and the page reached once its finish link is tapped.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Host;
using Newtonsoft.Json;
using PairingBackend;
using Phone.Platform;
using Rg.Plugins.Popup.Services;
using SELLATIX.Apps.Component.PairingIdSync;
using SELLATIX.Apps.Component.PairingIdSync.Model;
using Xamarin.Essentials.Implementation;
using Xunit;

namespace FrontEnd.Tests
{
    /// <summary>
    /// The pairing part's jobs through the App: first fit after sign-in, fine tuning, loudness and
    /// redo fit, the restart prompt, the pairing-id sync, brand detection, loader and error popups.
    /// </summary>
    public class PairingTests
    {
        [Fact]
        public void FirstFitAfterSignInRunsTheSetupPageUntilItsExitUrlThenShowsHomeAcrossStarts()
        {
            // The same folder is used by all three starts, so the completed fit is still recorded
            // for the later starts.
            var dataFolder = TestApp.NewDataFolder();
            var app = TestApp.Start(dataFolder);
            Screen.Tap("TA-GoToSignUpPage");
            Assert.StartsWith("== Page: Set up your hearing aids (EasyFitIntroductionPage)", Screen.Render());

            Screen.Tap("NextButton");
            // The stored PairingId's ArcPairing is expected in the setup URL as both the left and
            // the right arc value, with both model values empty.
            var pairing = app.Setting(ConfigurationKeys.PairingId).ArcPairing;
            Assert.Contains($"[web] SetupWebView: https://portal-production.example/app/fitting?leftModel=&leftArc={pairing}&rightModel=&rightArc={pairing}", Screen.Render());
            // Tapping Next has already stored a non-empty access token by the time the setup view
            // shows.
            Assert.False(string.IsNullOrEmpty(app.Setting(ConfigurationKeys.AccessToken)));
            // Tapping the finish link ends the web setup; the App then goes to HomePage and
            // records IsWebConfigurationSuccess as true.
            Screen.Tap("Finish fitting");

            Assert.StartsWith("== Page: HomePage", Screen.Render());
            Assert.True(app.Setting(ConfigurationKeys.IsWebConfigurationSuccess));
            // Two more starts on the same folder both open HomePage, so the fit is not asked for
            // again.
            TestApp.Start(dataFolder);
            TestApp.Start(dataFolder);
            Assert.StartsWith("== Page: HomePage", Screen.Render());
        }

        [Theory]
        [InlineData("Fine tuning", "/app/finetuning (Fine tuning)", "Finish fine tuning")]
        [InlineData("Adjust loudness", "/app/finetuning?pageState=RedoLoudness (Adjust loudness)", "Finish loudness")]
        [InlineData("Redo fitting", "/app/fitting?pageState=RedoHLAA&leftModel=", "Finish fitting")]
        public void SetupTasksOfTheHearingAidsTabEndOnHomeAtTheirExitUrl(string task, string page, string finish)
        {
            // Each case opens one task from the Hearing aids tab and checks part of its setup URL;
            // the redo-fitting case checks only the beginning of its query.
            var app = TestApp.Start();
            TestApp.SignIn();
            Screen.Tap("tab Hearing aids");
            Screen.Tap(task);
            Screen.Tap("NextButton");
            Assert.Contains(page, Screen.Render());

            Screen.Tap(finish);

            Assert.StartsWith("== Page: HomePage", Screen.Render());
            // Whichever task ran, IsRedoFittingStarted reads false once HomePage shows again.
            Assert.False(app.Setting(ConfigurationKeys.IsRedoFittingStarted));
        }

        [Fact]
        public void LinksToTheBrandSiteMailAndPhoneOpenOnThePhoneAndTheSetupPageStays()
        {
            TestApp.Start();
            Screen.Tap("TA-GoToSignUpPage");
            Screen.Tap("NextButton");

            // The three help actions are tapped in a row; each one is rendered as a separate "==
            // Phone: opened" line.
            Screen.Tap("Help");
            Screen.Tap("Email support");
            Screen.Tap("Call support");

            var screen = Screen.Render();
            // The setup view is still the current page after all three taps.
            Assert.StartsWith("== Page: HiSetupView", screen);
            Assert.Contains("== Phone: opened https://www.brand-home.example/help", screen);
            Assert.Contains("== Phone: opened mailto:support@brand-home.example", screen);
            Assert.Contains("== Phone: opened tel:+10000000000", screen);
        }

        [Fact]
        public void RenamedHearingAidsAreToBeRestartedAfterTheFitting()
        {
            // HiRenamed is set in the settings callback before start, which makes sign-in end with
            // the restart prompt.
            TestApp.Start(settings: settings => settings.HiRenamed = true);
            TestApp.SignIn();
            // TestApp.Lines of the render is searched for the popup header followed by its
            // indented title and text lines.
            Assert.Contains("== Popup: DialogAndPopupView\n  Setup complete\n  Restart your hearing aids", TestApp.Lines(Screen.Render()));

            Screen.Tap("OK");

            Assert.Equal("== Page: HomePage", Screen.Render().Split('\n')[0].TrimEnd());
            // After OK, the popup stack is empty and the first rendered line names HomePage.
            Assert.Empty(PopupNavigation.Instance.PopupStack);
        }

        [Fact]
        public void SignInSendsThePairingIdAndTheHearingAidsToTheBackend()
        {
            // The PairingServer listens on TestApp.PairingPort before the App starts, so the
            // sign-up tap reaches it.
            var backend = PairingServer.On(TestApp.PairingPort);
            var app = TestApp.Start();

            Screen.Tap("TA-GoToSignUpPage");

            var pairing = app.Setting(ConfigurationKeys.PairingId).ArcPairing;
            // The held body for PairingIdUrl carries the same ArcPairing the App stored locally.
            Assert.Equal(pairing, JsonConvert.DeserializeObject<PairingId>(backend.Held(Config.PairingIdUrl)).ArcPairing);
            var devices = JsonConvert.DeserializeObject<HiDeviceInfo>(backend.Held(Config.HiDeviceInfoUrlEnd));
            // The hearing-aid info body gives that same pairing value for both the left and the
            // right device.
            Assert.Equal(new[] { pairing, pairing }, new[] { devices.Left.ArcPairing, devices.Right.ArcPairing });
            // After both uploads succeed, no pairing-id sync is left pending.
            Assert.False(app.Setting(ConfigurationKeys.IsPairingIdSyncRequired));
        }

        [Fact]
        public void AFailingBackendShowsTheErrorPopupAndTheNextStartSendsTheSamePairingId()
        {
            var backend = PairingServer.On(TestApp.PairingPort);
            var dataFolder = TestApp.NewDataFolder();
            var app = TestApp.Start(dataFolder);
            // The failure is set only for the sign-up tap and reset in finally, so the restart
            // below meets a working server even if the tap throws.
            backend.FailWith = HttpStatusCode.ServiceUnavailable;
            try
            {
                Screen.Tap("TA-GoToSignUpPage");
            }
            finally
            {
                backend.FailWith = null;
            }
            Assert.Contains("== Popup: DialogAndPopupView\n  ⚠\n  Something went wrong", TestApp.Lines(Screen.Render()));
            // The failed upload leaves IsPairingIdSyncRequired true, which the next start acts on.
            Assert.True(app.Setting(ConfigurationKeys.IsPairingIdSyncRequired));
            // Kept so the restart can be checked for sending this value and not a new one.
            var pairing = app.Setting(ConfigurationKeys.PairingId).ArcPairing;

            app = TestApp.Start(dataFolder);

            // On the restart the pending sync succeeds without a popup, the flag is cleared and
            // the server holds the earlier pairing value.
            Assert.DoesNotContain("DialogAndPopupView", Screen.Render());
            Assert.False(app.Setting(ConfigurationKeys.IsPairingIdSyncRequired));
            Assert.Equal(pairing, JsonConvert.DeserializeObject<PairingId>(backend.Held(Config.PairingIdUrl)).ArcPairing);
        }

        [Fact]
        public void OrionIsDetectedAtStartAndGetsTheFeatureTextsAndABackButtonThatLeavesTheSetup()
        {
            // This package name makes Startup.BrandIdentifier report a brand other than the
            // default one checked at the end.
            var app = TestApp.Start(packageName: "com.co.app");
            Assert.Equal(BrandDisplayId.Orion, Startup.BrandIdentifier);
            Screen.Tap("TA-GoToSignUpPage");
            // Under this brand the first-fit page renders a BackButton as the line directly after
            // its header.
            Assert.StartsWith("== Page: Fit your hearing aids (EasyFitIntroductionPage)\n  [tap] BackButton", TestApp.Lines(Screen.Render()));

            Screen.Tap("BackButton");

            Assert.StartsWith("== Page: HomePage", Screen.Render());
            // Leaving by Back reaches HomePage without recording a successful web configuration.
            Assert.False(app.Setting(ConfigurationKeys.IsWebConfigurationSuccess));
            TestApp.Start();
            // Starting again without a package name gives the default brand, so BrandIdentifier is
            // set anew on each start.
            Assert.Equal(BrandDisplayId.Orca, Startup.BrandIdentifier);
        }

        [Fact]
        public void OnOrionOnlyTheFirstFitOffersBack()
        {
            var dataFolder = TestApp.NewDataFolder();
            // Signs in under the package-name brand, then restarts on the same folder, so the
            // first fit is already done when fine tuning opens.
            TestApp.Start(dataFolder, "com.co.app");
            TestApp.SignIn();
            TestApp.Start(dataFolder, "com.co.app");
            // Dismisses whatever the restart shows before the tabs can be used.
            Screen.Tap("Close");

            Screen.Tap("tab Hearing aids");
            Screen.Tap("Fine tuning");

            Assert.StartsWith("== Page: Fine tuning (EasyFitIntroductionPage)", Screen.Render());
            // The fine-tuning page under this brand has no BackButton, unlike the first-fit page.
            Assert.DoesNotContain("BackButton", Screen.Render());
        }

        [Fact]
        public void TheLoaderShowsWhileTheSetupPageIsBuiltAndIsGoneOnceItShows()
        {
            TestApp.Start();
            Screen.Tap("TA-GoToSignUpPage");
            var shown = new List<string>();
            // Records the type name of each popup pushed while Next is handled.
            void OnPushed(object sender, Rg.Plugins.Popup.Events.PopupNavigationEventArgs e) => shown.Add(e.Page.GetType().Name);
            PopupNavigation.Instance.Pushed += OnPushed;
            try
            {
                Screen.Tap("NextButton");
            }
            finally
            {
                // Unsubscribes in finally so the handler does not outlive the test, even if the
                // tap throws.
                PopupNavigation.Instance.Pushed -= OnPushed;
            }

            // Exactly one popup, the loader, is pushed during Next, and the stack is empty again
            // once HiSetupView shows.
            Assert.Equal(new[] { "ActivityLoaderView" }, shown);
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            Assert.StartsWith("== Page: HiSetupView", Screen.Render());
        }

        [Fact]
        public void NextWithoutInternetShowsTheNetworkPopupAndStaysUsable()
        {
            var app = TestApp.Start();
            Screen.Tap("TA-GoToSignUpPage");
            // With the phone offline, Next shows the network popup and stores no access token.
            PhoneSettings.IsOnline = false;

            Screen.Tap("NextButton");
            Assert.Contains("No internet connection", Screen.Render());
            Assert.Null(app.Setting(ConfigurationKeys.AccessToken));
            Screen.Tap("OK");
            PhoneSettings.IsOnline = true;
            // After OK and going back online, the same Next button leads on to HiSetupView.
            Screen.Tap("NextButton");

            Assert.StartsWith("== Page: HiSetupView", Screen.Render());
        }
    }
}
