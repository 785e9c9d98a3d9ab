using System;
using System.Threading.Tasks;
using Component.Contracts.Models;

namespace Component.Contracts
{
    /// <summary>
    /// Persistent typed settings, keyed by service and name. An unset key reads as its default
    /// value. ConfigurationChanged is raised only when a stored value really changes.
    /// </summary>
    public interface IConfigurationService
    {
        event EventHandler<ConfigurationChangedEventArgs> ConfigurationChanged;

        Task<T> GetConfiguration<T>(ConfigurationKey<T> key);

        Task SetConfiguration<T>(ConfigurationKey<T> key, T value);

        Task<bool> ContainsConfiguration<T>(ConfigurationKey<T> key);

        Task DeleteConfiguration<T>(ConfigurationKey<T> key);
    }

    /// <summary>
    /// Same shape as <see cref="IConfigurationService"/>, kept in the platform's secure storage.
    /// </summary>
    public interface ISecureConfigurationService
    {
        Task<T> GetConfiguration<T>(ConfigurationKey<T> key);

        Task SetConfiguration<T>(ConfigurationKey<T> key, T value);
    }
}
