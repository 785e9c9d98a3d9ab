// Stand-in for the Xamarin.Essentials.Implementation package, which is not served here (the
// static Xamarin.Essentials calls throw off the phone). Each class does the phone's work on this
// machine: folders and values come from PhoneSettings, which the host sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;

namespace Xamarin.Essentials.Implementation
{
    /// <summary>
    /// What the phone would tell: the app's package name, its folders and the screen.
    /// </summary>
    public static class PhoneSettings
    {
        public static string PackageName { get; set; } = "com.hicontrol.app";

        public static string DataFolder { get; set; } = Path.Combine(Path.GetTempPath(), "draladex-app");

        public static DisplayInfo Display { get; set; } = new DisplayInfo(1080, 2340, 2.75, DisplayOrientation.Portrait, DisplayRotation.Rotation0);

        /// <summary>
        /// Whether the phone has internet access.
        /// </summary>
        public static bool IsOnline { get; set; } = true;
    }

    public class AppInfoImplementation : IAppInfo
    {
        public string PackageName => PhoneSettings.PackageName;
    }

    public class FileSystemImplementation : IFileSystem
    {
        public string CacheDirectory => Directory.CreateDirectory(Path.Combine(PhoneSettings.DataFolder, "cache")).FullName;

        public string AppDataDirectory => Directory.CreateDirectory(Path.Combine(PhoneSettings.DataFolder, "data")).FullName;
    }

    /// <summary>
    /// The share sheet: keeps each request, newest last.
    /// </summary>
    public class ShareImplementation : IShare
    {
        public static List<ShareFileRequest> Requests { get; } = new List<ShareFileRequest>();

        /// <summary>
        /// Told of each request, so the screen can show the share sheet.
        /// </summary>
        public static event Action<ShareFileRequest> Requested;

        public Task RequestAsync(ShareFileRequest request)
        {
            Requests.Add(request);
            Requested?.Invoke(request);
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Values kept in a file of the app's data folder.
    /// </summary>
    public class PreferencesImplementation : IPreferences
    {
        private static readonly object Gate = new object();

        private static string FilePath => Path.Combine(new FileSystemImplementation().AppDataDirectory, "preferences.json");

        public bool Get(string key, bool defaultValue)
        {
            return Read().TryGetValue(key, out var value) ? value : defaultValue;
        }

        public void Set(string key, bool value)
        {
            lock (Gate)
            {
                var values = Read();
                values[key] = value;
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
            }
        }

        private static Dictionary<string, bool> Read()
        {
            lock (Gate)
            {
                return File.Exists(FilePath)
                    ? JsonConvert.DeserializeObject<Dictionary<string, bool>>(File.ReadAllText(FilePath))
                    : new Dictionary<string, bool>();
            }
        }
    }

    public class MainThreadImplementation : IMainThread
    {
        public void BeginInvokeOnMainThread(Action action) => Device.BeginInvokeOnMainThread(action);
    }

    public class DeviceDisplayImplementation : IDeviceDisplay
    {
        public DisplayInfo MainDisplayInfo => PhoneSettings.Display;
    }

    public class ConnectivityImplementation : IConnectivity
    {
        public NetworkAccess NetworkAccess => PhoneSettings.IsOnline ? NetworkAccess.Internet : NetworkAccess.None;
    }

    /// <summary>
    /// The phone's mail app, browser and dialer: each opens its address on the phone.
    /// </summary>
    public class EmailImplementation : IEmail
    {
        public Task ComposeAsync(string subject, string body, params string[] to)
        {
            Device.OpenUri(new Uri($"mailto:{string.Join(",", to)}"));
            return Task.CompletedTask;
        }
    }

    public class BrowserImplementation : IBrowser
    {
        public Task OpenAsync(Uri uri)
        {
            Device.OpenUri(uri);
            return Task.CompletedTask;
        }
    }

    public class PhoneDialerImplementation : IPhoneDialer
    {
        public void Open(string number) => Device.OpenUri(new Uri($"tel:{number}"));
    }
}
