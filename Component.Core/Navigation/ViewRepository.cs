using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Component.Contracts;
using Microsoft.Extensions.DependencyInjection;

namespace Component.Core.Navigation
{
    /// <summary>
    /// Path to view type. Views come from the service provider, so their lifetime is the one they
    /// were registered with. Retrieve completes synchronously: callers block on it.
    /// </summary>
    public class ViewRepository : IViewRepository
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly Dictionary<string, Type> _views = new Dictionary<string, Type>();

        public ViewRepository(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public void Register<TView>(string path)
        {
            _views[path] = typeof(TView);
        }

        public bool IsRegistered(string path) => _views.ContainsKey(path);

        public Task<TView> Retrieve<TView>(string path)
        {
            if (!_views.TryGetValue(path, out var viewType))
            {
                throw new KeyNotFoundException($"No view is registered at '{path}'.");
            }
            return Task.FromResult((TView)ActivatorUtilities.GetServiceOrCreateInstance(_serviceProvider, viewType));
        }
    }
}
