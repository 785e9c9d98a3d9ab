using System.Collections.Generic;
using System.Threading.Tasks;

namespace Component.Branding
{
    /// <summary>
    /// Identifiers of a brand.
    /// </summary>
    public class BrandInfo
    {
        public int BrandIdentifier { get; set; }

        public int DisplayId { get; set; }

        public int AppRecord { get; set; }

        public override string ToString() => $"Brand {BrandIdentifier}, display id {DisplayId}, app record {AppRecord}";
    }

    /// <summary>
    /// One brand of the app: colours by name, feature toggles, metadata and sign-in
    /// configurations by environment.
    /// </summary>
    public interface IBrand
    {
        BrandInfo BrandInfo { get; }

        IDictionary<string, string> Colors { get; }

        IDictionary<string, bool> ToggleFeatures { get; }

        IDictionary<string, object> MetaData { get; }

        IDictionary<string, Adb2CConfiguration> Adb2CConfigurations { get; }
    }

    /// <summary>
    /// Base of the brand classes, which are created by reflection.
    /// </summary>
    public abstract class AbstractBrand : IBrand
    {
        public abstract BrandInfo BrandInfo { get; }

        public abstract IDictionary<string, string> Colors { get; }

        public abstract IDictionary<string, bool> ToggleFeatures { get; }

        public abstract IDictionary<string, object> MetaData { get; }

        public virtual IDictionary<string, Adb2CConfiguration> Adb2CConfigurations => new Dictionary<string, Adb2CConfiguration>();

        public override string ToString() => GetType().Name;
    }

    /// <summary>
    /// Sign-in settings of one environment of a brand.
    /// </summary>
    public class Adb2CConfiguration
    {
        public string ClientId { get; set; }

        public string TenantName { get; set; }

        public string TenantId { get; set; }

        public string SignInPolicy { get; set; }

        public string IntroductionImage { get; set; }

        public string IntroductionLogo { get; set; }

        public string IosKeychainSecurityGroups { get; set; }

        public string[] Scopes { get; set; }

        public bool IsLoginRequiredToDeleteAccount { get; set; }

        public string UseridClaimKey { get; set; }

        public string EmailIdClaimKey { get; set; }

        public string UserFirstNameClaimKey { get; set; }
    }

    public interface IActiveBrandProvider
    {
        Task<IBrand> GetActiveBrand();
    }
}
