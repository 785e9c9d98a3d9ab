/*
 * Microphone operation modes for the context DTO's MicMode. Only None is numbered explicitly, so
 * each later member is the previous value plus one, ending at AutoSingleBinDirAdap = 34.
 */
namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant
{
    public enum MicrophoneOperationMode
    {
        None = 0,
        Disabled,
        OmniSingle,
        SpatialOmni,
        SingleBinDirOmni,
        DirStaticHP,
        DirStaticFlat,
        DirAdaptHP,
        DirAdaptFlat,
        AutoAdap,
        AutoFix,
        SelDir,
        AutoSelDir,
        NfcStatic,
        NfcAdap,
        AutoNfcAdap,
        SlkStatic,
        SlkAdap,
        AutoSlkAdap,
        AutoNfsSlkAdap,
        AutoNfcSelDirAdap,
        CalOmniF,
        CalOmniR,
        CalDualOmni,
        CalDir,
        TestDirHP,
        TestDirFlat,
        TestAntiCard,
        TestCrosTDmic,
        TestBinEightDirStatic,
        TestBinEightOmniSingle,
        TestWlaNoiser,
        /// <summary>
        /// SingleBinDirStatic is 32. Inserting or reordering any member above it shifts every later
        /// number.
        /// </summary>
        SingleBinDirStatic,
        SingleBinDirAdap,
        AutoSingleBinDirAdap
    }
}
