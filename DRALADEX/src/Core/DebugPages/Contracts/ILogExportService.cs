/*
 * Contract for exporting a collection of log messages, which LogExportService writes as one file
 * to the download folder.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RENBEVIA.Foundation.Logger;

namespace DRALADEX.Core.DebugPages.Contracts
{
    public interface ILogExportService
    {
        Task ExportLog(IEnumerable<LogMessage> logsToExport);
    }
}
