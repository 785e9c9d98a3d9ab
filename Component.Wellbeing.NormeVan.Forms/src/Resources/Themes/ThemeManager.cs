using System.ComponentModel;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Wellbeing.Abstractions.Models;
using Component.Wellbeing.NormeVan.Interfaces;
using Xamarin.Forms;

namespace Component.Wellbeing.NormeVan.Forms.Resources.Themes
{
    /// <summary>
    /// Theme Manager that handles loading the theme based off the wellbeing normevan feature requirments service.
    /// </summary>
    public class ThemeManager : IThemeManager
    {
        private readonly IDeviceInformationService _deviceInformationService;
        private readonly IWellbeingFeatureRequirementsService _featureRequirementsService;

        /// <summary>
        /// Theme manager constructor that retrievs the theme from the wellbeing normevan feature requirements service.
        /// </summary>
        /// <param name="featureRequirementsService">The wellbeing normevan feature requirements service.</param>
        /// <param name="deviceInformationService">The box set device information service.</param>
        public ThemeManager(
            IWellbeingFeatureRequirementsService featureRequirementsService,
            IDeviceInformationService deviceInformationService)
        {
            _featureRequirementsService = featureRequirementsService;
            _deviceInformationService = deviceInformationService;
        }

        /// <summary>
        /// Retrieves the theme from the configuration, sets the device constants
        /// and loads the resource dictionaries associated with the theme
        /// </summary>
        /// <returns>returns the task that loads the theme, resources and device constants</returns>
        /// <exception cref="InvalidEnumArgumentException">throws if theme is invalid</exception>
        public async Task LoadTheme(ResourceDictionary resourceDictionary)
        {
            // An unconfigured theme is treated as an error rather than falling back to a default.
            var theme = await ReadThemeFromConfiguration();
            if (theme == Theme.Unknown)
            {
                throw new InvalidEnumArgumentException(nameof(theme), (int)theme, theme.GetType());
            }
            // With a null dictionary the theme is still read and validated, but nothing is merged.
            if (resourceDictionary != null)
            {
                // Device constants are merged before theme resources, so theme resources end up
                // later in MergedDictionaries.
                resourceDictionary.MergedDictionaries.Add(GetThemableDeviceConstants(theme));
                resourceDictionary.MergedDictionaries.Add(GetThemeResources(theme));
            }
        }

        private ResourceDictionary GetThemableDeviceConstants(Theme theme)
        {
            var isSmallDevice = _deviceInformationService.IsSmallDevice();
            // Any theme other than Modern, once Unknown is excluded, gets the Flat constants.
            return theme == Theme.Modern
                ? GetModernDeviceConstants(isSmallDevice)
                : GetFlatDeviceConstants(isSmallDevice);
        }

        private ResourceDictionary GetThemeResources(Theme theme)
        {
            return theme == Theme.Modern ? GetModernResources() : GetFlatResources();
        }

        private static ResourceDictionary GetFlatResources()
        {
            return new Flat.ThemableResources();
        }

        private static ResourceDictionary GetModernResources()
        {
            return new Modern.ThemableResources();
        }

        private async Task<Theme> ReadThemeFromConfiguration()
        {
            var featureRequirements = await _featureRequirementsService.GetWellbeingFeatureRequirements();
            // The result is always just featureRequirements.Theme; the Unknown case yields Unknown
            // either way.
            return featureRequirements.Theme != Theme.Unknown ? featureRequirements.Theme : Theme.Unknown;
        }

        private static ResourceDictionary GetFlatDeviceConstants(bool isSmallDevice)
        {
            if (isSmallDevice)
            {
                return CreateResourceDictionary(new Flat.DeviceConstants.SmallThemableDeviceConstants());
            }
            else
            {
                return CreateResourceDictionary(new Flat.DeviceConstants.MediumThemableDeviceConstants());
            }
        }

        private static ResourceDictionary GetModernDeviceConstants(bool isSmallDevice)
        {
            if (isSmallDevice)
            {
                return CreateResourceDictionary(new Modern.DeviceConstants.SmallThemableDeviceConstants());
            }
            else
            {
                return CreateResourceDictionary(new Modern.DeviceConstants.MediumThemableDeviceConstants());
            }
        }

        /// <summary>
        /// Keys come from the interface properties, not the concrete class, so extra members on an
        /// implementation are not added; for example a property TileHeight would give
        /// "Wellbeing.TileHeight".
        /// </summary>
        private static ResourceDictionary CreateResourceDictionary(IThemableDeviceConstants deviceConstants)
        {
            var resourceDictionary = new ResourceDictionary();
            var properties = typeof(IThemableDeviceConstants).GetProperties();
            foreach (var item in properties)
            {
                // Add throws if the same key appears twice, which does not happen here because
                // each dictionary is new.
                resourceDictionary.Add("Wellbeing." + item.Name, item.GetValue(deviceConstants));
            }
            return resourceDictionary;
        }
    }
}
