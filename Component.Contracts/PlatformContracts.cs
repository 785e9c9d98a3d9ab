using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Component.Contracts.Models;

namespace Component.Contracts
{
    /// <summary>
    /// The current UI culture, with a fallback for Arabic where charts need western digits.
    /// </summary>
    public interface ICultureInfoService
    {
        CultureInfo GetCurrentCulture();

        CultureInfo GetCultureInfoOrFallbackForArabic();
    }

    /// <summary>
    /// Simple alerts: a message with a title and one button; the task completes when the user
    /// closed it.
    /// </summary>
    public interface IAlertService
    {
        /// <param name="icon">Image shown beside the message, where the platform shows one.</param>
        Task CreateAlert(string message, string title, string ok, string icon = null);
    }

    /// <summary>
    /// Runs work on the main thread; the task completes after the work has run.
    /// </summary>
    public interface IUiThreadService
    {
        Task ExecuteOnUiThread(Action action);

        Task ExecuteOnUiThread(Func<Task> action);
    }

    public interface IDateTimeProvider
    {
        DateTime Now { get; }

        DateTime UtcNow { get; }
    }

    /// <summary>
    /// Starts background work (a testable wrapper of Task.Run).
    /// </summary>
    public interface ITaskService
    {
        Task Run(Action action);

        Task Run(Action action, CancellationToken cancellationToken);

        Task Run(Func<Task> action);

        Task<T> Run<T>(Func<Task<T>> action);
    }

    public interface ITimerFactory
    {
        ITimer GetTimer();
    }

    public interface ITimer
    {
        event ElapsedEventHandler Elapsed;

        bool AutoReset { get; set; }

        double Interval { get; set; }

        void Start();

        void Stop();
    }

    /// <summary>
    /// Usage analytics.
    /// </summary>
    public interface IDataTrackingService
    {
        Task TrackEvent(DataTrackingEvent dataTrackingEvent);
    }

    /// <summary>
    /// The colour of a component key: the brand's override, else the key's default. Completes
    /// synchronously, since callers block on it.
    /// </summary>
    public interface IColorRepository
    {
        Task<System.Drawing.Color> Retrieve(ColorKey colorKey);
    }

    public interface IDeviceInformationService
    {
        bool IsSmallDevice();

        double GetDeviceMainDisplayDensity();
    }

    /// <summary>
    /// Per-brand feature switches.
    /// </summary>
    public interface IApplicationFeatureService
    {
        Task<FeatureStatus> GetApplicationFeatureStatus(string featureName);
    }

    /// <summary>
    /// Raised when the app goes to the background or comes back.
    /// </summary>
    public interface IApplicationLifecycle
    {
        event EventHandler<LifecycleState> LifecycleStateChanged;
    }

    public interface IApplicationInfo
    {
        string GetAppVersion();
    }

    public interface IApplicationVersionService
    {
        Version CurrentVersion { get; }
    }

    /// <summary>
    /// Writes text files where the user can find them.
    /// </summary>
    public interface IFileStorageService
    {
        void StoreTextToDownloadFolder(string fileName, string content);
    }
}
