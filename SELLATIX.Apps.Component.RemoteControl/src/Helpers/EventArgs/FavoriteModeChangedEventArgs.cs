/*
 * Event arguments carrying the temporary hearing instrument setting chosen as favourite mode,
 * fixed at construction and exposed read-only.
 */
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Helpers.EventArgs
{
    internal class FavoriteModeChangedEventArgs : System.EventArgs
    {
        public FavoriteModeChangedEventArgs(TemporaryHearingInstrumentSetting temporaryHearingInstrumentSetting)
        {
            TemporaryHearingInstrumentSetting = temporaryHearingInstrumentSetting;
        }

        public TemporaryHearingInstrumentSetting TemporaryHearingInstrumentSetting { get; }
    }
}
