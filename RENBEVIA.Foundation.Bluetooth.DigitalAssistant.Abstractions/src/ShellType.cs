/*
 * Hearing instrument shell types; BTE is zero, so a never-set value reads as BTE.
 */
namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant
{
    public enum ShellType
    {
        BTE = 0,
        RIC = 1,
        ITE = 2,
        InstantFit = 3,
        NonExchangeableRIC = 4
    }
}
