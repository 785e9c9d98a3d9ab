/*
 * Keeps provider types by name and creates a provider from the service provider only when GetToken
 * is called, so its lifetime is whatever it was registered with. A name must be registered before
 * tokens are asked for under it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;

namespace Component.Core.Services
{
    /// <summary>
    /// Token broker: maps provider names to provider types, which are resolved from the service
    /// provider when a token is asked for.
    /// </summary>
    public class AuthenticationService : IAuthenticationService
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly Dictionary<string, Type> _tokenProviders = new Dictionary<string, Type>();
        private readonly Dictionary<string, Type> _deleteAccountProviders = new Dictionary<string, Type>();

        public AuthenticationService(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public Task<AuthenticationToken> GetToken(string providerName, bool silent)
        {
            // The null check comes first because a Dictionary lookup with a null key throws. A
            // null name and an unknown name both give a completed task holding a null token.
            if (providerName == null || !_tokenProviders.TryGetValue(providerName, out var providerType))
            {
                return Task.FromResult<AuthenticationToken>(null);
            }
            var provider = (IAuthenticationTokenProvider)_serviceProvider.GetService(providerType);
            return provider.GetToken(silent);
        }

        public void RegisterTokenProvider<TProvider>(string providerName) where TProvider : IAuthenticationTokenProvider
        {
            // Registering a name again replaces the earlier type, so the last registration wins.
            _tokenProviders[providerName] = typeof(TProvider);
        }

        public void RegisterDeleteAccountProvider<TProvider>(string providerName)
        {
            _deleteAccountProviders[providerName] = typeof(TProvider);
        }
    }
}
