// Stand-in for the phone's Xamarin.Forms platform (there is no renderer here): the main thread is
// a queue that the host pumps, timers post to it, animations jump to their end, and alerts wait in
// a list until the user answers them.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone.Platform
{
    /// <summary>
    /// The phone's main thread: work posted to it waits in a queue until <see cref="RunUntilIdle"/>
    /// runs it on the thread that called <see cref="HeadlessForms.Init"/>.
    /// </summary>
    public sealed class MainThreadDispatcher : SynchronizationContext
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private int _openWork;

        public MainThreadDispatcher()
        {
            MainThread = Thread.CurrentThread;
        }

        public Thread MainThread { get; private set; }

        public bool IsOnMainThread => Thread.CurrentThread == MainThread;

        public override void Post(SendOrPostCallback callback, object state) => _queue.Add(() => callback(state));

        public override void Send(SendOrPostCallback callback, object state)
        {
            if (IsOnMainThread)
            {
                callback(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                _queue.Add(() => { try { callback(state); } finally { done.Set(); } });
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>
        /// Takes over the main thread role for the calling thread (a test runner may change threads).
        /// </summary>
        public void AttachToCurrentThread()
        {
            MainThread = Thread.CurrentThread;
            SetSynchronizationContext(this);
        }

        /// <summary>
        /// Runs queued work until nothing arrives for <paramref name="quietTime"/> while no
        /// tracked work is open, or until <paramref name="limit"/> has passed.
        /// </summary>
        public void RunUntilIdle(TimeSpan quietTime, TimeSpan limit)
        {
            var end = DateTime.UtcNow + limit;
            while (DateTime.UtcNow < end)
            {
                if (_queue.TryTake(out var action, quietTime))
                {
                    action();
                }
                else if (Volatile.Read(ref _openWork) == 0)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Work off the main thread whose end the app awaits there (a network request): the pump
        /// waits for it.
        /// </summary>
        public async Task<T> Track<T>(Task<T> work)
        {
            Interlocked.Increment(ref _openWork);
            try
            {
                return await work.ConfigureAwait(false);
            }
            finally
            {
                Interlocked.Decrement(ref _openWork);
            }
        }

        /// <summary>
        /// Runs work until <paramref name="task"/> has completed, then returns its result.
        /// </summary>
        public void RunUntil(Task task, TimeSpan limit)
        {
            var end = DateTime.UtcNow + limit;
            while (!task.IsCompleted && DateTime.UtcNow < end)
            {
                if (_queue.TryTake(out var action, 10))
                {
                    action();
                }
            }
            task.GetAwaiter().GetResult();
        }
    }

    public sealed class HeadlessPlatformServices : IPlatformServices
    {
        private readonly MainThreadDispatcher _dispatcher;

        public HeadlessPlatformServices(MainThreadDispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        public bool IsInvokeRequired => !_dispatcher.IsOnMainThread;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => _dispatcher.Post(_ => action(), null);

        public Ticker CreateTicker() => new HeadlessTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(input)));

        public Color GetNamedColor(string name) => Color.Default;

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small => 12,
            NamedSize.Medium => 16,
            NamedSize.Large => 20,
            NamedSize.Title => 24,
            _ => 14,
        };

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(new MemoryStream());

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri)
        {
            HeadlessForms.OpenedUris.Add(uri);
            HeadlessForms.Events.Add($"opened {uri}");
        }

        public void QuitApplication()
        {
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => BeginInvokeOnMainThread(() =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
            }), null, interval, interval);
        }
    }

    /// <summary>
    /// No frames are drawn, so animations jump to their end.
    /// </summary>
    public sealed class HeadlessTicker : Ticker
    {
        public override bool SystemEnabled => false;

        protected override void EnableTimer()
        {
        }

        protected override void DisableTimer()
        {
        }
    }

    public sealed class HeadlessSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// An alert or action sheet on screen, waiting for the user's answer.
    /// </summary>
    public sealed class PendingAlert
    {
        public PendingAlert(string title, string message, IReadOnlyList<string> buttons, Action<string> answer)
        {
            Title = title;
            Message = message;
            Buttons = buttons;
            Answer = answer;
        }

        public string Title { get; }

        public string Message { get; }

        public IReadOnlyList<string> Buttons { get; }

        public Action<string> Answer { get; }
    }

    public static class HeadlessForms
    {
        public static MainThreadDispatcher Dispatcher { get; private set; }

        public static List<PendingAlert> Alerts { get; } = new List<PendingAlert>();

        public static List<Uri> OpenedUris { get; } = new List<Uri>();

        /// <summary>
        /// What the phone did outside the app's screen (a file stored, a share sheet or a
        /// settings page opened), oldest first, until the screen has shown it.
        /// </summary>
        public static List<string> Events { get; } = new List<string>();

        /// <summary>
        /// Makes the calling thread the phone's main thread and installs the platform services.
        /// A second call only moves the main thread to the caller.
        /// </summary>
        public static void Init()
        {
            if (Dispatcher != null)
            {
                Dispatcher.AttachToCurrentThread();
                return;
            }
            Xamarin.Essentials.Implementation.ShareImplementation.Requested += request => Events.Add($"share sheet '{request.Title}': {request.File.FullPath}");
            Dispatcher = new MainThreadDispatcher();
            Dispatcher.AttachToCurrentThread();
            Device.PlatformServices = new HeadlessPlatformServices(Dispatcher);
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, HeadlessSystemResources>();
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(HeadlessForms), Page.AlertSignalName, (page, alert) =>
            {
                var buttons = new List<string>();
                if (alert.Accept != null)
                {
                    buttons.Add(alert.Accept);
                }
                buttons.Add(alert.Cancel);
                Alerts.Add(new PendingAlert(alert.Title, alert.Message, buttons, answer => alert.SetResult(answer == alert.Accept)));
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(typeof(HeadlessForms), Page.ActionSheetSignalName, (page, sheet) =>
            {
                var buttons = new List<string>(sheet.Buttons ?? new string[0]);
                if (sheet.Destruction != null)
                {
                    buttons.Add(sheet.Destruction);
                }
                if (sheet.Cancel != null)
                {
                    buttons.Add(sheet.Cancel);
                }
                Alerts.Add(new PendingAlert(sheet.Title, null, buttons, sheet.SetResult));
            });
        }

        /// <summary>
        /// Answers the open alert that offers <paramref name="button"/>; false when none does.
        /// </summary>
        public static bool AnswerAlert(string button)
        {
            var alert = Alerts.Find(a => a.Buttons.Contains(button));
            if (alert == null)
            {
                return false;
            }
            Alerts.Remove(alert);
            alert.Answer(button);
            return true;
        }
    }
}
