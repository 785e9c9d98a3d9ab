namespace RENBEVIA.Foundation.UI
{
    /// <summary>
    /// Declares the namespace that the wellbeing settings view model imports; nothing from it is
    /// used.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
