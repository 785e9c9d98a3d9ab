using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using Component.DigitalAssistant;
using Component.DigitalAssistant.Facade;
using Component.DigitalAssistant.Forms.ViewModels;
using Component.DigitalAssistant.Models;
using Component.DigitalAssistant.Wrapper.Adapter;
using Component.DigitalAssistant.Wrapper.Model;
using DigitalAssistant.Backend;
using DRALADEX;
using Host;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using DigitalAssistantStartup = Component.DigitalAssistant.Forms.Startup;

namespace FrontEnd.Tests
{
    /// <summary>
    /// The digital assistant's jobs through the App and its chat screen, against the backend
    /// stand-in. The hearing aids are a test double of the assistant's device adapter until the
    /// device bridge joins.
    /// </summary>
    public class DigitalAssistantTests : IDisposable
    {
        private readonly DigitalAssistantBackend _backend = new DigitalAssistantBackend(DigitalAssistantBackend.FreePort()).Start();
        private readonly TestHearingAids _aids = new TestHearingAids();
        private readonly List<DataTrackingEvent> _tracked = new List<DataTrackingEvent>();
        private App _app;

        public void Dispose() => _backend.Dispose();

        private DigitalAssistantViewModel Chat => _app.Get<DigitalAssistantViewModel>();

        private IDigitalAssistantAdapter Adapter => _app.Get<IDigitalAssistantAdapter>();

        [Fact]
        public void ChatStartsWithItsFirstTextsAndAnsweringWalksTheGraph()
        {
            Start();

            var screen = OpenChat();
            Assert.Contains("What would you like to improve?", screen);
            Assert.Contains("[tap]: Music", screen);
            Assert.Contains(_tracked, e => e.Any(p => p.Key == "DigitalAssistantStarted"));

            screen = Tap("Speech");
            Assert.Contains("How does speech sound?", screen);
            Assert.Contains("[tap]: Too soft", screen);
            Assert.DoesNotContain("[tap]: Music", screen);
            // Selections are tracked only with the user's consent.
            Assert.DoesNotContain(_tracked, e => e.Any(p => p.Key == "DigitalAssistantUserSelection"));
        }

        [Fact]
        public void SolutionIsAppliedToTheHearingAidsAndCanBeImprovedUndoneTriedOtherwiseAndKept()
        {
            Start();
            OpenChat();
            Tap("Speech");

            var screen = Tap("Too soft");
            Assert.Contains("Your hearing aids have new settings.", screen);
            Assert.Equal(2, _aids.Settings.CBFS_GainOffsets.Relax["Band03"]);
            Assert.Equal(0, _aids.Settings.CBFS_GainOffsets.Music["Band03"]);
            Assert.True(_aids.WasChanged);

            Tap("Improve further");
            Assert.Equal(4, _aids.Settings.CBFS_GainOffsets.Challenging["Band08"]);

            screen = Tap("Undo the change");
            Assert.Contains("I undid the change.", screen);
            Assert.Equal(2, _aids.Settings.CBFS_GainOffsets.Challenging["Band08"]);

            Tap("Try something else");
            Assert.Equal("Step10", _aids.Settings.NaturalFocusStrength);

            screen = Tap("Keep it");
            Assert.Contains("Good, the new settings stay.", screen);
            Assert.Contains("What else can I help you with?", screen);
            Assert.Contains("[tap]: That's all", screen);
        }

        [Fact]
        public void UndoReplaysTheQuestionOfTheLastSelection()
        {
            Start();
            OpenChat();
            TestApp.Run(Adapter.SetConfiguration(ConfigurationKeys.ShareDataWithHcpConsentGivenConfigurationKey, true));
            Assert.Contains("[tap] Undo", Tap("Speech"));

            var screen = Tap("Undo");
            Assert.DoesNotContain("How does speech sound?", screen);
            Assert.Contains("[tap]: Music", screen);
            Assert.DoesNotContain("[tap] Undo", screen);
            Assert.Contains(_tracked, e => e.Any(p => p.Value as string == "UndoLastSelection"));
        }

        [Fact]
        public void WithoutASolutionRemoteHelpIsOfferedToUsersConnectedWithTeleCare()
        {
            Start();
            OpenChat();
            Tap("My own voice");
            var screen = Tap("Hollow");
            Assert.Contains("Sorry, I have no further solution for this.", screen);
            Assert.Contains("What else can I help you with?", screen);

            TestApp.Run(Adapter.SetConfiguration(ConfigurationKeys.ConnectWithTeleCare.Id, true));
            Tap("My own voice");
            screen = Tap("Hollow");
            Assert.Contains("Would you like to ask your hearing care professional for remote help?", screen);
            screen = Tap("Yes");
            Assert.Contains("Ask your hearing care professional for remote help with: My own voice -> Hollow", screen);
            Assert.Contains(_tracked, e => e.Any(p => p.Key == "DigitalAssistantConnectToTelecareUsed" && (bool)p.Value));
        }

