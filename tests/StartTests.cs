/*
 * Checks what the app does right after it starts: the first page, the debug and log pages, brand
 * texts, and the onboarding popups. Each test starts the app through TestApp and reads the
 * rendered screen. The onboarding tests register three small views and their routes in
 * beforeStart, so the routes exist before the app decides what to show, and reuse one data folder
 * to show that seen pages do not return.
 */
using System.IO;
using System.Linq;
using Component.Contracts;
using Host;
using Phone.Platform;
using Xamarin.Essentials.Implementation;
using Xamarin.Forms;
using Xunit;

namespace FrontEnd.Tests
{
    public class StartTests
    {
        [Fact]
        public void AppStartsOnTheIntroductionPageAndTheDebugPageStaysReachable()
        {
            var app = TestApp.Start();
            Assert.StartsWith("== Page: IntroductionPage", Screen.Render());

            // Navigates straight to the debug page's path, without any taps.
            app.ShowDebugPage();

            Assert.StartsWith("== Page: Debug Page", Screen.Render());
        }

        [Fact]
        public void LogPageShowsTheAppLogAndExportsAndSharesIt()
        {
            TestApp.Start().ShowDebugPage();
            // The newest log entry is taken before the page opens, so the page must show what the
            // log held by then.
            var logged = RENBEVIA.Foundation.Logger.Log.Instance.GetAllEntries().Last().Content;
            Screen.Tap("Log");
            var screen = Screen.Render();
            Assert.Contains("== Page: Log", screen);
            Assert.Contains(logged, screen);

            Screen.Tap("Export");
            // Single needs exactly one exported log file in the download folder; a second matching
            // file there fails the test.
            var stored = Directory.GetFiles(FileStorageService.DownloadFolder, "AppLog_*.txt").Single();
            Assert.Contains("Active brand created  - Vibe", File.ReadAllText(stored));

            Screen.Tap("Share");
            // The share implementation records each request, and the newest one is this share.
            var shared = ShareImplementation.Requests.Last();
            Assert.Equal("Share log file", shared.Title);
            Assert.Contains("Active brand created  - Vibe", File.ReadAllText(shared.File.FullPath));
        }

        [Fact]
        public void TextsComeFromTheActiveBrandAndUnknownKeysShowAsThemselves()
        {
            // This package name selects a brand with its own texts.
            var app = TestApp.Start(packageName: "com.co.app");
            var localization = app.Get<ILocalizationService>();

            Assert.Equal("Discover", localization.GetLocalizedString("Onboarding_Discover"));
            // A key that no text exists for is returned unchanged.
            Assert.Equal("No_Such_Key", localization.GetLocalizedString("No_Such_Key"));
        }

        [Fact]
        public void OnboardingShowsWelcomeAndFeaturePagesOnce()
        {
            var dataFolder = TestApp.NewDataFolder();
            TestApp.Start(dataFolder, beforeStart: RegisterOnboarding);
            Assert.Contains("Welcome text", Screen.Render());

            // Discover leads from the welcome page to the feature pages, and Next and Back move
            // between them in their registered order.
            Screen.Tap("Discover");
            Assert.Contains("First feature", Screen.Render());
            Screen.Tap("Next");
            Assert.Contains("Second feature", Screen.Render());
            Screen.Tap("Back");
            Assert.Contains("First feature", Screen.Render());
            // The close button ends the whole popup, not only the current page.
            Screen.Tap("TA-Onboarding_CloseBtn");
            Assert.DoesNotContain("== Popup", Screen.Render());

            TestApp.Start(dataFolder, beforeStart: RegisterOnboarding);
            // Only wellbeing's page is new: wellbeing became active when the pair connected.
            Assert.DoesNotContain("Welcome text", Screen.Render());
            // Seen pages are kept in the data folder, so neither the welcome page nor the seen
            // feature page returns.
            Assert.DoesNotContain("First feature", Screen.Render());
        }

        [Fact]
        public void SkipClosesTheWelcomePopup()
        {
            TestApp.Start(beforeStart: RegisterOnboarding);

            Screen.Tap("Skip");

            Assert.DoesNotContain("== Popup", Screen.Render());
        }

        /// <summary>
        /// Registers each view at a route, then hands the routes to the onboarding service: one
        /// welcome page, and two feature pages under the name Test in the order they are shown.
        /// </summary>
        private static void RegisterOnboarding(DRALADEX.App app)
        {
            var views = app.Get<IViewRepository>();
            views.Register<WelcomeContent>("/test/welcome");
            views.Register<FirstFeature>("/test/first");
            views.Register<SecondFeature>("/test/second");
            var onboarding = app.Get<IOnboardingService>();
            onboarding.RegisterWelcomePage("/test/welcome");
            onboarding.RegisterOnboardingPages("Test", "/test/first", "/test/second");
        }

        /// <summary>
        /// Each view holds one label, whose text the tests look for in the rendered screen.
        /// </summary>
        private class WelcomeContent : ContentView
        {
            public WelcomeContent() => Content = new Label { Text = "Welcome text" };
        }

        private class FirstFeature : ContentView
        {
            public FirstFeature() => Content = new Label { Text = "First feature" };
        }

        private class SecondFeature : ContentView
        {
            public SecondFeature() => Content = new Label { Text = "Second feature" };
        }
    }
}
