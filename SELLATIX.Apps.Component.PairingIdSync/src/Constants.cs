namespace SELLATIX.Apps.Component.PairingIdSync
{
    /// <summary>
    /// Constants class
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Creates view path with component name
        /// </summary>
        /// <param name="viewPathEnd">Component view path name</param>
        /// <returns>Complete view path with component name</returns>
        private static string CreateViewPath(string viewPathEnd)
        {
            // Every view path gets the component name as a prefix. For example, "HiSetupView"
            // becomes "SELLATIX.Apps.Component.PairingIdSync/view/HiSetupView".
            return "SELLATIX.Apps.Component.PairingIdSync/view/" + viewPathEnd;
        }

        /// <summary>
        /// EasyFitIntroductionViewPath
        /// </summary>
        public static string EasyFitIntroductionViewPath => CreateViewPath("EasyFitIntroductionView");

        /// <summary>
        /// HiSetUpViewPath
        /// </summary>
        public static string HiSetUpViewPath => CreateViewPath("HiSetupView");

        /// <summary>
        /// HiFitting Url.
        /// </summary>
#pragma warning disable S1075 // URIs should not be hardcoded
        public static string HiFittingUrl => "/app/fitting?leftModel={0}&leftArc={1}&rightModel={2}&rightArc={3}&platformId={4}";

        /// <summary>
        /// Hi fitting url for manual process.
        /// </summary>
        public static string HiFittingUrlManual => "/app/fitting?leftModel={0}&rightModel={1}&platformId={2}";

        /// <summary>
        /// HiFineTuning Url.
        /// </summary>
        public static string HiFineTuningUrl => "/app/finetuning";

        /// <summary>
        /// HiFineTuning Feature.
        /// </summary>
        public static string HiFineTuningFeature => "finetuning";

        /// <summary>
        /// Adjust Loudness Url.
        /// </summary>
        public static string HiAdjustLoudnessUrl => "/app/finetuning?pageState=RedoLoudness";

        /// <summary>
        /// Set complete redo loudness as true.
        /// </summary>
        public static string CompleteRedoLoudness => "complete-redo-loudness";

        /// <summary>
        /// Device Fitting Arc.
        /// </summary>
        public static string ArcDeviceFitting => "Arc";

        /// <summary>
        /// Hi redo fitting.
        /// </summary>
        public static string HiRedoFitting => "/app/fitting?pageState=RedoHLAA&leftModel={0}&leftArc={1}&rightModel={2}&rightArc={3}&platformId={4}";

        /// <summary>
        /// Hi redo fitting manual.
        /// </summary>
        public static string HiRedoFittingManual => "/app/fitting?pageState=RedoHLAA&leftModel={0}&rightModel={1}&platformId={2}";
#pragma warning restore S1075 // URIs should not be hardcoded

    }
}
