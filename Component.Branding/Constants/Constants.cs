/*
 * Shared constants: a black colour in hex form and one key name.
 */
namespace Component.Branding.Constants
{
    public static class ColorConstant
    {
        public const string BLACK = "#000000";
    }

    public static class StringConstant
    {
        public const string AdditionalInfoUrl = "AdditionalInfoUrl";
    }
}
