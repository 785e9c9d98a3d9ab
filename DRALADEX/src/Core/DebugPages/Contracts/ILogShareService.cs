/*
 * Contract for handing a collection of log messages to the platform share flow; LogShareService
 * implements it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RENBEVIA.Foundation.Logger;

namespace DRALADEX.Core.DebugPages.Contracts
{
    public interface ILogShareService
    {
        Task ShareLogFile(IEnumerable<LogMessage> logs);
    }
}
