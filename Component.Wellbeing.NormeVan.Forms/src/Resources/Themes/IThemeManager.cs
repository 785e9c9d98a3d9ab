using System.Threading.Tasks;
using Xamarin.Forms;

namespace Component.Wellbeing.NormeVan.Forms.Resources.Themes
{
    /// <summary>
    /// Loads the theme of the brand's wellbeing feature requirements into a resource dictionary.
    /// </summary>
    public interface IThemeManager
    {
        Task LoadTheme(ResourceDictionary resourceDictionary);
    }
}
