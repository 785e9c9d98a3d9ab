namespace Component.ADB2CAuthorization.Model
{
    /// <summary> Device screen size </summary>
    public enum ScreenSize
    {
        /// <summary>
        /// Values are explicit and ascending from smallest to largest, so sizes can be compared
        /// numerically.
        /// </summary>
        XS = 0,
        S = 1,
        M = 2,
        L = 3,
        XL = 4,
        XXL = 5
    }
}
