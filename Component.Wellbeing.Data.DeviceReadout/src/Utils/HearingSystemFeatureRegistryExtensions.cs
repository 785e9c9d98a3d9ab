/*
 * Finds every type in the executing assembly whose direct base class is BaseHearingSystemFeature
 * and registers each one as a singleton. Later it resolves each instance and registers it with the
 * feature registry under its type name. One HearingSystemFeatureRegistry singleton backs both
 * registry interfaces, so features and consumers share one instance. AddHearingSystemFeatures must
 * run on the service collection before UseHearingSystemFeatures runs on the built provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Component.Contracts;
using Component.Wellbeing.Data.DeviceReadout.Interfaces.Utils;
using Component.Wellbeing.Data.DeviceReadout.Models;
using Microsoft.Extensions.DependencyInjection;

namespace Component.Wellbeing.Data.DeviceReadout.Utils
{
    public static class HearingSystemFeatureRegistryExtensions
    {
        public static void AddHearingSystemFeatures(this IServiceCollection services)
        {
            services.AddSingleton<HearingSystemFeatureRegistry>();
            services.AddSingleton<IHearingSystemFeatureRegistry>(x => x.GetService<HearingSystemFeatureRegistry>());
            services.AddSingleton<IHearingSystemFeatureService>(x => x.GetService<HearingSystemFeatureRegistry>());
            foreach (var type in GetTypes<BaseHearingSystemFeature>())
            {
                services.AddSingleton(type);
            }
        }

        public static void UseHearingSystemFeatures(this IServiceProvider serviceProvider)
        {
            var hearingSystemFeatureRegistry = serviceProvider.GetService<IHearingSystemFeatureRegistry>();
            foreach (var type in GetTypes<BaseHearingSystemFeature>())
            {
                var feature = (BaseHearingSystemFeature)serviceProvider.GetService(type);
                hearingSystemFeatureRegistry.Register(feature, type.Name);
            }
        }

        private static IEnumerable<Type> GetTypes<T>() =>
            Assembly
                .GetExecutingAssembly()
                .GetTypes()
                .Where(t => t.BaseType?.AssemblyQualifiedName == typeof(T).AssemblyQualifiedName)
                .ToList();
    }
}
