/*
 * Registers the device readout services for dependency injection and then activates them once the
 * provider is built. ConfigureServices must run before Configure. ConfigureServices adds each
 * service as a singleton, and AddHearingSystemFeatures adds the feature registry and every feature
 * type. Configure then resolves IFitDataService and registers each feature instance with the
 * registry.
 */
using System;
using Component.Wellbeing.Data.DeviceReadout.Services;
using Component.Wellbeing.Data.DeviceReadout.Interfaces.Services;
using Component.Wellbeing.Data.DeviceReadout.Interfaces.Utils;
using Component.Wellbeing.Data.DeviceReadout.Persistence;
using Component.Wellbeing.Contracts.Services;
using Component.Wellbeing.Data.DeviceReadout.Utils;
using Microsoft.Extensions.DependencyInjection;
using Component.Wellbeing.Data.DeviceReadout.ViewModels;

namespace Component.Wellbeing.Data.DeviceReadout
{
	public static class Startup
	{
		public static void ConfigureServices(IServiceCollection services)
		{
			services.AddSingleton<IFitPacketPersistence, FitPacketPersistence>();
			services.AddSingleton<IFitDataService, FitDataService>();
			services.AddSingleton<IFitDataStoreService, FitDataStoreService>();
			services.AddSingleton<IFitPacketReadoutTrigger, FitPacketReadoutTrigger>();
			services.AddSingleton<IFitDataReadout, FitDataReadout>();
			services.AddSingleton<DeviceReadoutDebugViewModel>();
			services.AddHearingSystemFeatures();
			services.AddSingleton<IMissingActivityDistributor, MissingActivityDistributor>();
			services.AddSingleton<IDataLoggingResetDetector, DataLoggingResetDetector>();
			services.AddSingleton<IDataLoggingChangesHandler, DataLoggingChangesHandler>();
			services.AddSingleton<IHearingSystemFacade, HearingSystemFacade>();
			services.AddSingleton<IDataReadoutLifecycle, DataReadoutLifecycle>();
		}

		public static void Configure(IServiceProvider serviceProvider)
		{
			// The returned instance is discarded. The call only forces the singleton, and whatever
			// it depends on, to be constructed now rather than on first use.
			serviceProvider.GetService<IFitDataService>();
			serviceProvider.UseHearingSystemFeatures();
		}
	}
}
