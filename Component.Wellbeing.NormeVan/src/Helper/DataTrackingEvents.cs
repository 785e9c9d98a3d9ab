namespace Component.Wellbeing.NormeVan.Helper
{
    /// <summary>
    ///     Used to set data tracking events for Wellbeing-NormeVan Component.
    /// </summary>
    internal static class DataTrackingEvents
    {
        /// <summary>
        ///     Constant field corresponding to Wellbeing-NormeVan component.
        /// </summary>
        internal const string WellbeingNormeVan = "WellbeingNormeVan";
    }
}
