using System;
using System.Linq;
using Component.Contracts;
using Component.Contracts.Models;
using HearingAidSimulation;
using Host;
using Phone.Platform;
using RENBEVIA.Foundation.Logger;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using ReadoutKeys = Component.Wellbeing.Data.DeviceReadout.ConfigurationKeys;

namespace FrontEnd.Tests
{
    /// <summary>
    /// Starts the App with the simulated pair for the wellbeing tests and lets the minutes pass
    /// for the hearing aids and the phone.
    /// </summary>
    public abstract class WellbeingAppTests
    {
        protected DRALADEX.App _app;
        protected HearingAidSimulator _simulator;
        protected PhoneClock _clock;
        protected DateTime _signedIn;

        /// <summary>
        /// The phone's clock shows 10:00 of the next day, so the hours of these tests stay in one
        /// part of the day.
        /// </summary>
        protected void StartApp(Action<DRALADEX.App> beforeStart = null, string dataFolder = null, Action<HostSettings> settings = null)
        {
            _app = TestApp.Start(dataFolder, beforeStart: app =>
            {
                var clock = app.Get<PhoneClock>();
                clock.Advance(DateTime.Today.AddDays(1).AddHours(10) - clock.Now);
                beforeStart?.Invoke(app);
            }, settings: settings);
            _simulator = _app.Get<HearingAidSimulator>();
            _clock = _app.Get<PhoneClock>();
        }

        protected void StartSignedIn(Action<DRALADEX.App> beforeStart = null, string dataFolder = null)
        {
            StartApp(beforeStart, dataFolder);
            TestApp.SignIn();
            _signedIn = Setting(Component.Wellbeing.Data.Processing.ConsumedConfigurationKeys.Adb2CUserSignedInDate).ToUniversalTime();
        }

        protected void StartWellbeing(string dataFolder = null)
        {
            StartSignedIn(dataFolder: dataFolder);
            TestApp.RunUntil(() => Screen.Render().Contains("tab Wellbeing"));
        }

        /// <summary>
        /// The minutes pass for the hearing aids and the phone; the readout that the phone's timer
        /// starts has stored where the hearing aids stand.
        /// </summary>
        protected void Pass(int minutes)
        {
            _simulator.AdvanceTime(minutes);
            _clock.Advance(TimeSpan.FromMinutes(minutes));
            var operationTime = (int)_simulator.Pair.Instrument(Side.Left)["SystemOperationTime"];
            TestApp.RunUntil(() => Setting(ReadoutKeys.LatestFitPacketOperationTime) == operationTime);
        }

        protected static void OpenDebugMenu()
        {
            TestApp.Tap("TA-TodayLabel", 5);
        }

        protected T Setting<T>(ConfigurationKey<T> key) => _app.Get<IConfigurationService>().GetConfiguration(key).Result;
    }
}
