using System;
using System.Threading.Tasks;
using Component.Contracts.Models;

namespace Component.Contracts
{
    /// <summary>
    /// Components register their onboarding pages; the app shows them once.
    /// </summary>
    public interface IOnboardingService
    {
        string WelcomePage { get; }

        Task RegisterWelcomePage(string viewsPath);

        Task RegisterOnboardingPages(string group, params string[] viewsPaths);

        Task UnregisterOnboardingPages(string group, params string[] viewsPaths);

        Task Show(OnboardingScope scope = OnboardingScope.NonRepeatingPagesOnly);
    }

    /// <summary>
    /// Token broker: hands out access tokens by provider name.
    /// </summary>
    public interface IAuthenticationService
    {
        /// <summary>
        /// The token of the provider registered under <paramref name="providerName"/>, or null
        /// for an unknown name.
        /// </summary>
        Task<AuthenticationToken> GetToken(string providerName, bool silent);

        void RegisterTokenProvider<TProvider>(string providerName) where TProvider : IAuthenticationTokenProvider;

        void RegisterDeleteAccountProvider<TProvider>(string providerName);
    }

    public interface IAuthenticationTokenProvider
    {
        Task<AuthenticationToken> GetToken(bool silent = false);
    }

    /// <summary>
    /// Hearing-system features by name, each with a status.
    /// </summary>
    public interface IHearingSystemFeatureService
    {
        Task<IHearingSystemFeature> GetHearingSystemFeature(string name);
    }

    /// <summary>
    /// Lets other components observe volume changes.
    /// </summary>
    public interface INotifyVolumeChanged
    {
        event EventHandler<VolumeChangedEventArgs> VolumeChanged;
    }
}
