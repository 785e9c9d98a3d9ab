using System;
using DRALADEX;
using HearingAidSimulation;
using Microsoft.Extensions.DependencyInjection;
using Phone.Platform;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials.Implementation;
using Xamarin.Forms;

namespace Host
{
    /// <summary>
    /// Does the phone's part: installs the platform stand-in and starts the App with the
    /// stand-ins' registrations; once the App runs, the simulated pair of hearing aids connects.
    /// </summary>
    public static class HostApp
    {
        public static App Start(HostSettings settings, Action<IServiceCollection> moreRegistrations = null, Action<App> beforeStart = null)
        {
            HeadlessForms.Init();
            PhoneSettings.PackageName = settings.PackageName;
            PhoneSettings.DataFolder = settings.DataFolder;
            // A new start begins with an empty screen, as after the process was ended.
            PopupNavigation.Instance.PopAllAsync(false);
            HeadlessForms.Alerts.Clear();
            var app = new App(services =>
            {
                PhonePlatform.Register(services, settings.Backends);
                HearingAidSimulator.Register(services);
                moreRegistrations?.Invoke(services);
            });
            Application.Current = app;
            beforeStart?.Invoke(app);
            app.SendStart();
            Screen.Pump();
            app.Services.GetRequiredService<HearingAidSimulator>().ConnectPair();
            Screen.Pump();
            return app;
        }
    }
}
