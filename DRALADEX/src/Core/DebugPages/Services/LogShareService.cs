/*
 * Writes log messages to a uniquely named text file in the app cache directory and opens the
 * platform share sheet for it. ShareLogFile starts deleting earlier AppLog files in the background
 * while another task sorts and formats the messages. It waits for the deletion to finish before it
 * builds the new path, writes the text and sends the share request. DeleteOldLogFiles finds old
 * files by filling this same name format with wildcards, so the pattern and the generated names
 * must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Component.Contracts;
using DRALADEX.Core.DebugPages.Contracts;
using Xamarin.Essentials.Interfaces;
using RENBEVIA.Foundation.Logger;
using RENBEVIA.Foundation.TaskExtension;
using Xamarin.Essentials;

namespace DRALADEX.Core.DebugPages.Services
{
    public class LogShareService : ILogShareService
    {
        /// <summary>
        /// The slots are the date, the time and a GUID; DeleteOldLogFiles fills all three with * so
        /// that every earlier file matches.
        /// </summary>
        private const string LogFilenameFormat = "AppLog_{0}_{1}_{2}.txt";
        private readonly IDateTimeProvider _dateTimeProvider;
        private readonly IShare _shareService;
        private readonly IFileSystem _fileSystem;
        private readonly IFileSystemHelper _fileSystemHelper;

        public LogShareService(
            IDateTimeProvider dateTimeProvider,
            IShare shareService,
            IFileSystem fileSystem,
            IFileSystemHelper fileSystemHelper)
        {
            _dateTimeProvider = dateTimeProvider;
            _shareService = shareService;
            _fileSystem = fileSystem;
            _fileSystemHelper = fileSystemHelper;
        }

        public async Task ShareLogFile(IEnumerable<LogMessage> logs)
        {
            // Cleanup runs in the background while the logs are formatted; it ends before the
            // new file is written, so it never deletes the file being shared.
            Task cleanup = Task.Run(DeleteOldLogFiles);

            // Sorting and formatting run on a thread-pool thread, alongside the cleanup task.
            StringBuilder logStringBuilder = await Task.Run(() => StringifyLogs(logs));

            await cleanup;
            string path = BuildTempFilePath();
            await WriteLogsToFile(path, logStringBuilder);

            ShareFileRequest shareRequest = CreateShareRequest(path);
            await _shareService.RequestAsync(shareRequest);
        }

        private static StringBuilder StringifyLogs(IEnumerable<LogMessage> logs)
        {
            // Oldest first, with one line per message taken from LogMessage.ToString.
            LogMessage[] logEntries = logs.OrderBy(message => message.Timestamp).ToArray();
            var logStringBuilder = new StringBuilder();
            foreach (LogMessage message in logEntries)
            {
                logStringBuilder.AppendLine(message.ToString());
            }

            return logStringBuilder;
        }

        private void DeleteOldLogFiles()
        {

            // Produces the pattern AppLog_*_*_*.txt.
            string searchPattern = string.Format(
                CultureInfo.InvariantCulture,
                LogFilenameFormat,
                   "*",
                   "*",
                   "*");

            IEnumerable<string> filePaths;
            try
            {
                // ToArray runs inside the try, so a failure while enumerating is caught as well;
                // any failure here, such as a missing cache directory, skips the cleanup entirely.
                filePaths = _fileSystemHelper.GetFilesFromDirectory(_fileSystem.CacheDirectory, searchPattern).ToArray();
            }
            catch (Exception)
            {
                return;
            }

            foreach (string path in filePaths)
            {
                try
                {
                    // A failed delete is swallowed and the loop goes on with the remaining files.
                    _fileSystemHelper.DeleteFile(path);
                }
                catch (Exception)
                {
                    // Ignore --> File could been deleted from another thread
                }

            }
        }

        private string BuildTempFilePath()
        {
            DateTime dateTime = _dateTimeProvider.Now;

            // For a time of 13:04:05 this yields AppLog_<yyyyMMdd>_130405_<guid>.txt; the
            // invariant culture keeps the digits and the calendar fixed.
            string fileName = string.Format(
                CultureInfo.InvariantCulture,
                LogFilenameFormat,
                dateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                dateTime.ToString("HHmmss", CultureInfo.InvariantCulture),
                Guid.NewGuid());

            return Path.Combine(_fileSystem.CacheDirectory, fileName);
        }

        private async Task WriteLogsToFile(string path, StringBuilder logStringBuilder)
        {
            // The using block disposes the writer once the awaited write finishes, so the text is
            // flushed before the file is shared.
            using (TextWriter fileStream = _fileSystemHelper.CreateStreamWriter(path))
            {
                await fileStream.WriteAsync(logStringBuilder.ToString());
            }
        }

        private static ShareFileRequest CreateShareRequest(string path)
        {
            var shareFile = new ShareFile(path);
            // The first argument is the title given to the share request.
            return new ShareFileRequest("Share log file", shareFile);
        }
    }
}
