namespace Component.ADB2CAuthorization.EnumTypes
{
    /// <summary>
    /// Tells apart the two account actions a user can start from account management.
    /// </summary>
    public enum AccountManagementAction
    {
        /// <summary>
        /// User is logging out
        /// </summary>
        Logout,
        
        /// <summary>
        /// User is deleting their account
        /// </summary>
        DeleteAccount
    }
}
