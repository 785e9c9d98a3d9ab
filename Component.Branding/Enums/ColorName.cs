namespace Component.Branding.Enums
{
    /// <summary>
    /// Names of the brand colours; the name is the key in <see cref="IBrand.Colors"/>.
    /// </summary>
    public enum ColorName
    {
        SettingsFrameColor,
        DisableText,
        Black,
        White,
        Blue,
        Gray,
        DarkPrimary,
        LightPrimary,
        BLUE_INK,
        PrimaryGray,
        GrayLine,
        VibeDark,
        BackgroundColor,
        VibeMedium,
        OrangeRed,
        BlackText,
        ViewColor,
        BorderColor,
        TransparentBlackColor,
        WhiteText,
        PasscodeLabelColor,
        WarningText,
        MetaGray,
        MetaBlue,
    }
}
