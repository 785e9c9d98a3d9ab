/*
 * Reads the latest stored package from SQLite. It orders the table by EstimatedTimestampMax
 * descending, passes the query and the requested time zone to TimeZoneConverter.FromUtc, and
 * returns the first result.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Component.Core.Logging;
using Component.Contracts;
using Component.Wellbeing.Contracts.Models;
using SQLite;
using Component.Wellbeing.Data.Processing.Utils;
using Microsoft.Extensions.Logging;

namespace Component.Wellbeing.Data.Processing.Services.DataProvider
{
    public class SQLiteInternalFitBitRepository : IInternalFitBitRepository
    {
        private readonly SQLiteConnection _sqLiteDbConnection;
        private readonly ILogger<SQLiteInternalFitBitRepository> _logger;
        private readonly IDateTimeConverter _dateTimeConverter;
        private readonly ITaskService _taskService;

        public SQLiteInternalFitBitRepository(SQLiteConnection sqLiteDbConnection,
                                              ILogger<SQLiteInternalFitBitRepository> logger,
                                              IDateTimeConverter dateTimeConverter,
                                              ITaskService taskService)
        {
            _sqLiteDbConnection = sqLiteDbConnection;
            _logger = logger;
            _dateTimeConverter = dateTimeConverter;
            _taskService = taskService;
        }

        /// <summary>
        /// Retrieves the last fitbit package.
        /// </summary>
        /// <returns>List of fitbit packages</returns>
        public async Task<FitbitPackage> GetLastPackage(TimeZoneInfo timeZoneInfo)
        {
            // The logger wraps the whole awaited read, because the using block ends only after the
            // task completes.
            using (new PerformanceLogger(_logger, $"Read last fitbit packages from SQLite"))
            {
                // The query runs inside the delegate given to the task service; the delegate
                // returns an already completed task that holds the result.
                return await _taskService.Run(() =>
                 {
                     // Descending order puts the package with the latest estimated maximum
                     // timestamp first.
                     var query = _sqLiteDbConnection.Table<FitbitPackage>().OrderByDescending(p => p.EstimatedTimestampMax);

                     var fitbitPackages = TimeZoneConverter.FromUtc(query, timeZoneInfo, _dateTimeConverter);
                     // FirstOrDefault yields null when the converted sequence is empty.
                     return Task.FromResult(fitbitPackages.FirstOrDefault());
                 });
            }
        }
    }
}
