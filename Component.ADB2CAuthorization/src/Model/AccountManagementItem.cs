using Component.ADB2CAuthorization.EnumTypes;

namespace Component.ADB2CAuthorization.Model
{
    /// <summary>
    /// One row of the account management list.
    /// </summary>
    public class AccountManagementItem
    {
        public string Title { get; set; }

        public AccountManagementAction AccountManagementActionType { get; set; }

        /// <summary>
        /// Image path of the row's icon.
        /// </summary>
        public string Icon { get; set; }

        /// <summary>
        /// A destructive action is shown in the error colour.
        /// </summary>
        public bool IsDestructive { get; set; }
    }
}
