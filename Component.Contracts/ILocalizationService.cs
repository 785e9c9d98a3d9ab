using System.Globalization;

namespace Component.Contracts
{
    /// <summary>
    /// Localised texts of the active brand. An unknown key gives the key itself.
    /// </summary>
    public interface ILocalizationService
    {
        string GetLocalizedString(string key, params string[] args);

        string GetLocalizedStringByExplicitCultureInfo(CultureInfo culture, string key, params string[] args);
    }
}
