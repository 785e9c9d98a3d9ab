/*
 * Groups string constants, each holding one escaped character, for reference by name.
 */
namespace Component.Onboarding.Forms.Helper
{
    public class OnboardingFontIcons
    {
        public const string Close = "\uE992";
        public const string CircleEmpty = "\uE900";
        public const string CircleFilled = "\uE901";
    }
}
