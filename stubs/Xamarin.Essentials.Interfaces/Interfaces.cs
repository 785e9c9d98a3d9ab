// Stand-in for the Xamarin.Essentials.Interfaces package, which is not served here: the
// interfaces over the phone's services, with the members this app calls.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials.Interfaces
{
    public interface IAppInfo
    {
        string PackageName { get; }
    }

    public interface IShare
    {
        Task RequestAsync(ShareFileRequest request);
    }

    public interface IFileSystem
    {
        string CacheDirectory { get; }

        string AppDataDirectory { get; }
    }

    /// <summary>
    /// Only the bool Get and Set are declared here, while the library's IPreferences also has
    /// overloads for string, int, double and more.
    /// </summary>
    public interface IPreferences
    {
        bool Get(string key, bool defaultValue);

        void Set(string key, bool value);
    }

    public interface IMainThread
    {
        void BeginInvokeOnMainThread(Action action);
    }

    public interface IDeviceDisplay
    {
        DisplayInfo MainDisplayInfo { get; }
    }

    public interface IEmail
    {
        Task ComposeAsync(string subject, string body, params string[] to);
    }

    public interface IBrowser
    {
        Task OpenAsync(Uri uri);
    }

    public interface IPhoneDialer
    {
        void Open(string number);
    }

    public interface ILauncher
    {
        Task<bool> CanOpenAsync(string uri);

        Task OpenAsync(string uri);
    }

    public interface IConnectivity
    {
        NetworkAccess NetworkAccess { get; }
    }
}
