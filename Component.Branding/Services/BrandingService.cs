using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace Component.Branding.Services
{
    /// <summary>
    /// Colours and metadata of the active brand.
    /// </summary>
    public interface IBrandingService
    {
        Task<Color> GetColor(string colorName);

        Task<(bool, T)> GetMetaDataIfExists<T>(string key);
    }

    public class BrandingService : IBrandingService
    {
        private readonly IActiveBrandProvider _activeBrandProvider;

        public BrandingService(IActiveBrandProvider activeBrandProvider)
        {
            _activeBrandProvider = activeBrandProvider;
        }

        /// <summary>
        /// The brand's colour of that name; <see cref="Color.Default"/> when the brand has none.
        /// </summary>
        public async Task<Color> GetColor(string colorName)
        {
            var brand = await _activeBrandProvider.GetActiveBrand();
            return brand != null && brand.Colors.TryGetValue(colorName, out var hex) ? Color.FromHex(hex) : Color.Default;
        }

        /// <summary>
        /// The brand's metadata under <paramref name="key"/>, converted to T when stored in
        /// another shape; (false, default) when the brand has no such entry.
        /// </summary>
        public async Task<(bool, T)> GetMetaDataIfExists<T>(string key)
        {
            var brand = await _activeBrandProvider.GetActiveBrand();
            if (brand == null || !brand.MetaData.TryGetValue(key, out var value))
            {
                return (false, default(T));
            }
            return (true, value is T typed ? typed : JToken.FromObject(value).ToObject<T>());
        }
    }
}
