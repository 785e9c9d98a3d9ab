using Component.ADB2CAuthorization.EnumTypes;

namespace Component.ADB2CAuthorization.Model
{
    /// <summary>
    /// What account management did, reported to the caller's completion handler.
    /// </summary>
    public class ManageAccountResult
    {
        public AccountManagementAction Action { get; set; }

        public bool IsSuccessful { get; set; }
    }
}
