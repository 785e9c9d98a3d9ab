/*
 * Stores activity packages in a SQLite table, writing them in UTC and reading them back in the
 * device time zone. The constructor either adds the columns an older table lacks or creates the
 * table, so the table matches the model before any read or write. SaveAll inserts groups of new
 * packages on the task service and then raises NewFitbitPackageReceived. GetAll reads packages
 * after an optional local start time, deletes any duplicate rows it finds and returns one row per
 * key. Subscribers are also notified once at the moment they subscribe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Core.Logging;
using Component.Wellbeing.Contracts.Models;
using Component.Wellbeing.Data.Processing.Utils;
using Microsoft.Extensions.Logging;
using SQLite;

namespace Component.Wellbeing.Data.Processing.Services
{
    public class FitbitPackageSqLiteRepository : IFitbitPackageRepository
    {
        /// <summary>
        /// Backing delegate for the custom event; SaveAll invokes it after a call that inserted
        /// rows.
        /// </summary>
        private EventHandler _newFitbitPackageAvailableHandler;
        private readonly SQLiteConnection _sqLiteDbConnection;
        private readonly ILogger<FitbitPackageSqLiteRepository> _logger;
        private readonly ITaskService _taskService;
        private readonly IDateTimeConverter _dateTimeConverter;

        public FitbitPackageSqLiteRepository(SQLiteConnection sqLiteDbConnection, ILogger<FitbitPackageSqLiteRepository> logger, ITaskService taskService, IDateTimeConverter dateTimeConverter)
        {
            _sqLiteDbConnection = sqLiteDbConnection;
            _logger = logger;
            _taskService = taskService;
            _dateTimeConverter = dateTimeConverter;

            // If the stored table has fewer columns than the package type has properties, its
            // missing columns are added. An absent table or a complete one goes through
            // CreateTable instead.
            if (IsMigrationRequired()) MigrateDatabase();
            else _sqLiteDbConnection.CreateTable<FitbitPackage>(CreateFlags.ImplicitPK | CreateFlags.AutoIncPK);
        }

        public event EventHandler NewFitbitPackageReceived
        {
            add
            {
                _newFitbitPackageAvailableHandler += value;
                // The new handler is invoked right away, so a subscriber runs once when it
                // subscribes, even if no package has arrived.
                value?.Invoke(this, EventArgs.Empty);
            }
            remove => _newFitbitPackageAvailableHandler -= value;
        }

        public async Task<IEnumerable<FitbitPackage>> GetAll(TimeZoneInfo deviceTimeZone, DateTime? fromDateTime)
        {
            using (new PerformanceLogger(_logger, "Read fitbit packages from SQLite"))
            {
                // DateTime.MinValue stands for "no start time", so a null fromDateTime reads every
                // row.
                var fromDateTimeUtc = fromDateTime.HasValue ? _dateTimeConverter.ConvertTimeToUtc(fromDateTime.Value, deviceTimeZone) : DateTime.MinValue;
                // Rows that share operation time counter, package number and order are treated as
                // duplicates. The first row of each group is kept, and the rest are deleted from
                // the table before returning.
                var groupedFitbitPackages =
                    _sqLiteDbConnection.Table<FitbitPackage>()
                        .Where(package => fromDateTimeUtc == DateTime.MinValue || package.FetchTime > fromDateTimeUtc)
                        .GroupBy(p => new { p.OperationTimeCounter, p.PackageNumber, p.Order }).ToList();

                var duplicatedFitbitPackages = groupedFitbitPackages.SelectMany(g => g.Skip(1));
                DeleteAll(duplicatedFitbitPackages);

                // The work runs synchronously; Task.FromResult only wraps the finished result.
                return await Task.FromResult(TimeZoneConverter.FromUtc(groupedFitbitPackages.Select(g => g.First()), deviceTimeZone, _dateTimeConverter));
            }
        }

        public Task SaveAll(IEnumerable<FitbitPackage> fitbitPackages)
        {
            return _taskService.Run(() =>
            {
                // Packages are grouped by package number and operation time counter only. A whole
                // group is skipped if any stored row already has that pair, even when some of the
                // group's rows are new.
                var groups = fitbitPackages.GroupBy(p => new {p.PackageNumber, p.OperationTimeCounter});

                var wereRecordsInserted = false;
                foreach (var group in groups)
                {
                    if (!_sqLiteDbConnection.Table<FitbitPackage>().Any(x => x.OperationTimeCounter == group.Key.OperationTimeCounter && x.PackageNumber == group.Key.PackageNumber))
                    {
                        // Passing true to InsertAll runs the group in one transaction, and each
                        // package is converted to UTC before it is inserted.
                        if (_sqLiteDbConnection.InsertAll(group.Select(f => TimeZoneConverter.ToUtc(f, _dateTimeConverter)), true) > 0)
                        {
                            wereRecordsInserted = true;
                        }
                    }
                }

                // The event fires at most once per call, and only when some row was inserted.
                if(wereRecordsInserted)
                {
                    _newFitbitPackageAvailableHandler?.Invoke(this, EventArgs.Empty);
                }
            });
        }

        private bool IsMigrationRequired()
        {
            var existingColumns = _sqLiteDbConnection.GetTableInfo(nameof(FitbitPackage));
            // Zero columns means the table does not exist yet, which does not count as a
            // migration.
            return existingColumns.Count != 0 && existingColumns.Count < typeof(FitbitPackage).GetProperties().Length;
        }

        private void MigrateDatabase()
        {
            var existingColumnNames = _sqLiteDbConnection.GetTableInfo(nameof(FitbitPackage)).Select(c => c.Name.ToUpperInvariant()).ToList();
            var mapping = _sqLiteDbConnection.GetMapping(typeof(FitbitPackage), CreateFlags.ImplicitPK | CreateFlags.AutoIncPK);
            var expectedColumnNames = mapping.Columns.Select(c => c.Name.ToUpperInvariant()).ToList();
            // Names are compared in upper case, so a difference only in letter case does not count
            // as a missing column.
            var missingColumns = expectedColumnNames.Except(existingColumnNames);

            foreach (var columnToAdd in mapping.Columns.Where(c => missingColumns.Contains(c.Name.ToUpperInvariant())))
            {
                var addColumnCommand = "alter table \"" + mapping.TableName + "\" add column " + Orm.SqlDecl(columnToAdd, true, false);
                _sqLiteDbConnection.Execute(addColumnCommand);
            }
        }

        private void DeleteAll(IEnumerable<FitbitPackage> fitbitPackages)
        {
            foreach (var fitbitPackage in fitbitPackages)
            {
                // Rows are removed one statement at a time, matched by their guid column.
                _sqLiteDbConnection.Query<FitbitPackage>($"DELETE FROM [{nameof(FitbitPackage)}] WHERE [guid] = ?", fitbitPackage.Guid);
            }
        }
    }
}
