namespace Component.Wellbeing.NormeVan.Forms.Resources
{
    /// <summary>
    /// Glyphs of the wellbeing icon font (CommonWellbeingFontIcons).
    /// </summary>
    public static class CommonIcons
    {
        public const string PopUpInfo = "\uE904";
    }
}
