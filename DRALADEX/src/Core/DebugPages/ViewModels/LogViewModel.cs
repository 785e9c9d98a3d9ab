/*
 * Backs the log page. It loads the most recent messages from the log helper, turns them into
 * LogEntry rows and rebuilds Entries whenever a command clears, filters or reloads them. The clear
 * commands remove entries in the helper and then reload, while the filter commands narrow the
 * messages by text or by the TestAutomation type before the same fill step. Export and share read
 * every entry from the global Log instance instead of the helper, so they ignore both the current
 * filter and the 100-row limit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using DRALADEX.Core.DebugPages.Contracts;
using DRALADEX.Core.DebugPages.Models;
using DRALADEX.Core.DebugPages.Services;
using DRALADEX.Navigation.MVVM;
using RENBEVIA.Foundation.Logger;
using ICommand = Component.Contracts.Commands.ICommand;
// Verweis auf Command-Interface
using Command = Component.Command.Command; // Verweis auf Command-Implementierung

namespace DRALADEX.Core.DebugPages.ViewModels
{
    public class LogViewModel : PropertyChangedHandlerBase
    {
        /// <summary>
        /// The cap applies before hidden types are dropped, so fewer than 100 rows may show.
        /// </summary>
        private const int NumberOfLogsToLoad = 100;

        private readonly ILogEntryConfigurator _logEntryConfigurator;
        private readonly ILogHelper _logHelper;
        private readonly ILogExportService _logExportService;
        private readonly ILogShareService _logShareService;

        private ICommand _clearCommand;
        private ICommand _clearOldCommand;
        private ObservableCollection<LogEntry> _entries;
        private ICommand _exportCommand;
        private string _filterContent;
        private ICommand _filterTestAutomationLogsCommand;
        private string _title;
        private ICommand _shareLogFileCommand;

        public ICommand ClearCommand { get => _clearCommand; set => SetValue(ref _clearCommand, value); }
        public ICommand ClearOldCommand { get => _clearOldCommand; set => SetValue(ref _clearOldCommand, value); }
        public ObservableCollection<LogEntry> Entries { get => _entries; set => SetValue(ref _entries, value); }
        public ICommand ExportCommand { get => _exportCommand; set => SetValue(ref _exportCommand, value); }
        public ICommand FilterCommand { get; }
        public string
            FilterContent
        {
            get => _filterContent;
            set
            {
                SetValue(ref _filterContent, value);
            }
        }

        public ICommand FilterTestAutomationLogsCommand { get => _filterTestAutomationLogsCommand; set => SetValue(ref _filterTestAutomationLogsCommand, value); }
        public ICommand ShareLogFileCommand { get => _shareLogFileCommand; set => SetValue(ref _shareLogFileCommand, value); }
        public ICommand
            ResetCommand
        {
            get;
        }
        public string
            Title
        {
            get => _title;
            set => SetValue(ref _title, value);
        }

        public LogViewModel(
            ILogEntryConfigurator logEntryConfigurator,
            ILogHelper logHelper,
            ILogExportService logExportService,
            ILogShareService logShareService)
        {
            _logHelper = logHelper;
            _logExportService = logExportService;
            _logShareService = logShareService;

            _logEntryConfigurator = logEntryConfigurator;

            Title = "Log";
            Entries = new ObservableCollection<LogEntry>();
            // Entries is filled before the commands exist; LoadEntries needs only the helper and
            // configurator, which are assigned above.
            LoadEntries();

            ClearCommand = new Command(x => ClearLogEntries());
            ClearOldCommand = new Command(x => ClearOldLogEntries());
            ExportCommand = new Component.Command.AsyncCommand(x => ExportLog());
            FilterCommand = new Command(x => FilterLogEntries());
            ResetCommand = new Command(x => LoadEntries());
            FilterTestAutomationLogsCommand = new Command(x => FilterTestAutomationEntries());
            ShareLogFileCommand = new Component.Command.AsyncCommand(x => ShareLog());
        }

        private void ClearLogEntries()
        {
            // Clears every entry in the helper and then rebuilds the rows from what remains.
            _logHelper.ClearEntries(LogClearMode.All);
            LoadEntries();
        }

        private void ClearOldLogEntries()
        {
            // Which entries count as old is decided by the helper; the rows are reloaded
            // afterwards.
            _logHelper.ClearEntries(LogClearMode.OldEntries);
            LoadEntries();
        }

        private async Task ExportLog()
        {
            await _logExportService.ExportLog(GetLogMessagesFromLog());
        }

        private async Task ShareLog()
        {
            await _logShareService.ShareLogFile(GetLogMessagesFromLog());
        }

        /// <summary>
        /// Reads the global Log singleton. On failure it returns a single Error message that holds
        /// the exception text, so export and share still produce a file that describes the problem.
        /// When a debugger is attached, it breaks there first.
        /// </summary>
        public IEnumerable<LogMessage> GetLogMessagesFromLog()
        {
            try
            {
                return Log.Instance.GetAllEntries();
            }
            catch (Exception ex)
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }

                return new List<LogMessage> { new LogMessageBuilder().WithMessage(ex.ToString()).WithLogMessageType(LogMessageType.Error).Build() };
            }
        }

        private void FillLogEntriesFromLogMessages(IEnumerable<LogMessage> logMessages)
        {
            // A null sequence leaves Entries as it was.
            if (logMessages == null)
            {
                return;
            }

            var logEntries = new HashSet<LogEntry>();
            // Newest first: with 250 messages, only the 100 with the latest timestamps are
            // converted, and any of those whose type is configured as hidden are then dropped.
            foreach (LogMessage logMessage in logMessages.OrderByDescending(e => e.Timestamp).Take(NumberOfLogsToLoad))
            {
                var logEntry = new LogEntry(logMessage, _logEntryConfigurator);

                if (logEntry.IsVisible)
                {
                    logEntries.Add(logEntry);
                }
            }

            // Replaces the whole collection instead of editing the existing one in place.
            Entries = new ObservableCollection<LogEntry>(logEntries);
        }

        private void FilterByLogType(LogMessageType type)
        {
            // Matches on the enum's name, such as "TestAutomation", with ordinal, case-sensitive
            // string equality.
            IEnumerable<LogMessage> logMessages = _logHelper.GetLogMessagesFromLog().Where(x => x.Type.Equals(type.ToString()));

            FillLogEntriesFromLogMessages(logMessages);
        }

        private void FilterLogEntries()
        {
            IEnumerable<LogMessage> logMessages = _logHelper.GetLogMessagesFromLog();

            // Null or empty filter text shows the latest unfiltered entries, the same as
            // LoadEntries.
            if (string.IsNullOrEmpty(FilterContent))
            {
                FillLogEntriesFromLogMessages(logMessages);
            }
            else
            {
                // An ordinal, case-sensitive substring match on Content; ToList fixes the result
                // before filling.
                var filteredMessages = logMessages.Where(message => message.Content.Contains(FilterContent)).ToList();

                FillLogEntriesFromLogMessages(filteredMessages);
            }
        }

        private void FilterTestAutomationEntries()
        {
            FilterByLogType(LogMessageType.TestAutomation);
        }

        private void LoadEntries()
        {
            // Reloads from the helper with no filter, which is how ResetCommand removes a text or
            // type filter.
            IEnumerable<LogMessage> logs = _logHelper.GetLogMessagesFromLog();

            FillLogEntriesFromLogMessages(logs);
        }
    }
}
