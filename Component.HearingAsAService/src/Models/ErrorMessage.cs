/*
 * Carries one error entry as plain settable properties: its type, definition, message text and
 * icon.
 */
namespace Component.HearingAsAService.Models
{
    public class ErrorMessage
    {
        public ErrorType ErrorType { get; set; }

        public ErrorDefinition ErrorDefinition { get; set; }

        public string ErrorMessages { get; set; }

        public string Icon { get; set; }
    }
}