        [Fact]
        public void ErrorNodesShowNoConnectionNoInternetAndBackendFailureWithTheirWayOut()
        {
            var dataFolder = TestApp.NewDataFolder();
            Start(dataFolder, signedIn: false);
            _aids.IsConnected = false;
            var screen = OpenChat();
            Assert.Contains("Your hearing aids are not connected.", screen);
            _aids.IsConnected = true;
            Assert.Contains("What would you like to improve?", Tap("Try again"));

            // Without a signed-in user there is no token for the solution service.
            TestApp.Run(Adapter.SetConfiguration(ConfigurationKeys.ShareDataWithHcpConsentGivenConfigurationKey, true));
            Tap("Music");
            screen = Tap("Too loud");
            Assert.Contains("Something went wrong on my side.", screen);
            Assert.Contains("[tap]: Try later", screen);
            Assert.Contains(_tracked, e => e.Any(p => p.Key == "DigitalAssistantError" && (string)p.Value == "BackendFailed"));

            // A graph cached for these hearing aids is used when the backend cannot be reached.
            TestApp.Run(Adapter.SetConfiguration("LeftHiTypeUri", "hi-type-1"));
            TestApp.Run(_app.Get<IDigitalAssistantFacade>().ClearActiveSession());
            OpenChat();
            _backend.Dispose();
            Start(dataFolder);
            screen = OpenChat();
            Assert.Contains("I cannot reach the internet.", screen);
            Assert.Contains("[tap]: Try again", screen);
        }

        [Fact]
        public void WithoutAnyGraphTheChatAsksToTryLater()
        {
            _backend.Dispose();
            Start();

            Assert.Contains("Something went wrong. Please try again later.", OpenChat());
        }

        [Fact]
        public void RestartStartsOverAndThatsAllLeavesTheChat()
        {
            Start();
            OpenChat();
            Tap("Music");
            Tap("Settings");
            Tap("Restart chat");
            var screen = Tap("Restart chat");
            Assert.DoesNotContain("How does music sound?", screen);
            Assert.Contains("What would you like to improve?", screen);

            screen = Tap("Show me a tip");
            Assert.Contains("Clean hearing aids sound best.", screen);
            Tap("Cleaning your hearing aids");
            Assert.Contains(new Uri("https://media.draladex.example/videos/cleaning.mp4"), Phone.Platform.HeadlessForms.OpenedUris);
            Assert.StartsWith("== Page: Debug Page", Tap("That's all"));
        }

        [Fact]
        public void SettingsMenuOffersRevertOnceAnOriginalFittingIsStoredAndDebugEntriesInDebugMode()
        {
            Start();
            OpenChat();
            var menu = Tap("Settings");
            Assert.Contains("[tap] Data sharing", menu);
            Assert.DoesNotContain("Revert to original settings", menu);
            Assert.DoesNotContain("Session id", menu);
            Tap("Data sharing");
            Tap("OK");
            Assert.True(Adapter.GetConfiguration<bool>(ConfigurationKeys.ShareDataWithHcpConsentGivenConfigurationKey).Result);

            Tap("Speech");
            Tap("Too soft");
            Chat.IsDebugMode = true;
            menu = Tap("Settings");
            Assert.Contains("[tap] Revert to original settings", menu);
            Assert.Contains("[tap] Reset usage tracker", menu);
            Tap("Session id");
            Assert.Contains(Adapter.GetSessionId(), Screen.Render());
            Tap("OK");

            Tap("Settings");
            var screen = Tap("Environment: Staging");
            Assert.Contains("Environment: Stage", screen);
            Assert.Contains("What would you like to improve?", screen);
        }

