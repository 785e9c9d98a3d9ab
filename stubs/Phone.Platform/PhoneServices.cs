// Stand-ins for the phone's own services: analytics, secure storage, device and app information,
// the settings pages, opening links, permissions and the downloads folder. Each does its work on
// this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using Component.Core.Services;
using Component.Permission.Abstractions;
using Component.Permission.Abstractions.Enums;
using Microsoft.Extensions.Logging;
using Xamarin.Essentials;
using Xamarin.Essentials.Implementation;
using Xamarin.Essentials.Interfaces;

namespace Phone.Platform
{
    /// <summary>
    /// Analytics: each event goes to the app's log.
    /// </summary>
    public class DataTrackingService : IDataTrackingService
    {
        private readonly ILogger<DataTrackingService> _logger;

        public DataTrackingService(ILogger<DataTrackingService> logger)
        {
            _logger = logger;
        }

        public Task TrackEvent(DataTrackingEvent dataTrackingEvent)
        {
            _logger.LogInformation($"Tracked {dataTrackingEvent}");
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The phone's secure storage: a settings file of its own in the app's data folder.
    /// </summary>
    public class SecureConfigurationService : ConfigurationService, ISecureConfigurationService
    {
        public SecureConfigurationService(IFileSystem fileSystem)
            : base(Path.Combine(fileSystem.AppDataDirectory, "secure-storage.json"))
        {
        }
    }

    /// <summary>
    /// App version, screen size and density, as the phone reports them.
    /// </summary>
    public class DeviceAndAppInformation : IDeviceInformationService, IApplicationInfo, IApplicationVersionService
    {
        private const string AppVersion = "1.0.0";

        public Version CurrentVersion => Version.Parse(AppVersion);

        public string GetAppVersion() => AppVersion;

        public bool IsSmallDevice()
        {
            var display = PhoneSettings.Display;
            return display.Height / display.Density < 640;
        }

        public double GetDeviceMainDisplayDensity() => PhoneSettings.Display.Density;
    }

    /// <summary>
    /// The settings pages that were opened, newest last.
    /// </summary>
    public class SettingPageService : ISettingPageService
    {
        public static List<string> OpenedPages { get; } = new List<string>();

        public void OpenBluetoothSettingPage() => Open("Bluetooth");

        public void OpenInternetSettingPage() => Open("Internet");

        private static void Open(string page)
        {
            OpenedPages.Add(page);
            HeadlessForms.Events.Add($"opened the {page} settings");
        }
    }

    /// <summary>
    /// Opens links: web links in the browser; the phone has no app for any other scheme.
    /// </summary>
    public class AppLauncher : ILauncher
    {
        public Task<bool> CanOpenAsync(string uri)
        {
            var scheme = new Uri(uri).Scheme;
            return Task.FromResult(scheme == Uri.UriSchemeHttp || scheme == Uri.UriSchemeHttps);
        }

        public Task OpenAsync(string uri)
        {
            Xamarin.Forms.Device.OpenUri(new Uri(uri));
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Permission dialogs: each permission is granted when asked for.
    /// </summary>
    public class PermissionManager : IPermissionManager
    {
        private static readonly Dictionary<PermissionType, PermissionStatus> Statuses = new Dictionary<PermissionType, PermissionStatus>();

        public Task<PermissionStatus> GetPermissionStatusAsync(PermissionType permissionType, CancellationToken cancellationToken)
        {
            return Task.FromResult(Statuses.TryGetValue(permissionType, out var status) ? status : PermissionStatus.Unknown);
        }

        public Task<PermissionResult> RequestPermissionAsync(PermissionType permissionType, CancellationToken cancellationToken)
        {
            Statuses[permissionType] = PermissionStatus.Granted;
            return Task.FromResult(new PermissionResult(Statuses[permissionType]));
        }
    }

    /// <summary>
    /// The downloads folder, under the phone's data folder.
    /// </summary>
    public class FileStorageService : IFileStorageService
    {
        public static string DownloadFolder => Directory.CreateDirectory(Path.Combine(PhoneSettings.DataFolder, "Download")).FullName;

        public void StoreTextToDownloadFolder(string fileName, string content)
        {
            var path = Path.Combine(DownloadFolder, fileName);
            File.WriteAllText(path, content);
            HeadlessForms.Events.Add($"stored {path}");
        }
    }
}
