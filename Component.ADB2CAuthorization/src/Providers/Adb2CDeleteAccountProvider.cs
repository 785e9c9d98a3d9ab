using System.Threading.Tasks;
using Component.ADB2CAuthorization.Service;

namespace Component.ADB2CAuthorization.Providers
{
    /// <summary>
    /// Deletes the signed-in account; registered with the token broker under "adb2c".
    /// </summary>
    public class Adb2CDeleteAccountProvider
    {
        private readonly IAccountDeletionService _accountDeletionService;

        public Adb2CDeleteAccountProvider(IAccountDeletionService accountDeletionService)
        {
            _accountDeletionService = accountDeletionService;
        }

        public Task<bool> DeleteAccount()
        {
            return _accountDeletionService.DeleteUserAccount();
        }
    }
}
