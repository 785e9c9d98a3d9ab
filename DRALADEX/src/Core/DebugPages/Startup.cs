using System;
using DRALADEX.Core.DebugPages.Contracts;
using DRALADEX.Core.DebugPages.Services;
using DRALADEX.Core.DebugPages.ViewModels;
using DRALADEX.Core.DebugPages.Views;
using DRALADEX.DebugPages;
using DRALADEX.DebugPages.Contracts;
using DRALADEX.DebugPages.Models;
using Component.Contracts;
using Microsoft.Extensions.DependencyInjection;
using RENBEVIA.Foundation.Logger;

namespace DRALADEX.Core.DebugPages
{
    /// <summary>
    /// Registers the debug menu and the log page; the menu lists the log page.
    /// </summary>
    public static class Startup
    {
        public const string DebugPagePath = "/debug";
        public const string LogPagePath = "/debug/log";

        public static void ConfigureServices(IServiceCollection services)
        {
            services.AddSingleton<IDebugViewItemService, DebugViewItemService>();
            services.AddSingleton<ILogHelper, LogHelper>();
            services.AddSingleton<ILogEntryConfigurator, LogEntryConfigurator>();
            services.AddSingleton<IFileSystemHelper, FileSystemHelper>();
            services.AddTransient<ILogExportService, LogExportService>();
            services.AddTransient<ILogShareService, LogShareService>();
            services.AddTransient<DebugViewModel>();
            services.AddTransient<LogViewModel>();
            // The pages set no binding context of their own; each gets a new screen model, so
            // the log shows the entries of the moment it opens.
            services.AddTransient(provider => new DebugPage { BindingContext = provider.GetRequiredService<DebugViewModel>() });
            services.AddTransient(provider => new LogPage { BindingContext = provider.GetRequiredService<LogViewModel>() });
        }

        public static void Configure(IServiceProvider serviceProvider)
        {
            var viewRepository = serviceProvider.GetRequiredService<IViewRepository>();
            viewRepository.Register<DebugPage>(DebugPagePath);
            viewRepository.Register<LogPage>(LogPagePath);
            var navigationService = serviceProvider.GetRequiredService<INavigationService>();
            serviceProvider.GetRequiredService<IDebugViewItemService>().RegisterDebugViewItem(DebugViewItem.From("Log", () => navigationService.NavigateAsync(LogPagePath)));
        }
    }
}
