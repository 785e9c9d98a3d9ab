namespace SELLATIX.Apps.Component.PairingIdSync.Model
{
    /// <summary>
    /// The setup task the introduction and setup pages run, passed as navigation parameter
    /// "HiSetUpFeature".
    /// </summary>
    public enum HiSetUpFeature
    {
        Fitting,
        FineTuning,
        AdjustLoudness,
        RedoFitting,
    }
}
