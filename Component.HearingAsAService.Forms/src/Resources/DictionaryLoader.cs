using System.Reflection;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using Xamarin.Forms;

namespace Component.HearingAsAService.Forms.Resources
{
    /// <summary>
    /// Adds the component's colours ("HaaS." and the name of each <see cref="ColorKeys"/> key) and
    /// font sizes to the app's resources.
    /// </summary>
    public static class DictionaryLoader
    {
        public static async Task Init(ResourceDictionary resourceDictionary, IDeviceInformationService deviceInformationService, IColorRepository colorRepository)
        {
            foreach (var property in typeof(ColorKeys).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                resourceDictionary["HaaS." + property.Name] = (Color)await colorRepository.Retrieve((ColorKey)property.GetValue(null));
            }
            var isSmallDevice = deviceInformationService.IsSmallDevice();
            resourceDictionary["HaaS.DefaultFontSize"] = isSmallDevice ? 14d : 16d;
            resourceDictionary["HaaS.LargerFontSize"] = isSmallDevice ? 18d : 20d;
        }
    }
}
