namespace Component.DigitalAssistant.Configuration.DigitalAssistant
{
    /// <summary>
    /// Bands of the four-band level meter. Same members and values as the device layer's
    /// FourBandLevel (017), which this part cannot reference (017 references this part), so the
    /// device bridge casts one into the other.
    /// </summary>
    public enum FourBandLevelMeter
    {
        None = 0,
        Level01 = 1,
        Level02 = 2,
        Level03 = 3,
        Level04 = 4
    }
}
