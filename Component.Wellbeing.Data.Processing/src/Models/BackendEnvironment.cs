/*
 * Backend targets; the Staging name string selects the staging base URL.
 */
namespace Component.Wellbeing.Data.Processing.Models
{
    public enum BackendEnvironment
    {
        Production,
        Staging
    }
}
