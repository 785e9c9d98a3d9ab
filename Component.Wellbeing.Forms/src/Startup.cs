/*
 * Registers the wellbeing state handler together with the Data and NormeVan components, then
 * delays configuring those components until wellbeing is active. Configure must run after the
 * container is built from ConfigureServices. It subscribes to the handler's change event and, in
 * the background, initializes at once if the stored flag is already on. Initialize is serialized
 * by a one-slot semaphore and guarded by a flag, so the sub-components are configured once until
 * ResetIsInitialized clears the flag.
 */
using Component.Contracts;
using Component.Wellbeing.NormeVan.Forms;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Threading;
using System.Threading.Tasks;
using Component.Wellbeing.Abstractions.Interfaces;
using Component.Wellbeing.Abstractions.Models;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.Data.Forms;
using Component.Wellbeing.Forms.Services;
using RENBEVIA.Foundation.TaskExtension;

namespace Component.Wellbeing.Forms
{
    public static class Startup
    {
        /// <summary>
        /// One slot, so only one Initialize at a time checks and sets the initialized flag.
        /// </summary>
        private static readonly SemaphoreSlim Semaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Kept for Initialize, which runs later from the background task and from change events.
        /// </summary>
        private static IServiceProvider _serviceProvider;
        private static bool _isInitialized;
        private static IWellbeingComponentStateHandler _wellbeingComponentStateHandler;

        public static void ConfigureServices(IServiceCollection services)
        {
            Component.Wellbeing.Data.Forms.Startup.ConfigureServices(services);
            Component.Wellbeing.NormeVan.Forms.Startup.ConfigureServices(services);
            services.AddSingleton<IWellbeingComponentStateHandler, WellbeingComponentStateHandler>();
        }

        public static void Configure(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;

            var taskService = serviceProvider.GetRequiredService<ITaskService>();

            _wellbeingComponentStateHandler = serviceProvider.GetRequiredService<IWellbeingComponentStateHandler>();
            _wellbeingComponentStateHandler.IsActiveChanged += OnIsActiveChanged;

            // Runs in the background. If the flag is false at this point, initialization waits for
            // a change event from false to true.
            taskService.Run(async () =>
            {
                if (await _wellbeingComponentStateHandler.IsActive())
                {
                    await Initialize();
                }
            });
        }

        // We are only listening for changes from non-Active to Active, since the component is only configured and used when Active.
        // When changing from Active -> non-Active there is no need to do anything.
        private static void OnIsActiveChanged(object sender, IsActiveChangedEventArgs e)
        {
            if (e.NewState && e.NewState != e.PreviousState)
            {
                // The caller does not await the initialization started here.
                _serviceProvider.GetRequiredService<ITaskService>().Run(Initialize).AsFireAndForget();
            }
        }

        private static async Task Initialize()
        {
            try
            {
                await Semaphore.WaitAsync();

                // Second and later callers return here, so Data and NormeVan Configure run at
                // most once per reset.
                if (_isInitialized)
                {
                    return;
                }

                Component.Wellbeing.Data.Forms.Startup.Configure(_serviceProvider);
                Component.Wellbeing.NormeVan.Forms.Startup.Configure(_serviceProvider);

                _isInitialized = true;
            }
            finally
            {
                Semaphore.Release();
            }
        }

        /// <summary>
        /// After the flag is cleared, the next Initialize configures Data and NormeVan again.
        /// </summary>
        internal static void ResetIsInitialized()
        {
            _isInitialized = false;
        }

        public static async Task RegisterWellbeingOnboarding(IOnboardingService onboardingService)
        {
            // A null service registers nothing and completes at once.
            if (onboardingService == null)
            {
                return;
            }

            // Registers the pages under the "Wellbeing" name, using the onboarding navigation
            // path.
            await onboardingService.RegisterOnboardingPages("Wellbeing",
                NavigationPaths.Onboarding);
        }
    }
}
