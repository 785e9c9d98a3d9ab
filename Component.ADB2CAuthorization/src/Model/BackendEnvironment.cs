namespace Component.ADB2CAuthorization.Model
{
    /// <summary>
    /// Backend Stage selector
    /// </summary>
    public enum BackendEnvironment
    {
        /// <summary>
        /// Order sets the underlying integer values, so reordering changes any stored or compared
        /// numbers.
        /// </summary>
        Production,
        Staging,
        Study,
        Testing,
        Development,
        Mock,
    }
}
