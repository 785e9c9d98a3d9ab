/*
 * Enumerates the brand values Vibe, NorriVio and Other.
 */
namespace Component.ADB2CAuthorization.Model
{
    public enum BrandIdentifier
    {
        Vibe, NorriVio, Other
    }
}
