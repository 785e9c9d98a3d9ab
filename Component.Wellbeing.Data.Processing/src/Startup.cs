using System;
using System.IO;
using Component.Wellbeing.Contracts.Services;
using Component.Wellbeing.Data.Processing.Services;
using Component.Wellbeing.Data.Processing.Services.DataProvider;
using Component.Wellbeing.Data.Processing.ViewModels;
using Component.Wellbeing.Data.Processing.ViewModels.DebugPages;
using Microsoft.Extensions.DependencyInjection;
using SQLite;
using Xamarin.Essentials.Interfaces;

namespace Component.Wellbeing.Data.Processing
{
    public static class Startup
    {
        /// <summary>
        /// The minute rows live in this database in the phone's app data folder.
        /// </summary>
        private const string DatabaseFileName = "Wellbeing.db3";

        /// <summary>
        /// Everything is a singleton: one database connection, one store and one data service for
        /// the whole app.
        /// </summary>
        public static void ConfigureServices(IServiceCollection services)
        {
            services.AddSingleton(provider => new SQLiteConnection(Path.Combine(provider.GetRequiredService<IFileSystem>().AppDataDirectory, DatabaseFileName)));
            services.AddSingleton<IFitbitPackageRepository, FitbitPackageSqLiteRepository>();
            services.AddSingleton<IInternalFitBitRepository, SQLiteInternalFitBitRepository>();
            services.AddSingleton<IDateTimeConverter, DateTimeConverter>();
            services.AddSingleton<IActivityCalculator, ActivityCalculator>();
            services.AddSingleton<IWellbeingDataService, WellbeingDataService>();
            services.AddSingleton<IMissingActivityCalculator, MissingActivityCalculator>();
            services.AddSingleton<ISyncTimeSpanCalculator, SyncTimeSpanCalculator>();
            services.AddSingleton<IDataAggregationService, DataAggregationService>();
            services.AddSingleton<IFitbitDataProviderService, FitbitDataProviderService>();
            services.AddSingleton<IHttpClient, FitbitDataProviderHttpClient>();
            services.AddSingleton<SyncTimeTrigger>();
            services.AddSingleton<SyncReminderDebugPageViewModel>();
            services.AddSingleton<LongTermActivityDebugPageViewModel>();
            services.AddSingleton<RawDataViewModel>();
            services.AddSingleton<FitbitPackagePageViewModel>();
        }

        /// <summary>
        /// Starts what runs in the background: the sync time trigger, the upload and the data
        /// service, each following the stored packages.
        /// </summary>
        public static void Configure(IServiceProvider serviceProvider)
        {
            serviceProvider.GetRequiredService<SyncTimeTrigger>();
            serviceProvider.GetRequiredService<IFitbitDataProviderService>().StartProvidingData();
            serviceProvider.GetRequiredService<IWellbeingDataService>();
        }
    }
}
