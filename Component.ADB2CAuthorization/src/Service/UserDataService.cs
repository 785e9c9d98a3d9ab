using System.Threading.Tasks;
using Component.Contracts;

namespace Component.ADB2CAuthorization.Service
{
    /// <summary>
    /// Keeps the signed-in account's id, sign-in date and claims in the app's settings.
    /// </summary>
    public class UserDataService : IUserdataService
    {
        private readonly IConfigurationService _configurationService;
        private readonly IDateTimeProvider _dateTimeProvider;

        public UserDataService(IConfigurationService configurationService, IDateTimeProvider dateTimeProvider)
        {
            _configurationService = configurationService;
            _dateTimeProvider = dateTimeProvider;
        }

        /// <summary>
        /// Also stores when the user signed in, which other components read to tell a signed-in
        /// user from a guest.
        /// </summary>
        public async Task SaveAccountId(string accountId)
        {
            await _configurationService.SetConfiguration(ConfigurationKeys.Adb2CUserAccountId, accountId);
            await _configurationService.SetConfiguration(ConfigurationKeys.Adb2CUserSignedInDate, _dateTimeProvider.Now);
        }

        public Task<string> GetAccountId()
        {
            return _configurationService.GetConfiguration(ConfigurationKeys.Adb2CUserAccountId);
        }

        /// <summary>
        /// Removes what was stored for the account, including the choice made on the introduction
        /// page, so the next start asks again.
        /// </summary>
        public async Task DeleteAccountInformation()
        {
            await _configurationService.DeleteConfiguration(ConfigurationKeys.Adb2CUserAccountId);
            await _configurationService.DeleteConfiguration(ConfigurationKeys.Adb2CUserSignedInDate);
            await _configurationService.DeleteConfiguration(ConfigurationKeys.ClaimUserId);
            await _configurationService.DeleteConfiguration(ConfigurationKeys.ClaimEmailId);
            await _configurationService.DeleteConfiguration(ConfigurationKeys.ClaimUserFirstName);
            await _configurationService.DeleteConfiguration(ConfigurationKeys.FirstLoginCompleted);
            await _configurationService.DeleteConfiguration(ConfigurationKeys.WellbeingIntroductionComplete);
        }
    }
}
