using System;
using System.Threading.Tasks;
using Component.ADB2CAuthorization.Model;


namespace Component.ADB2CAuthorization.Service
{
    /// <summary>
    /// An interface providing methods to manipulate the account information of users.
    /// </summary>
    public interface IAccountManagementService
    {
        /// <summary>
        /// Starts the process to handle user account activities.
        /// </summary>
        /// <param name="manageAccountOperationCompletionHandler">
        /// The Handler to return the data of the Manage Account Operation to UI.
        /// </param>
        Task ManageUserAccount(Action<ManageAccountResult> manageAccountOperationCompletionHandler = null);
    }
}
