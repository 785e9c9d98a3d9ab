using System.Threading.Tasks;

namespace Component.ADB2CAuthorization.Service
{
    /// <summary>
    /// An interface providing methods to manipulate the user account information.
    /// </summary>
    public interface IUserdataService
    {
        /// <summary>
        /// Saves the account Id into the shared data.
        /// </summary>
        /// <param name="accountId">The user account Id.</param>
        Task SaveAccountId(string accountId);

        /// <summary>
        /// Gets the account Id from the shared data.
        /// </summary>
        /// <return>The saved account Id as string of inputs.</return>
        Task<string> GetAccountId();

        /// <summary>
        /// Deletes all the saved account data (information, settings) from the app.
        /// </summary>
        Task DeleteAccountInformation();
    }
}
