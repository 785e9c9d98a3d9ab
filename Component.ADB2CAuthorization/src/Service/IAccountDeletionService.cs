using System.Threading.Tasks;


namespace Component.ADB2CAuthorization.Service
{
    /// <summary>
    /// An interface providing methods to manipulate the account information of user.
    /// </summary>
    public interface IAccountDeletionService
    {
        /// <summary>
        /// Deletes the user account for NorriVio or Vibe.
        /// </summary>
        Task<bool> DeleteUserAccount();
    }
}
