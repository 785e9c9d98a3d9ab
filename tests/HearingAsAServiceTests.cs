/*
 * Drives the App against a licence server whose replies the App reports as BackendNotReachable,
 * and checks how the hearing-as-a-service parts react: which contract requests the sync sends and
 * when, what the licence page, expired badge and debug page show, and that no leasing value
 * reaches the aids. The LicenseServer on TestApp.LicensePort records each request as a
 * method-and-path line in Requests. The constructor clears that list and Requests() copies it,
 * both under a lock, so counts such as Requests().Length == 2 refer to one test's calls.
 * StoreExpiredContract seeds configuration before start and is also used by RemoteControlTests.
 */
using System;
using System.Linq;
using Component.Contracts;
using Component.HearingAsAService;
using Component.HearingAsAService.Models;
using Component.HearingAsAService.Services;
using HearingAidSimulation;
using Host;
using LicenseBackend;
using Phone.Platform;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using Xunit;

namespace FrontEnd.Tests
{
    /// <summary>
    /// Hearing as a service (005/006) through the App, with the licence server's stand-in refusing
    /// every call: the licence sync, the licence page, the expired badge and the debug page.
    /// </summary>
    public class HearingAsAServiceTests
    {
        /// <summary>
        /// Both the provider link and the Get help button are expected to open this address; it is
        /// compared as a Uri against the last entry in HeadlessForms.OpenedUris.
        /// </summary>
        private const string StoreUrl = "https://play.google.com/store/apps/details?id=com.example.partnerapp&hl=en_IN&gl=US";
        private readonly LicenseServer _licenceServer = LicenseServer.On(TestApp.LicensePort);

        public HearingAsAServiceTests()
        {
            // Locks the same list object that Requests() locks, so clearing cannot interleave with
            // a snapshot taken under that lock.
            lock (_licenceServer.Requests)
            {
                _licenceServer.Requests.Clear();
            }
        }

        [Fact]
        public void SyncAsksForTheContractOnConnectionAndLifecycleAndStopsAtTheRefusal()
        {
            var app = TestApp.Start();
            // Starting the App triggers one contract GET per device serial, left then right, so
            // the test waits for exactly two entries before checking their order.
            TestApp.RunUntil(() => Requests().Length == 2);
            Assert.Equal(new[] { "GET /api/hearing-system-contracts/device/SIM0001L", "GET /api/hearing-system-contracts/device/SIM0001R" }, Requests());

            // Each lifecycle event asks again for both sides: two requests after start, four after
            // sleep, six after resume.
            app.SendSleep();
            TestApp.RunUntil(() => Requests().Length == 4);
            app.SendResume();
            TestApp.RunUntil(() => Requests().Length == 6);

            // The refusal leaves no stored contract and does not move the payment state away from
            // Active.
            Assert.Equal(ErrorDefinition.BackendNotReachable, app.Get<IErrorMessageService>().GetErrorMessage().ErrorDefinition);
            Assert.Null(app.Setting(ConfigurationKeys.CurrentHearingSystemContract));
            Assert.Equal(PaymentState.Active, app.Setting(ConfigurationKeys.CurrentPaymentState));
            AssertNothingWrittenToTheAids(app);
        }

        [Fact]
        public void LicencePageShowsNoStateWithoutAContractAndTheProviderLinkOpensTheStore()
        {
            TestApp.Start();

            // Waits until the page's Refresh text is shown; by then start and the page together
            // account for four requests.
            OpenLicencePage("Refresh");

            TestApp.RunUntil(() => Requests().Length == 4);
            var screen = Screen.Render();
            Assert.Contains("Licence status:", screen);
            // With no contract stored, the page shows no state, and the unreachable banner is
            // absent even though the requests failed.
            Assert.DoesNotContain("Active", screen);
            Assert.DoesNotContain("cannot be reached", screen);
            Screen.Tap("Open your provider's app");
            Assert.Equal(new Uri(StoreUrl), HeadlessForms.OpenedUris.Last());
        }

        [Fact]
        public void LicencePageShowsAStoredExpiredContractAsExpiredWithTheBackendBanner()
        {
            // The expired contract is written in beforeStart, so the App reads it on its first
            // start rather than through a later sync.
            var app = TestApp.Start(beforeStart: started => StoreExpiredContract(started, hoursWritten: true));

            OpenLicencePage("Get help");

            var screen = Screen.Render();
            Assert.Contains("Expired", screen);
            Assert.Contains("Your hearing aids are muted", screen);
            Assert.Contains("The licence service cannot be reached.", screen);
            Screen.Tap("Get help");
            Assert.Equal(new Uri(StoreUrl), HeadlessForms.OpenedUris.Last());
            // Even with an expired contract and hoursWritten true, HaasEnabled and
            // HaasProvidedMinutes stay at zero on both aids.
            AssertNothingWrittenToTheAids(app);
        }