        [Fact]
        public void TheOriginalFittingIsCapturedOnFirstUseAndRevertWritesItBackToTheSameHearingAids()
        {
            Start();
            OpenChat();
            Tap("Speech");
            Tap("Too soft");
            var stored = Adapter.GetConfiguration<Dictionary<string, Component.DigitalAssistant.Chat.OriginalFittingSetting>>("originalFittingSettings").Result;
            Assert.Equal(0, stored[_aids.Guid].ActorSettings.CBFS_GainOffsets.Relax["Band03"]);
            Assert.Contains("\"FittingId\":\"" + _aids.Guid, Get($"cloud-persistency/original-fitting/{_aids.Guid}"));

            _aids.Guid = "6d1f5c4e-0000-4000-8000-000000000002";
            Tap("Settings");
            Tap("Revert to original settings");
            Assert.Contains("The original settings belong to other hearing aids.", Tap("OK"));
            Tap("OK");

            _aids.Guid = "6d1f5c4e-0000-4000-8000-000000000001";
            Tap("Settings");
            Tap("Revert to original settings");
            Tap("OK");
            Assert.Equal(0, _aids.Settings.CBFS_GainOffsets.Relax["Band03"]);
            Assert.False(_aids.WasChanged);
            // The update dialog closes itself, then the revert is tracked.
            TestApp.Run(Until(() => _tracked.Any(e => e.Any(p => p.Key == "RevertToHcpSettings"))));
        }

        [Fact]
        public void BackendStateIsStoredInTheCloudAndLoadedOnANewInstall()
        {
            Start();
            OpenChat();
            Tap("Music");
            Tap("Too loud");
            Assert.Contains("\"step\":1", Get($"cloud-persistency/backend-state/{_aids.Guid}"));

            Start();
            OpenChat();
            Assert.Equal("Music-TooLoud-gain", (string)((Newtonsoft.Json.Linq.JToken)_app.Get<DigitalAssistantChatContext>().BackendState)["solution_key"]);
        }

        [Fact]
        public void GraphIsCachedWithItsETagAndTheIntroductionIsSkippedWithinTwoWeeksOfUse()
        {
            Start();
            TestApp.Run(Adapter.SetConfiguration("RightHiTypeUri", "hi-type-1"));
            var screen = OpenChat();
            Assert.Contains("Hello! I am your hearing assistant.", screen);
            Assert.StartsWith("\"", Adapter.GetConfiguration<string>("DialogEngineETag").Result);
            Assert.NotEmpty(Adapter.GetConfiguration<List<NodeSource>>("DialogEngineGraph").Result);

            Tap("Settings");
            Tap("Restart chat");
            screen = Tap("Restart chat");
            Assert.DoesNotContain("Hello! I am your hearing assistant.", screen);
            Assert.Contains("What would you like to improve?", screen);

            TestApp.Run(_app.Get<Component.DigitalAssistant.Utility.IDigitalAssistantUsageTracker>().Reset());
            Tap("Settings");
            Tap("Restart chat");
            Assert.Contains("Hello! I am your hearing assistant.", Tap("Restart chat"));
        }

        [Fact]
        public void OnboardingIsShownOnceForHearingAidsReadyForTheAssistant()
        {
            Start();
            var facade = _app.Get<IDigitalAssistantFacade>();
            TestApp.Run(facade.InitializeHiConnection(true, Guid.Empty));
            Assert.False(facade.IsReadyForDA().Result);
            TestApp.Run(facade.InitializeHiConnection(true, Guid.NewGuid()));

            Assert.Contains("Your hearing assistant", OpenChat());
            Tap("OK");
            Assert.False(facade.ShouldShowOnboarding().Result);
        }

        [Fact]
        public void TheAssistantsTokenIsTheSignedInUsersToken()
        {
            Start();
            var token = _app.Get<IAuthenticationService>().GetToken(AuthenticationScope.TeleCareAudiologistMobile.ToString(), true).Result;

            Assert.Equal("signed-in-user", token.Token);
        }

        private App Start(string dataFolder = null, bool signedIn = true)
        {
            _app = TestApp.Start(dataFolder,
                registrations: services =>
                {
                    services.AddSingleton<IHearingSystemAdapter>(_aids);
                    services.AddSingleton<IDataTrackingService>(new RecordingTracker(_tracked));
                    services.AddTransient<TestSignIn>();
                },
                beforeStart: app =>
                {
                    if (signedIn)
                    {
                        app.Get<IAuthenticationService>().RegisterTokenProvider<TestSignIn>("adb2c");
                    }
                },
                backends: DigitalAssistantBackend.HostNames.ToDictionary(host => host, host => _backend.Port));
            return _app;
        }

        /// <summary>
        /// What the backend stand-in holds at <paramref name="path"/>.
        /// </summary>
        private string Get(string path)
        {
            var client = new System.Net.Http.HttpClient();
            client.DefaultRequestHeaders.Add("Authorization", "test");
            return client.GetStringAsync($"http://127.0.0.1:{_backend.Port}/digital-assistant/{path}").Result;
        }

