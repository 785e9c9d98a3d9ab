/*
 * Holds the keys under which the setup introduction page looks up its texts. Each constant's value
 * is the same string as its name. A key can therefore be renamed only together with the text entry
 * it points to, or the lookup stops finding it.
 */
namespace SELLATIX.Apps.Component.PairingIdSync.Localization
{
    /// <summary>
    /// Keys of the texts of the setup introduction page.
    /// </summary>
    public static class LocalizationKeys
    {
        public const string ConfigureHiTitle = "ConfigureHiTitle";
        public const string ConfigureHiSubTitle = "ConfigureHiSubTitle";
        public const string DailySatisfactionQuestionnaireNextButtonTitle = "DailySatisfactionQuestionnaireNextButtonTitle";
        public const string EFIntroFittingTitle = "EFIntroFittingTitle";
        public const string EFIntroFittingDescription = "EFIntroFittingDescription";
        public const string EFIntroFineTuningTitle = "EFIntroFineTuningTitle";
        public const string EFIntroFineTuningDescription = "EFIntroFineTuningDescription";
        public const string EFIntroAdjustLoudnessTitle = "EFIntroAdjustLoudnessTitle";
        public const string EFIntroAdjustLoudnessDescription = "EFIntroAdjustLoudnessDescription";
        public const string EFIntroRedoFittingTitle = "EFIntroRedoFittingTitle";
        public const string EFIntroRedoFittingDescription = "EFIntroRedoFittingDescription";
        public const string EFIntroButtonText = "EFIntroButtonText";
    }
}
