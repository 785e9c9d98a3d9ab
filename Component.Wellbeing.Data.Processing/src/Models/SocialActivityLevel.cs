namespace Component.Wellbeing.Data.Processing.Models
{
    /// <summary>
    /// Social activity levels as the records hold them (int): None is the "no level" value.
    /// </summary>
    public static class SocialActivityLevel
    {
        public const int None = 0;
    }
}