        private string OpenChat()
        {
            TestApp.Run(_app.Get<INavigationService>().NavigateAsync(DigitalAssistantStartup.DigitalAssistantPagePath));
            TestApp.Run(_app.Get<IDigitalAssistantFacade>().WaitForInitilizationCompletionAsync);
            return Screen.Render();
        }

        /// <summary>
        /// Taps, then runs the app until the assistant's step has finished.
        /// </summary>
        private string Tap(string name)
        {
            Screen.Tap(name);
            TestApp.Run(Until(() => !Chat.IsBusy));
            TestApp.Run(_app.Get<IDigitalAssistantFacade>().WaitForInitilizationCompletionAsync);
            return Screen.Render();
        }

        private static async Task Until(Func<bool> condition)
        {
            for (var waited = 0; !condition() && waited < 5000; waited += 10)
            {
                await Task.Delay(10);
            }
        }

        private sealed class RecordingTracker : IDataTrackingService
        {
            private readonly List<DataTrackingEvent> _events;

            public RecordingTracker(List<DataTrackingEvent> events) => _events = events;

            public Task TrackEvent(DataTrackingEvent dataTrackingEvent)
            {
                _events.Add(dataTrackingEvent);
                return Task.CompletedTask;
            }
        }

        private sealed class TestSignIn : IAuthenticationTokenProvider
        {
            public Task<AuthenticationToken> GetToken(bool silent = false) => Task.FromResult(new AuthenticationToken { AuthType = "Bearer", Token = "signed-in-user" });
        }

        /// <summary>
        /// Hearing aids as the assistant's adapter sees them: their actor settings, assistant id
        /// and changed flag.
        /// </summary>
        private sealed class TestHearingAids : IHearingSystemAdapter
        {
            /// <summary>
            /// As read from the device: every offset is there, 0 as fitted.
            /// </summary>
            public ActorSettings Settings { get; private set; } = new ActorSettings
            {
                CBFS_GainOffsets = new ClassBasedFrequencyOffset { Relax = Bands(), Challenging = Bands(), Music = Bands(), Car = Bands() },
                NaturalFocusStrength = "Step08",
            };

            public string Guid { get; set; } = "6d1f5c4e-0000-4000-8000-000000000001";

            public bool WasChanged { get; set; }

            public bool IsConnected { get; set; } = true;

            public bool DidErrorOccurOnLastDeviceAccess { get; set; }

            public Task<ContextInformation> GetContextInformationAsync() => Task.FromResult(new ContextInformation
            {
                HiSettingsContext = new HiSettingsContext
                {
                    ActorSettings = Settings,
                    DigitalAssistantStatus = new DigitalAssistantStatus { DigitalAssistantAvailable = true, DigitalAssistantGUID = Guid, DigitalAssistantSettingsChanged = WasChanged },
                },
            });

            public Task<bool> ResetUserConfigurableFeaturesToDefaultAsync() => Task.FromResult(true);

            public Task<bool> SetDigitalAssistantActorSettingsAsync(ActorSettings actorSettings)
            {
                Settings = new ActorSettings
                {
                    CBFS_GainOffsets = actorSettings.CBFS_GainOffsets ?? Settings.CBFS_GainOffsets,
                    CBFS_CR1Offsets = actorSettings.CBFS_CR1Offsets ?? Settings.CBFS_CR1Offsets,
                    CBFS_CR2Offsets = actorSettings.CBFS_CR2Offsets ?? Settings.CBFS_CR2Offsets,
                    NaturalFocusStrength = actorSettings.NaturalFocusStrength ?? Settings.NaturalFocusStrength,
                    OwnVoiceStrength = actorSettings.OwnVoiceStrength ?? Settings.OwnVoiceStrength,
                    Sbss = actorSettings.Sbss ?? Settings.Sbss,
                };
                return Task.FromResult(true);
            }

            public Task ResetHearingProgramToDefault() => Task.CompletedTask;

            public Task<StreamingSource> GetStreamingSource() => Task.FromResult(StreamingSource.None);

            public Task<AppContextInformation> GetAppContextInformationAsync() => Task.FromResult(new AppContextInformation { AppVersion = "1.0.0" });

            public Task<bool> SetDigitalAssistantWasChangedAsync()
            {
                var newlySet = !WasChanged;
                WasChanged = true;
                return Task.FromResult(newlySet);
            }

            public Task<bool> ResetDigitalAssistantWasChangedAsync()
            {
                WasChanged = false;
                return Task.FromResult(true);
            }

            public Task<string> GetDigitalAssistantGuidAsync() => Task.FromResult(Guid);

            private static Dictionary<string, int> Bands() => Enumerable.Range(1, 8).ToDictionary(band => $"Band{band:00}", band => 0);
        }
    }
}
