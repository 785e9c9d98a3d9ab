/*
 * Exports log messages as one text file in the download folder once storage permission is in
 * place. ExportLog first checks the storage permission and, if it is not granted, requests it; if
 * it is still not granted, it returns without writing anything. Otherwise it orders the messages
 * by timestamp, writes one line per message and passes the text to the file storage service under
 * a name built from the current time and a new GUID.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Permission.Abstractions;
using Component.Permission.Abstractions.Enums;
using DRALADEX.Core.DebugPages.Contracts;
using RENBEVIA.Foundation.Logger;
using Xamarin.Essentials;

namespace DRALADEX.Core.DebugPages.Services
{
    public class LogExportService : ILogExportService
    {
        private readonly IPermissionManager _permissionManager;
        private readonly IFileStorageService _fileStorageService;
        private readonly IDateTimeProvider _dateTimeProvider;

        public LogExportService(IPermissionManager permissionManager, IFileStorageService fileStorageService, IDateTimeProvider dateTimeProvider)
        {
            _permissionManager = permissionManager;
            _fileStorageService = fileStorageService;
            _dateTimeProvider = dateTimeProvider;
        }

        public async Task ExportLog(IEnumerable<LogMessage> logsToExport)
        {
            PermissionStatus status = await _permissionManager.GetPermissionStatusAsync(PermissionType.Storage, CancellationToken.None);
            if (status != PermissionStatus.Granted)
            {
                PermissionResult requestStatus = await _permissionManager.RequestPermissionAsync(PermissionType.Storage, CancellationToken.None);
                if (requestStatus.Status != PermissionStatus.Granted)
                {
                    // A denial ends the export silently, and no error reaches the caller.
                    return;
                }
            }

            // Oldest first; OrderBy is stable, so messages with equal timestamps keep their input
            // order.
            LogMessage[] logEntries = logsToExport.OrderBy(message => message.Timestamp).ToArray();
            var logStringBuilder = new StringBuilder();
            foreach (LogMessage message in logEntries)
            {
                logStringBuilder.AppendLine(message.ToString());
            }

            // The name takes the form AppLog_<yyyyMMdd>_<HHmmss>_<guid>.txt, and the GUID keeps
            // two exports made in the same second from sharing a name.
            _fileStorageService.StoreTextToDownloadFolder($"AppLog_{_dateTimeProvider.Now:yyyyMMdd_HHmmss}_{Guid.NewGuid()}.txt", logStringBuilder.ToString());
        }
    }
}
