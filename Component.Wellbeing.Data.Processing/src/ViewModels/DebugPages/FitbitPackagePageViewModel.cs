/*
 * Debug view model that reads every stored minute row, sums them up and lists the newest few. It
 * also writes CSV exports of the rows or of the calculated wellbeing activities to the downloads
 * folder. Packages and Summary hold data only after Initialize runs, and the page calls it on each
 * appearance. Both exports go through one Export helper, which names the file after the provider's
 * current time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.Contracts.Models;
using Component.Wellbeing.Data.Processing.Services;
using Component.Wellbeing.Data.Processing.Utils;

namespace Component.Wellbeing.Data.Processing.ViewModels.DebugPages
{
    /// <summary>
    /// Debug view model of the stored minute rows: their count and the newest ones, CSV exports of
    /// the rows and of the calculated activities to the downloads folder, and the way to the other
    /// data debug pages.
    /// </summary>
    public class FitbitPackagePageViewModel : ViewModelBase
    {
        /// <summary>
        /// One fit packet's worth of rows is listed; the export holds them all.
        /// </summary>
        private const int ListedPackages = 15;
        private readonly IFitbitPackageRepository _fitbitPackageRepository;
        private readonly IActivityCalculator _activityCalculator;
        private readonly IFileStorageService _fileStorageService;
        private readonly IDateTimeProvider _dateTimeProvider;
        /// <summary>
        /// Starts empty rather than null, so a binding made before Initialize shows an empty list.
        /// </summary>
        private IList<FitbitPackage> _packages = new List<FitbitPackage>();
        private string _summary;

        public FitbitPackagePageViewModel(IUiThreadService uiThreadService, IFitbitPackageRepository fitbitPackageRepository,
            IActivityCalculator activityCalculator, IFileStorageService fileStorageService, IDateTimeProvider dateTimeProvider,
            INavigationService navigationService) : base(uiThreadService)
        {
            _fitbitPackageRepository = fitbitPackageRepository;
            _activityCalculator = activityCalculator;
            _fileStorageService = fileStorageService;
            _dateTimeProvider = dateTimeProvider;
            // Each command ignores its parameter, and the navigation service is captured by the
            // lambdas rather than stored.
            ExportPackagesCommand = new AsyncCommand(_ => ExportPackages());
            ExportActivitiesCommand = new AsyncCommand(_ => ExportActivities());
            ShowRawDataCommand = new AsyncCommand(_ => navigationService.NavigateAsync(NavigationPaths.RawDataPage));
            ShowLongTermActivityCommand = new AsyncCommand(_ => navigationService.NavigateAsync(NavigationPaths.LongTermActivityDebugPage));
        }

        public IList<FitbitPackage> Packages
        {
            get => _packages;
            private set => SetValue(ref _packages, value);
        }

        public string Summary
        {
            get => _summary;
            private set => SetValue(ref _summary, value);
        }

        public IAsyncCommand ExportPackagesCommand { get; }

        public IAsyncCommand ExportActivitiesCommand { get; }

        public IAsyncCommand ShowRawDataCommand { get; }

        public IAsyncCommand ShowLongTermActivityCommand { get; }

        public override async Task Initialize()
        {
            // The rows are read once into a list so the three counts and the sort do not enumerate
            // the repository result again.
            var packages = (await _fitbitPackageRepository.GetAll(TimeZoneInfo.Local, null)).ToList();
            // For example, 100 rows with 7 flagged Estimated and 3 Artificial give "100 stored
            // rows, 7 estimated, 3 artificial". A row with both flags is counted under each.
            Summary = $"{packages.Count} stored rows, {packages.Count(p => p.Estimated)} estimated, {packages.Count(p => p.Artificial)} artificial";
            // Rows are sorted newest first by EstimatedTimestampMin and at most 15 are kept. With
            // fewer rows, all of them are listed.
            Packages = packages.OrderByDescending(p => p.EstimatedTimestampMin).Take(ListedPackages).ToList();
        }

        private async Task ExportPackages()
        {
            Export("FitbitPackages", await _fitbitPackageRepository.GetAll(TimeZoneInfo.Local, null));
        }

        private async Task ExportActivities()
        {
            var wellbeingData = await _activityCalculator.CalculateWellbeingData();
            // Produces one row per record for every HistoricPeriod and Activity pair. With P
            // periods and A activities, ForHistoricPeriod is called P×A times, and each record is
            // tagged with its pair.
            Export("WellbeingActivities", Enum.GetValues(typeof(HistoricPeriod)).Cast<HistoricPeriod>()
                .SelectMany(period => Enum.GetValues(typeof(Activity)).Cast<Activity>()
                    .SelectMany(activity => wellbeingData.ForHistoricPeriod(period, activity)
                        .Select(record => new HistoricActivity { HistoricPeriod = period, Activity = activity, ActivityRecord = record }))));
        }

        private void Export(string name, IEnumerable<object> data)
        {
            // The export object is disposed once the CSV text has been created and stored.
            using (var export = new WellbeingDataCsvExport())
            {
                // The file name is the export name plus the provider's Now in yyyyMMdd_HHmmss
                // form, so files of one kind sort by creation time.
                _fileStorageService.StoreTextToDownloadFolder($"{name}_{_dateTimeProvider.Now:yyyyMMdd_HHmmss}.csv", export.CreateCsvData(data));
            }
        }
    }
}
