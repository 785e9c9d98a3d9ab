// Stand-in for the phone's platform project: what it registers for the app.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Component.ADB2CAuthorization.Forms;
using Component.ADB2CAuthorization.Forms.Services;
using Component.ADB2CAuthorization.Service;
using Component.Contracts;
using Component.Contracts.Models;
using Component.Permission.Abstractions;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Essentials.Implementation;
using Xamarin.Essentials.Interfaces;

namespace Phone.Platform
{
    public static class PhonePlatform
    {
        /// <summary>
        /// Registers the phone's services. Requests for a host named in
        /// <paramref name="backends"/> go to that local port instead.
        /// </summary>
        public static void Register(IServiceCollection services, IReadOnlyDictionary<string, int> backends)
        {
            services.AddSingleton<IAppInfo, AppInfoImplementation>();
            services.AddSingleton<IFileSystem, FileSystemImplementation>();
            services.AddSingleton<IShare, ShareImplementation>();
            services.AddSingleton<IDataTrackingService, DataTrackingService>();
            services.AddSingleton<ISecureConfigurationService, SecureConfigurationService>();
            services.AddSingleton<DeviceAndAppInformation>();
            services.AddSingleton<IDeviceInformationService>(provider => provider.GetRequiredService<DeviceAndAppInformation>());
            services.AddSingleton<IApplicationInfo>(provider => provider.GetRequiredService<DeviceAndAppInformation>());
            services.AddSingleton<IApplicationVersionService>(provider => provider.GetRequiredService<DeviceAndAppInformation>());
            services.AddSingleton<ISettingPageService, SettingPageService>();
            services.AddSingleton<ILauncher, AppLauncher>();
            services.AddSingleton<IConnectivity, ConnectivityImplementation>();
            services.AddSingleton<IPermissionManager, PermissionManager>();
            services.AddSingleton<IFileStorageService, FileStorageService>();
            services.AddSingleton<INetworkService, NetworkService>();
            services.AddSingleton<IUIContextProvider, UIContextProvider>();
            services.AddSingleton<IAppMinimizeService, AppMinimizeService>();
            services.AddSingleton<IWebViewCacheService, WebViewCacheService>();
            services.AddSingleton<PhoneClock>();
            services.AddSingleton<IDateTimeProvider>(provider => provider.GetRequiredService<PhoneClock>());
            services.AddSingleton<ITimerFactory>(provider => provider.GetRequiredService<PhoneClock>());
            services.ConfigureHttpClientDefaults(builder => builder.ConfigurePrimaryHttpMessageHandler(() => new LoopbackHandler(backends)));
        }

        /// <summary>
        /// Sends each request for a mapped backend host to its loopback port.
        /// </summary>
        private sealed class LoopbackHandler : DelegatingHandler
        {
            private readonly IReadOnlyDictionary<string, int> _backends;

            public LoopbackHandler(IReadOnlyDictionary<string, int> backends)
                : base(new SocketsHttpHandler())
            {
                _backends = backends;
            }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                if (!PhoneSettings.IsOnline)
                {
                    throw new HttpRequestException("The phone is offline.");
                }
                if (!_backends.TryGetValue(request.RequestUri.Host, out var port))
                {
                    // Off the phone there is no network: only the mapped stand-ins answer.
                    throw new HttpRequestException($"No route to {request.RequestUri.Host}.");
                }
                else
                {
                    request.Headers.Host = request.RequestUri.Authority;
                    request.RequestUri = new UriBuilder(request.RequestUri) { Scheme = "http", Host = "127.0.0.1", Port = port }.Uri;
                }
                return HeadlessForms.Dispatcher.Track(base.SendAsync(request, cancellationToken));
            }
        }
    }
}
