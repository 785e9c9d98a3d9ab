/*
 * Thin wrappers over platform facilities behind the app's contracts: the clock, Task.Run, a
 * System.Timers timer, the UI culture with a fallback, and a lifecycle event the app raises. The
 * classes share no state.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Component.Contracts;
using Component.Contracts.Models;

namespace Component.Core.Services
{
    public class DateTimeProvider : IDateTimeProvider
    {
        /// <summary>
        /// Local time. UtcNow below is free of the time zone.
        /// </summary>
        public DateTime Now => DateTime.Now;

        public DateTime UtcNow => DateTime.UtcNow;
    }

    public class TaskService : ITaskService
    {
        public Task Run(Action action) => Task.Run(action);

        public Task Run(Action action, CancellationToken cancellationToken) => Task.Run(action, cancellationToken);

        /// <summary>
        /// Task.Run with an async delegate unwraps it, so the returned task completes only when the
        /// inner async work ends.
        /// </summary>
        public Task Run(Func<Task> action) => Task.Run(action);

        public Task<T> Run<T>(Func<Task<T>> action) => Task.Run(action);
    }

    public class TimerFactory : ITimerFactory
    {
        /// <summary>
        /// Each call builds a new, stopped timer that the caller owns.
        /// </summary>
        public Component.Contracts.ITimer GetTimer() => new SystemTimer();

        private sealed class SystemTimer : Component.Contracts.ITimer
        {
            private readonly System.Timers.Timer _timer = new System.Timers.Timer();

            /// <summary>
            /// Handlers attach straight to the inner timer. Without a synchronizing object it
            /// raises Elapsed on a thread pool thread.
            /// </summary>
            public event ElapsedEventHandler Elapsed
            {
                add => _timer.Elapsed += value;
                remove => _timer.Elapsed -= value;
            }

            public bool AutoReset { get => _timer.AutoReset; set => _timer.AutoReset = value; }

            public double Interval { get => _timer.Interval; set => _timer.Interval = value; }

            public void Start() => _timer.Start();

            public void Stop() => _timer.Stop();
        }
    }

    /// <summary>
    /// The culture the phone is set to. Arabic falls back to English, whose digits the charts can
    /// draw.
    /// </summary>
    public class CultureInfoService : ICultureInfoService
    {
        public CultureInfo GetCurrentCulture() => CultureInfo.CurrentUICulture;

        public CultureInfo GetCultureInfoOrFallbackForArabic()
        {
            var culture = GetCurrentCulture();
            // A culture such as ar-EG has the two-letter name "ar" and becomes "en". Every other
            // culture is returned unchanged.
            return culture.TwoLetterISOLanguageName == "ar" ? new CultureInfo("en") : culture;
        }
    }

    /// <summary>
    /// Raised by the app when it goes to sleep or resumes.
    /// </summary>
    public class ApplicationLifecycle : IApplicationLifecycle
    {
        public event EventHandler<LifecycleState> LifecycleStateChanged;

        /// <summary>
        /// Handlers run synchronously on the caller's thread. With no subscribers nothing happens.
        /// </summary>
        public void Raise(LifecycleState state) => LifecycleStateChanged?.Invoke(this, state);
    }
}
