/*
 * Names settings-menu entries, with three values for switching between development, staging and
 * production environments.
 */
namespace Component.DigitalAssistant.Models
{
    public enum MenuItem
    {
        Consent,
        ResetUsageTracker,
        RestartChat,
        RevertChanges,
        SwitchEnvironmentDevelopment,
        SwitchEnvironmentStaging,
        SwitchEnvironmentProduction,
        SessionId,
        ToggleMockHiConnection
    }
}
