namespace SELLATIX.Apps.Component.PairingIdSync.Model
{
    /// <summary>
    /// Brands this component tells apart. Orion carries the brand's display id (1002), so Startup
    /// can compare it with the active brand's DisplayId; OrionPartner, which Startup assigns on a
    /// match, is the same brand.
    /// </summary>
    public enum BrandDisplayId
    {
        Orca = 0,
        Orion = 1002,
        OrionPartner = Orion,
    }
}
