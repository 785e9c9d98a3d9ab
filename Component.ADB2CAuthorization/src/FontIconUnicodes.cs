namespace Component.ADB2CAuthorization
{
    /// <summary>
    /// Place here icon unicodes used by the authorization component.
    /// </summary>
    public static class FontIconUnicodes
    {
        /// <summary>
        /// The values are unicode glyph strings, so they show correctly only with a font that maps
        /// these code points.
        /// </summary>
        public const string IconWarning = "\u24D8";

        public const string IconError = "\u26A0";
    }
}
