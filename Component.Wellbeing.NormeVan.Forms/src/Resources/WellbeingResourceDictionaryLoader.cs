using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Component.Contracts;
using JetBrains.Annotations;
using Component.Contracts.Models;
using Component.Wellbeing.NormeVan.Forms.Resources.Themes;
using Xamarin.Forms;

namespace Component.Wellbeing.NormeVan.Forms.Resources
{
    /// <summary>
    /// Responsible for initializing Xamarin Resource Dictionaries for the Wellbeing package. 
    /// It dynamically loads of all of the package's  colors and control styles as well as device specific sizing.
    /// </summary>
    public static class WellbeingResourceDictionaryLoader
	{
        /// <summary>
        /// Sets up the resource dictionary passed with the dynamic & generic resources for styling the Wellbeing package.
        /// Loads Colors, control styles, device specific size constants and sets stateful resources such as the theme.
        /// </summary>
        public static async Task Init([NotNull] ResourceDictionary resourceDictionary,
            IDeviceInformationService deviceInformationService,
            IColorRepository colorRepository, IThemeManager themeManager)
        {
			// Generic resources are merged before the try block, so they remain even when theme
			// loading later throws.
			LoadGenericResourceDictionaries(resourceDictionary);
			try
			{
				// Any failure here, including the InvalidEnumArgumentException thrown when no
				// theme is configured, is swallowed; colors and constants added before the failure
				// stay in place.
				await UpdateResourceDictionaryEntries(resourceDictionary, colorRepository, deviceInformationService, themeManager);
			}
			catch
			{
				// ignored
			}
		}

		private static void LoadGenericResourceDictionaries(ResourceDictionary resourceDictionary)
		{
			resourceDictionary.MergedDictionaries.Add(new NormeVanResourceDictionary());
		}

		/// <summary>
		/// Makes call to register control styles based off colors from the brand config, loads device specific 
		/// constant values, and loads in the application theme; whether that be Modern/Flat or any future themes.
		/// </summary>
		/// <param name="resourceDictionary">
		///     The application page's resource dictionary. The dynamic colors and control templates
		///     are added to this inside each page's xaml resource dictionaries
		/// </param>
		/// <param name="colorRepository">
		///     Component manager which retrieves the brand values so that those are used to update the
		///     page's resource dictionaries
		/// </param>
		/// <param name="deviceInformationService">
		///     The service which determines whether the device is considered small or not so that
		///     the proper sizes can be chosen
		/// </param>
		/// <param name="themeManager">
		///     The service which is in charge of loading the Theme from the configuration and setting
		///     the resources and device constants accordingly
		/// </param>
		public static async Task UpdateResourceDictionaryEntries(ResourceDictionary resourceDictionary, IColorRepository colorRepository, IDeviceInformationService deviceInformationService, IThemeManager themeManager)
		{
			// Colors come first and device constants second; the theme dictionaries are merged
			// last.
			await AddResourcesForComponentColors(resourceDictionary, colorRepository);
			AddEntriesForDeviceSpecificConstantValues(resourceDictionary, deviceInformationService);
			if (themeManager != null)
			{
				await themeManager.LoadTheme(resourceDictionary);
			}
		}

		/// <summary>
		/// Every public property of ColorKeys becomes a key, for example a property Primary gives
		/// "Wellbeing.Primary"; each property must hold a ColorKey or the cast throws.
		/// </summary>
		private static async Task AddResourcesForComponentColors(IDictionary<string, object> resourceDictionary, IColorRepository colorRepository)
		{
			var colorKeys = new ColorKeys();
			foreach (var item in colorKeys.GetType().GetProperties())
			{
				var key = "Wellbeing." + item.Name;
				var color = await colorRepository.Retrieve((ColorKey)item.GetValue(colorKeys));
				// Updating an existing key rather than calling Add keeps a second Init on the same
				// dictionary from throwing on duplicate keys.
				if (resourceDictionary.ContainsKey(key))
				{
					resourceDictionary[key] = color;
				}
				else
				{
					resourceDictionary.Add(key, color);
				}
			}
		}

		private static void AddEntriesForDeviceSpecificConstantValues(IDictionary<string, object> resourceDictionary, IDeviceInformationService deviceInformationService)
		{
			object deviceSpecificConstants;
			if (deviceInformationService.IsSmallDevice())
			{
				deviceSpecificConstants = new SmallDeviceConstants();
			}
			else
			{
				deviceSpecificConstants = new MediumDeviceConstants();
			}
			// Both static and instance fields are read, so the const and static readonly members
			// are all picked up; GetValue ignores the instance for static fields.
			var staticFields =
				deviceSpecificConstants.GetType()
					.GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			foreach (var item in staticFields)
			{
				var key = "Wellbeing." + item.Name;
				var value = item.GetValue(deviceSpecificConstants);
				// The indexer overwrites an existing entry, so repeated calls do not throw.
				resourceDictionary[key] = value;
			}
		}
	}
}
