/*
 * Drives the App's sign-in flows as a user would: each test starts the app through TestApp, taps
 * controls by automation name or visible text through Screen, then checks the rendered screen text
 * and the settings the app stored. Tests that keep one data folder start the app a second time to
 * show what survives a restart. The deletion tests use the account server on TestApp.BackendPort,
 * whose state outlives a single test, so they compare counts before and after and reset FailWith
 * in finally blocks. The private helpers sign in and open account management, or decode a token's
 * claims.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using AccountBackend;
using Component.ADB2CAuthorization;
using Component.ADB2CAuthorization.Service;
using Component.Contracts;
using Component.Contracts.Models;
using Host;
using IdentityProvider;
using Microsoft.Extensions.DependencyInjection;
using Phone.Platform;
using Xamarin.Essentials.Implementation;
using Xunit;

namespace FrontEnd.Tests
{
    /// <summary>
    /// The sign-in part's jobs through the App: introduction, sign-in, guest, environment picker,
    /// onboarding step, no-internet page, logout, account management and deletion.
    /// </summary>
    public class SignInTests
    {
        /// <summary>
        /// Automation name of the sign-in button; TestApp.SignIn starts with the same tap and then
        /// finishes the first fit.
        /// </summary>
        private const string SignUp = "TA-GoToSignUpPage";

        [Fact]
        public void SignInFromTheIntroductionStoresTheClaimsShowsHomeAndLastsAcrossStarts()
        {
            var dataFolder = TestApp.NewDataFolder();
            var app = TestApp.Start(dataFolder);
            // A new data folder holds no account, so the first page is the introduction.
            Assert.StartsWith("== Page: IntroductionPage", Screen.Render());

            TestApp.SignIn();

            Assert.StartsWith("== Page: HomePage", Screen.Render());
            // The claims from the sign-in are stored as settings, which is where the other parts
            // read them.
            Assert.Equal("test.user@example.com", app.Setting(ConfigurationKeys.ClaimEmailId));
            Assert.Equal("test-user", app.Setting(ConfigurationKeys.ClaimUserId));
            Assert.Equal("Test", app.Setting(ConfigurationKeys.ClaimUserFirstName));
            // A second start on the same folder must go straight to home, which shows the sign-in
            // was stored in the folder and not only held by the first app.
            TestApp.Start(dataFolder);
            Assert.StartsWith("== Page: HomePage", Screen.Render());
        }

        [Fact]
        public void OtherPartsGetTheSignedInAccountsBearerToken()
        {
            var app = TestApp.Start();
            Screen.Tap(SignUp);

            // TestApp.Run drives the app's main thread until the token task finishes, then returns
            // its result.
            var token = TestApp.Run(app.Get<Component.Contracts.IAuthenticationService>().GetToken("adb2c", true));

            Assert.Equal("Bearer", token.AuthType);
            // Claims decodes the token's middle part, so the email can be found without parsing
            // the token further.
            Assert.Contains("test.user@example.com", Claims(token.Token));
        }

        [Fact]
        public void GuestEntryShowsHomeWithoutAnAccount()
        {
            var dataFolder = TestApp.NewDataFolder();
            // NorriVio switches the sign-in brand, whose start shows an onboarding with a forward
            // button before the guest choice.
            var app = TestApp.Start(dataFolder, settings: NorriVio);
            Screen.Tap("TA-Onboarding_ForwardBtn");

            Screen.Tap("Continue as guest");

            Assert.StartsWith("== Page: HomePage", Screen.Render());
            // A guest has no account id, yet the second start below still opens home, so the guest
            // choice itself is kept across starts.
            Assert.Null(app.Setting(ConfigurationKeys.Adb2CUserAccountId));
            TestApp.Start(dataFolder, settings: NorriVio);
            Assert.StartsWith("== Page: HomePage", Screen.Render());
        }

        [Fact]
        public void SixthTapOnTheIntroductionImageOpensTheEnvironmentPicker()
        {
            var app = TestApp.Start();
            // Five taps must open no alert; the picker appears only with the sixth tap below.
            TestApp.Tap("TA-IntroductionPageImage", 5);
            Assert.DoesNotContain("== Alert", Screen.Render());

            TestApp.Tap("TA-IntroductionPageImage", 1);
            Screen.Tap("Testing");
            Screen.Tap("OK");

            // Choosing Testing and confirming changes which backend the URL service builds on, and
            // the account deletion URL shows it.
            Assert.Equal("https://usecase-api-stage.example/api/v1/user/account", TestApp.Run(app.Get<IUrlService>().GetAccountDeletionUrl()));
        }

        [Fact]
        public void EnvironmentPickerStaysClosedWhereTheBrandDisablesIt()
        {
            // This package name selects a brand whose introduction is a different page, and seven
            // taps, past the sixth, still open no alert.
            TestApp.Start(packageName: "com.co.app");
            Assert.StartsWith("== Page: Adb2CIntroductionPage", Screen.Render());

            TestApp.Tap("TA-IntroductionPageImage", 7);

            Assert.DoesNotContain("== Alert", Screen.Render());
        }

        [Fact]
        public void OnboardingSignInStepSignsInClosesTheOnboardingAndGoesOnAsAfterTheIntroduction()
        {
            var app = TestApp.Start(settings: NorriVio);
            // Under this brand the app starts with the onboarding open as a popup that holds the
            // same sign-in button.
            Assert.Contains("== Popup: FeaturePageShell", Screen.Render());

            Screen.Tap(SignUp);

            // Signing in closes the onboarding popup and marks the onboarding completed.
            Assert.DoesNotContain("== Popup", Screen.Render());
            Assert.Contains("You are signed in.", Screen.Render());
            Assert.True(app.Setting(ConfigurationKeys.OnboardingCompleted));
            Assert.Equal("test-user", app.Setting(ConfigurationKeys.Adb2CUserAccountId));

            // The signed-in user's hearing aids are set up, then the home screen shows.
            Screen.Tap("OK");
            // The same first-fit steps that TestApp.SignIn performs after its tap; home shows only
            // once they are done.
            Screen.Tap("NextButton");
            Screen.Tap("Finish fitting");
            Assert.StartsWith("== Page: HomePage", Screen.Render());
        }

        [Fact]
        public void NoInternetPageRetriesUntilThePhoneIsOnline()
        {
            TestApp.Start();
            // Offline before the sign-in tap, the app shows the no-internet page instead of
            // signing in.
            PhoneSettings.IsOnline = false;

            Screen.Tap(SignUp);
            Assert.StartsWith("== Page: Welcome (NoInternetPage)", Screen.Render());
            // Both retry buttons are tried while still offline: the page stays, and no popup is
            // left open.
            Screen.Tap("Try again");
            Screen.Tap("Retry");
            Assert.StartsWith("== Page: Welcome (NoInternetPage)", Screen.Render());
            Assert.DoesNotContain("== Popup", Screen.Render());

            PhoneSettings.IsOnline = true;
            Screen.Tap("Try again");
            // Once online, Try again returns to the introduction, not to home, so the user must
            // start the sign-in again.
            Assert.StartsWith("== Page: IntroductionPage", Screen.Render());
        }

        [Fact]
        public void LogoutAsksWithTheAccountsEmailThenSignsOutAndShowsTheIntroductionAgain()
        {
            // Logout is a feature toggle set here; the deletion test below runs without it and
            // finds no Log out entry.
            var app = OpenAccountManagement(settings: host => host.FeatureToggles["Logout"] = true);
            Screen.Tap("Log out");
            // The confirmation names the account's email; Close dismisses it without signing out,
            // so the account id is still stored.
            Assert.Contains("test.user@example.com", Screen.Render());
            Screen.Tap("Close");
            Assert.Equal("test-user", app.Setting(ConfigurationKeys.Adb2CUserAccountId));

            Screen.Tap("Log out");
            // The popup's first button confirms the logout.
            Screen.Tap("TA-PopupButton1");

            var screen = Screen.Render();
            Assert.StartsWith("== Page: IntroductionPage", screen);
            // Signing out also clears the phone's web view cache, which the rendered screen
            // reports as a line of its own.
            Assert.Contains("== Phone: cleared the web view cache", screen);
            Assert.Null(app.Setting(ConfigurationKeys.Adb2CUserAccountId));
            Assert.Null(app.Setting(ConfigurationKeys.ClaimEmailId));
        }

        [Fact]
        public void DeletingTheAccountCallsTheBackendWithTheTokenAndSignsOut()
        {
            // The server for this port keeps its list of deleted accounts across tests, so the
            // count is taken first and later compared as deleted + 1.
            var backend = AccountServer.On(TestApp.BackendPort);
            var deleted = backend.DeletedAccounts.Count;
            var app = OpenAccountManagement();
            Assert.DoesNotContain("Log out", Screen.Render());

            Screen.Tap("Delete account");
            Screen.Tap("Delete");
            // The deletion runs in the background; RunUntil drives the app until the introduction
            // shows, or fails after its timeout.
            TestApp.RunUntil(() => Screen.Render().StartsWith("== Page: IntroductionPage"));

            Assert.StartsWith("== Page: IntroductionPage", Screen.Render());
            Assert.Null(app.Setting(ConfigurationKeys.Adb2CUserAccountId));
            Assert.Equal(deleted + 1, backend.DeletedAccounts.Count);
            // The server stores each delete call's token, and the claims of the newest one hold
            // the user id, so the call carried the signed-in account's token.
            Assert.Contains("test-user", Claims(backend.DeletedAccounts.Last()));
        }

        [Fact]
        public void AFailedOrCancelledDeletionKeepsTheAccount()
        {
            var backend = AccountServer.On(TestApp.BackendPort);
            var app = OpenAccountManagement();
            Screen.Tap("Delete account");
            // Cancelling the confirmation closes it and deletes nothing.
            Screen.Tap("Cancel");
            Assert.DoesNotContain("== Popup", Screen.Render());

            // The server now answers every call with 500, and the finally block resets it so that
            // a failed assertion does not leave later tests facing a failing server.
            backend.FailWith = HttpStatusCode.InternalServerError;
            try
            {
                Screen.Tap("Delete account");
                Screen.Tap("Delete");
                TestApp.RunUntil(() => Screen.Render().Contains("Account not deleted"));
            }
            finally
            {
                backend.FailWith = null;
            }

            Assert.Contains("Account not deleted", Screen.Render());
            // After the server error the account is still signed in.
            Assert.Equal("test-user", app.Setting(ConfigurationKeys.Adb2CUserAccountId));
            // Offline, the same deletion ends in a different message from the one for a server
            // error.
            PhoneSettings.IsOnline = false;
            Screen.Tap("OK");
            Screen.Tap("Delete account");
            Screen.Tap("Delete");
            TestApp.RunUntil(() => Screen.Render().Contains("Something went wrong"));
            Assert.Contains("Something went wrong", Screen.Render());
        }

        [Fact]
        public void AnAccountDeletedOnAnotherDeviceIsSignedOutAtTheNextStart()
        {
            var dataFolder = TestApp.NewDataFolder();
            TestApp.Start(dataFolder);
            Screen.Tap(SignUp);

            // The second start on the same folder reports the account as deleted elsewhere; the
            // app then signs out and sets AccountDeletedInExternalDevice.
            var app = TestApp.Start(dataFolder, settings: settings => settings.TestAccount = new TestAccount { DeletedElsewhere = true });

            Assert.StartsWith("== Page: IntroductionPage", Screen.Render());
            Assert.Null(app.Setting(ConfigurationKeys.Adb2CUserAccountId));
            Assert.True(app.Setting(ConfigurationKeys.AccountDeletedInExternalDevice));
        }

        [Fact]
        public void ACancelledSignInStaysOnTheIntroductionWithoutALoader()
        {
            // Cancel is set on the SignInService in beforeStart, so the sign-in tap below comes
            // back as cancelled.
            var app = TestApp.Start(beforeStart: started => started.Get<SignInService>().Cancel = true);

            Screen.Tap(SignUp);

            Assert.StartsWith("== Page: IntroductionPage", Screen.Render());
            Assert.DoesNotContain("== Popup", Screen.Render());
            Assert.Null(app.Setting(ConfigurationKeys.Adb2CUserAccountId));
        }

        /// <summary>
        /// Selects the sign-in brand whose start shows the onboarding first.
        /// </summary>
        private static void NorriVio(HostSettings settings) => settings.SignInBrand = "NorriVio";

        /// <summary>
        /// Signs in and opens the account management from the Account tab.
        /// </summary>
        private static DRALADEX.App OpenAccountManagement(Action<HostSettings> settings = null)
        {
            // The settings callback, such as the Logout toggle, is applied to the host settings
            // before the app starts.
            var app = TestApp.Start(settings: settings);
            TestApp.SignIn();
            Screen.Tap("tab Account");
            Screen.Tap("Manage account");
            return app;
        }

        private static string Claims(string token)
        {
            // Takes the second dot-separated part and maps the base64url characters back to
            // standard base64. The padding rounds the length up to a multiple of four: 22
            // characters give (22 + 3) / 4 * 4 = 24, so two '=' are added.
            var payload = token.Split('.')[1].Replace('-', '+').Replace('_', '/');
            return Encoding.UTF8.GetString(Convert.FromBase64String(payload.PadRight((payload.Length + 3) / 4 * 4, '=')));
        }
    }
}