        [Fact]
        public void DebugPageOpenedBySixTapsOnTheVolumeTitleShowsEachEarsLeasingValues()
        {
            var app = TestApp.Start();
            TestApp.SignIn();
            // Only the right aid reports leasing enabled, which gives the debug page a different
            // value per ear.
            app.Get<HearingAidSimulator>().Pair.Instrument(Side.Right)["HaasEnabled"] = 1;
            TestApp.Tap("VolumeTitle", 6);

            Screen.Tap("HaaS");

            var lines = Screen.Render().Split('\n').Select(line => line.Trim()).ToList();
            // The two lines after each label are the left then the right value: Disabled for left,
            // Enabled for right, and 14 days for both in d.hh:mm:ss form.
            Assert.Equal(new[] { "Disabled", "Enabled" }, lines.SkipWhile(line => line != "Leasing Status?").Skip(1).Take(2));
            Assert.Equal(new[] { "14.00:00:00", "14.00:00:00" }, lines.SkipWhile(line => line != "Time Until Shut Down").Skip(1).Take(2));
            app.Get<HearingAidSimulator>().Disconnect(Side.Right);
            // After the right aid disconnects, exactly eight lines read "---".
            Assert.Equal(8, Screen.Render().Split('\n').Count(line => line.Trim() == "---"));
        }

        [Theory]
        [InlineData(false, "SIM0001L")]
        [InlineData(true, "")]
        public void SyncAsksNoBackendForAidsWithoutLeasingOrWithoutSerialNumber(bool haasSupported, string serialNumber)
        {
            // The two start-up requests are awaited first, so any later increase can come only
            // from the explicit update below.
            var app = TestApp.Start();
            TestApp.RunUntil(() => Requests().Length == 2);
            // The first case turns leasing support off on both aids while keeping a serial number;
            // the second keeps support on but gives an empty serial number.
            app.Get<HearingAidSimulator>().Pair.SetAll("HaasSupported", haasSupported ? 1 : 0);
            TestApp.Run(app.Get<IConfigurationService>().SetConfiguration(ConfigurationKeys.MasterSerialNumber, serialNumber));
            TestApp.Run(app.Get<IConfigurationService>().SetConfiguration(ConfigurationKeys.SlaveSerialNumber, string.Empty));
            // Clears the error message left by the refused start-up requests, so the null check
            // below concerns only this update.
            app.Get<IErrorMessageService>().Reset();

            TestApp.Run(app.Get<IContractInfoService>().UpdateHearingSystemContract());

            // Still two requests: neither case sends a backend call, and neither records an error.
            Assert.Equal(2, Requests().Length);
            Assert.Null(app.Get<IErrorMessageService>().GetErrorMessage());
        }

        /// <summary>
        /// Stores a contract whose payment expired, as an earlier sync left it, with the hours
        /// written to the aids or not.
        /// </summary>
        internal static void StoreExpiredContract(DRALADEX.App app, bool hoursWritten)
        {
            var configuration = app.Get<IConfigurationService>();
            // The payment expiry lies a day before now, so the contract is already expired when
            // read.
            configuration.SetConfiguration(ConfigurationKeys.CurrentHearingSystemContract, new HearingSystemContract
            {
                Id = "0Q0EXPIRED01",
                PaymentExpiryDate = DateTime.UtcNow.AddDays(-1),
                LeftHearingDevice = new HearingDevice("SIM0001L"),
                RightHearingDevice = new HearingDevice("SIM0001R"),
                IsActive = true,
            }).GetAwaiter().GetResult();
            // Both writes are waited on synchronously, so when this runs in beforeStart the values
            // are stored before the App starts.
            configuration.SetConfiguration(ConfigurationKeys.IsLeasingHourUpdatedInHi, hoursWritten).GetAwaiter().GetResult();
        }

        private string[] Requests()
        {
            lock (_licenceServer.Requests)
            {
                // Returns a copy, so assertions compare a fixed array while the server may keep
                // adding entries.
                return _licenceServer.Requests.ToArray();
            }
        }

        private static void AssertNothingWrittenToTheAids(DRALADEX.App app)
        {
            foreach (var instrument in app.Get<HearingAidSimulator>().Pair.Instruments)
            {
                // Each instrument must still read 0 for both leasing registers, compared as one
                // tuple.
                Assert.Equal((0d, 0d), (instrument["HaasEnabled"], instrument["HaasProvidedMinutes"]));
            }
        }

        /// <summary>
        /// Signs in and opens the licence tab, until it shows <paramref name="shown"/>.
        /// </summary>
        private static void OpenLicencePage(string shown)
        {
            TestApp.SignIn();
            Screen.Tap("tab Licence");
            // Waits on the rendered text rather than a fixed delay, since the page fills in once
            // the sync has run.
            TestApp.RunUntil(() => Screen.Render().Contains(shown));
        }
    }
}
