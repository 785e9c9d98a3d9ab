using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Component.Branding;
using Component.Branding.Services;
using Component.Contracts.Models;
using AccountBackend;
using Component.ADB2CAuthorization;
using Component.ADB2CAuthorization.Forms;
using Component.ADB2CAuthorization.Model;
using Component.ADB2CAuthorization.Service;
using Component.Wellbeing.Data.Processing;
using DigitalAssistant.Backend;
using DRALADEX;
using HearingAidSimulation;
using IdentityProvider;
using LicenseBackend;
using Microsoft.Extensions.DependencyInjection;
using PairingBackend;
using Phone.Platform;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials.Implementation;
using WellbeingBackend;
using Xamarin.Forms;

namespace Host
{
    /// <summary>
    /// Does the phone's part: installs the platform stand-in, starts the backends' stand-ins and
    /// starts the App with the stand-ins' registrations, which take the place of the parts' own;
    /// once the App runs, the simulated pair of hearing aids connects.
    /// </summary>
    public static class HostApp
    {
        /// <summary>
        /// The host names of the pairing part's backend API and fitting web app.
        /// </summary>
        public static IEnumerable<string> PairingHosts =>
            SELLATIX.Apps.Component.PairingIdSync.Services.UrlService.BaseUrls.Values
                .Concat(SELLATIX.Apps.Component.PairingIdSync.Services.UrlService.ConfigurationUrls.Values)
                .Select(url => new Uri(url).Host).Distinct();

        /// <summary>
        /// The host names of the use-case API, which the account backend's stand-in answers.
        /// </summary>
        public static IEnumerable<string> AccountHosts => UrlService.DraladexUseCaseApiBaseUrls.Values.Select(url => new Uri(url).Host);

        /// <summary>
        /// The host names of the wellbeing upload.
        /// </summary>
        public static IEnumerable<string> WellbeingHosts => new[] { Configs.ProdBaseUrl, Configs.StagingBaseUrl }.Select(baseUrl => baseUrl.TrimEnd('/'));

        /// <summary>
        /// The pairing backend's stand-in on each port that Backends maps for those host names,
        /// started at the first call.
        /// </summary>
        public static IEnumerable<PairingServer> PairingServers(HostSettings settings) => Servers(settings, PairingHosts, PairingServer.On);

        /// <summary>
        /// The digital assistant backend's stand-in on each port that Backends maps for its host
        /// names, started at the first call.
        /// </summary>
        public static IEnumerable<DigitalAssistantServer> DigitalAssistantServers(HostSettings settings) => Servers(settings, DigitalAssistantServer.HostNames, DigitalAssistantServer.On);

        /// <summary>
        /// A stand-in on each port that Backends maps for <paramref name="hosts"/>, started at the
        /// first call.
        /// </summary>
        private static List<T> Servers<T>(HostSettings settings, IEnumerable<string> hosts, Func<int, T> on) =>
            hosts.Where(settings.Backends.ContainsKey).Select(host => on(settings.Backends[host])).Distinct().ToList();

        public static App Start(HostSettings settings, Action<IServiceCollection> moreRegistrations = null, Action<App> beforeStart = null)
        {
            HeadlessForms.Init();
            PhoneSettings.PackageName = settings.PackageName;
            PhoneSettings.DataFolder = settings.DataFolder;
            // A new start begins with an empty screen and log, as after the process was ended.
            PopupNavigation.Instance.PopAllAsync(false);
            HeadlessForms.Alerts.Clear();
            RENBEVIA.Foundation.Logger.Log.Instance.Clear(RENBEVIA.Foundation.Logger.LogClearMode.All);
            PhoneSettings.IsOnline = true;
            // The sign-in part keeps the brand's name for the process's life.
            typeof(Constants).GetField("_brandName", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            typeof(ImageConstants).GetField("_brandName", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            // The wellbeing part starts its modules once for the process's life.
            typeof(Component.Wellbeing.Forms.Startup).GetMethod("ResetIsInitialized", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            Servers(settings, AccountHosts, AccountServer.On);
            PairingServers(settings);
            DigitalAssistantServers(settings);
            Servers(settings, WellbeingHosts, WellbeingServer.On);
            // The licence server's stand-in refuses every call.
            Servers(settings, LicenseServer.HostNames, LicenseServer.On);
            var app = new App(services =>
            {
                PhonePlatform.Register(services, settings.Backends);
                HearingAidSimulator.Register(services);
                // The sign-in service's stand-in takes the place of the part's AuthenticationService.
                services.AddSingleton(settings.TestAccount);
                services.AddSingleton<SignInService>();
                services.AddSingleton<IAuthenticationService>(provider => provider.GetRequiredService<SignInService>());
                services.AddSingleton<ILogOutService>(provider => provider.GetRequiredService<SignInService>());
                if (!string.IsNullOrEmpty(settings.SignInBrand))
                {
                    services.AddSingleton<IActiveBrandIdentifierProvider>(new SignInBrand(Enum.Parse<BrandIdentifier>(settings.SignInBrand)));
                }
                if (settings.FeatureToggles.Count > 0)
                {
                    services.AddSingleton<Component.Contracts.IApplicationFeatureService>(provider => new FeatureToggles(settings.FeatureToggles, new ApplicationFeatureService(provider.GetRequiredService<IActiveBrandProvider>())));
                }
                moreRegistrations?.Invoke(services);
            });
            Application.Current = app;
            // As a renderer does, a page set as the main page is shown at once, so its dialogs come up.
            app.PropertyChanged += (_, change) =>
            {
                if (change.PropertyName == nameof(Application.MainPage))
                {
                    Screen.EnablePlatform();
                }
            };
            if (settings.HiRenamed)
            {
                app.Services.GetRequiredService<Component.Contracts.IConfigurationService>().SetConfiguration(SELLATIX.Apps.Component.PairingIdSync.ConsumedConfigurationKeys.IsHiRenamed, true).GetAwaiter().GetResult();
            }
            if (settings.ConnectedWithTeleCare)
            {
                app.Services.GetRequiredService<Component.Contracts.IConfigurationService>().SetConfiguration(Component.DigitalAssistant.ConfigurationKeys.ConnectWithTeleCare, true).GetAwaiter().GetResult();
            }
            beforeStart?.Invoke(app);
            app.SendStart();
            Screen.Pump();
            app.Services.GetRequiredService<HearingAidSimulator>().ConnectPair();
            Screen.Pump();
            return app;
        }

        /// <summary>
        /// The brand's feature switches, but for those the host's settings name.
        /// </summary>
        private class FeatureToggles : Component.Contracts.IApplicationFeatureService
        {
            private readonly IReadOnlyDictionary<string, bool> _toggles;
            private readonly Component.Contracts.IApplicationFeatureService _brand;

            public FeatureToggles(IReadOnlyDictionary<string, bool> toggles, Component.Contracts.IApplicationFeatureService brand)
            {
                _toggles = toggles;
                _brand = brand;
            }

            public Task<FeatureStatus> GetApplicationFeatureStatus(string featureName) =>
                _toggles.TryGetValue(featureName, out var isOn)
                    ? Task.FromResult(isOn ? FeatureStatus.Enabled : FeatureStatus.Disabled)
                    : _brand.GetApplicationFeatureStatus(featureName);
        }

        /// <summary>
        /// The sign-in part's brand as the host's settings name it.
        /// </summary>
        private class SignInBrand : IActiveBrandIdentifierProvider
        {
            private readonly BrandIdentifier _brand;

            public SignInBrand(BrandIdentifier brand) => _brand = brand;

            public BrandIdentifier GetActiveBrand() => _brand;
        }
    }
}
