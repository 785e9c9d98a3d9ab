/*
 * Holds the app's log in memory for the debug pages. The static Message formats the text and
 * appends it to the one shared Instance. LogHelper reads and clears that same instance.
 * LogEntryConfigurator picks a row colour from the type string. Entries live in a list guarded by
 * a lock on the list itself, so writes from different threads do not interleave. Nothing is
 * persisted, so the log starts empty on each run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RENBEVIA.Foundation.Logger
{
    public enum LogChannels
    {
        Default,
        DA,
    }

    public enum LogMessageType
    {
        Debug,
        Info,
        Warning,
        Error,
        TestAutomation,
    }

    public enum LogClearMode
    {
        All,
        OldEntries,
    }

    /// <summary>
    /// One entry of the in-app log.
    /// </summary>
    public class LogMessage
    {
        public DateTime Timestamp { get; set; }

        public string Type { get; set; }

        public string Content { get; set; }

        /// <summary>
        /// Timestamps are shown to the millisecond, followed by the type in brackets and the
        /// content.
        /// </summary>
        public override string ToString() => $"{Timestamp:yyyy-MM-dd HH:mm:ss.fff} [{Type}] {Content}";
    }

    /// <summary>
    /// The in-app log: every message of this run, oldest first.
    /// </summary>
    public class Log
    {
        /// <summary>
        /// Entries older than this count as old for <see cref="LogClearMode.OldEntries"/>.
        /// </summary>
        public static readonly TimeSpan OldEntryAge = TimeSpan.FromHours(1);

        private readonly List<LogMessage> _entries = new List<LogMessage>();

        public static Log Instance { get; } = new Log();

        /// <summary>
        /// Appends an Info message; the tag, when given, leads the text.
        /// </summary>
        public static void Message(string message, string tag = null, LogChannels channel = LogChannels.Default)
        {
            // Worked cases: channel DA, tag "BT" and message "hi" give "DA [BT] hi". With the
            // Default channel and no tag, the text is just "hi". The type is always Info.
            var prefix = channel == LogChannels.Default ? string.Empty : $"{channel} ";
            Instance.Write(LogMessageType.Info.ToString(), tag == null ? prefix + message : $"{prefix}[{tag}] {message}");
        }

        public void Write(string type, string content)
        {
            lock (_entries)
            {
                // DateTime.Now is local time, the same clock Clear compares against, so entry ages
                // stay consistent.
                _entries.Add(new LogMessage { Timestamp = DateTime.Now, Type = type, Content = content });
            }
        }

        public IEnumerable<LogMessage> GetAllEntries()
        {
            lock (_entries)
            {
                // Returns a copy taken under the lock, so callers can iterate it while other
                // threads keep writing.
                return _entries.ToList();
            }
        }

        public void Clear(LogClearMode mode)
        {
            // The cutoff is taken once per call. With a one-hour OldEntryAge, an entry written 61
            // minutes ago is removed and one written 59 minutes ago stays. Mode All removes every
            // entry whatever its time.
            var oldest = DateTime.Now - OldEntryAge;
            lock (_entries)
            {
                _entries.RemoveAll(entry => mode == LogClearMode.All || entry.Timestamp < oldest);
            }
        }
    }

    public interface ILogHelper
    {
        IEnumerable<LogMessage> GetLogMessagesFromLog();

        void ClearEntries(LogClearMode mode);
    }

    public class LogHelper : ILogHelper
    {
        public IEnumerable<LogMessage> GetLogMessagesFromLog() => Log.Instance.GetAllEntries();

        public void ClearEntries(LogClearMode mode) => Log.Instance.Clear(mode);
    }

    public class LogEntryConfiguration
    {
        public string ColorCode { get; set; }

        public bool ShouldShowInLog { get; set; }
    }

    public interface ILogEntryConfigurator
    {
        LogEntryConfiguration ResolveConfiguration(string type);
    }

    /// <summary>
    /// Colours the log rows by type; every type is shown.
    /// </summary>
    public class LogEntryConfigurator : ILogEntryConfigurator
    {
        private static readonly Dictionary<string, string> Colors = new Dictionary<string, string>
        {
            { LogMessageType.Error.ToString(), "#D32F2F" },
            { LogMessageType.Warning.ToString(), "#F57C00" },
            { LogMessageType.TestAutomation.ToString(), "#1976D2" },
        };

        public LogEntryConfiguration ResolveConfiguration(string type)
        {
            return new LogEntryConfiguration
            {
                ColorCode = type != null && Colors.TryGetValue(type, out var color) ? color : "#212121",
                ShouldShowInLog = true,
            };
        }
    }
}
