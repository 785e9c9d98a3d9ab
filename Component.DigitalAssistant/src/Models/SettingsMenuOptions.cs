/*
 * The values are powers of two, so AddRevertEntry | AddDebugEntries gives 3 and None means no
 * flag.
 */
namespace Component.DigitalAssistant.Models
{
    using System;

    [Flags]
    public enum SettingsMenuOptions
    {
        None = 0,
        AddRevertEntry = 1,
        AddDebugEntries = 2,
    }
}
