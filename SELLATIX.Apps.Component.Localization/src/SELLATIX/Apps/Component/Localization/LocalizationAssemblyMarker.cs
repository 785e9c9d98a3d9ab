/*
 * Declares an empty public class with only a parameterless constructor.
 */
namespace SELLATIX.Apps.Component.Localization
{
    public class LocalizationAssemblyMarker
    {
        public LocalizationAssemblyMarker()
        {
        }
    }
}
