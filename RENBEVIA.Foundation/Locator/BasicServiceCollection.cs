/*
 * Lets a foundation module register singletons without handling the app's service collection
 * directly: the interface offers that one kind of registration, and the class forwards each call
 * to the IServiceCollection it wraps. The app wraps its own collection and hands it to the digital
 * assistant's Init before building the provider.
 */
using Microsoft.Extensions.DependencyInjection;

namespace RENBEVIA.Foundation.Locator.Basic
{
    /// <summary>
    /// The registrations a foundation module makes.
    /// </summary>
    public interface IBasicServiceCollection
    {
        void RegisterSingleton<TService, TImplementation>()
            where TService : class
            where TImplementation : class, TService;
    }

    /// <summary>
    /// Registers into the app's service collection.
    /// </summary>
    public class BasicServiceCollection : IBasicServiceCollection
    {
        private readonly IServiceCollection _services;

        public BasicServiceCollection(IServiceCollection services)
        {
            _services = services;
        }

        public void RegisterSingleton<TService, TImplementation>()
            where TService : class
            where TImplementation : class, TService
        {
            // Registrations only count if made before the app calls BuildServiceProvider; anything
            // added later does not reach the built provider.
            _services.AddSingleton<TService, TImplementation>();
        }
    }
}
