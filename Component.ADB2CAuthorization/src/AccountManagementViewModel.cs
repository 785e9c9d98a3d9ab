/*
 * Builds the account-management menu from feature toggles and runs the action the user picks. On
 * navigation, Initialize replaces the item collection with up to two entries, logout and delete
 * account, and adds each one only when its toggle reports Enabled. The view model then stores an
 * optional completion callback taken from the navigation parameters. Selecting an item routes
 * through OnSelectionChangedAsync to the delete or logout path. On success, each path navigates
 * back and then reports a ManageAccountResult to that callback, and the selection is cleared
 * afterwards.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Component.ADB2CAuthorization.EnumTypes;
using Component.ADB2CAuthorization.Model;
using Component.ADB2CAuthorization.Service;
using Component.ADB2CAuthorization.ViewModel;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Contracts.Models;
using Component.Onboarding.ViewModels;
using Microsoft.Extensions.Logging;
using Constants = Component.ADB2CAuthorization.Constants;

namespace Component.ADB2CAuthorization
{
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    public class AccountManagementViewModel : BaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Supplied by the navigating page through the actionCompletionHandler parameter. It stays
        /// null when that parameter never arrives, and both result paths invoke it with ?. so
        /// nothing is reported in that case.
        /// </summary>
        private Action<ManageAccountResult> actionCompletionHandler;
        private ObservableCollection<AccountManagementItem> _accountManagementItems;
        private readonly ILogger<AccountManagementViewModel> _logger;
        private readonly IAccountDeletionService _accountDeletionService;
        private readonly INavigationService _navigationService;
        private readonly ILocalizationService _localizationService;
        private readonly IDataTrackingService _dataTrackingService;
        private readonly LogoutViewModel _logoutViewModel;
        private readonly IResourcePathService _resourcePathService;
        private readonly IApplicationFeatureService _applicationFeatureService;

        /// <summary>
        /// Initialize assigns a new collection through this setter before adding items, so the
        /// binding is given the new instance and then sees each Add on it.
        /// </summary>
        public ObservableCollection<AccountManagementItem> AccountManagementItems
        {
            set => SetValue(ref _accountManagementItems, value);
            get => _accountManagementItems;
        }

        /// <summary>
        /// Each read returns a new AsyncCommand wrapping OnSelectionChangedAsync; the command
        /// argument is expected to be the tapped AccountManagementItem.
        /// </summary>
        public IAsyncCommand OnSelectionChanged => new AsyncCommand<AccountManagementItem>(OnSelectionChangedAsync);

        private AccountManagementItem _selectedAccountManagement;

        /// <summary>
        /// Set to null again by OnSelectionChangedAsync after each handled selection.
        /// </summary>
        public AccountManagementItem SelectedAccountManagement
        {
            set => SetValue(ref _selectedAccountManagement, value);
            get => _selectedAccountManagement;
        }

        public AccountManagementViewModel(IAccountDeletionService accountDeletionService,
            ILogger<AccountManagementViewModel> logger, INavigationService navigationService,
            ILocalizationService localizationService, LogoutViewModel logoutViewModel, 
            IResourcePathService resourcePathService,
            IApplicationFeatureService applicationFeatureService)
        {
            _accountDeletionService = accountDeletionService;
            _logger = logger;
            _navigationService = navigationService;
            _localizationService = localizationService;
            // Resolved from the static Startup.ServiceProvider rather than injected, so
            // Startup.Configure must already have run; while ServiceProvider is null this line
            // throws a NullReferenceException.
            _dataTrackingService =
                (IDataTrackingService)Startup.ServiceProvider.GetService(typeof(IDataTrackingService));
            _logoutViewModel = logoutViewModel;
            _resourcePathService = resourcePathService;
            _applicationFeatureService = applicationFeatureService;
        }

        /// <summary>
        /// Starts from an empty collection on every call, so repeated navigation never stacks
        /// duplicate entries. The order is fixed: logout first, then delete account. With both
        /// toggles off, the menu is empty.
        /// </summary>
        public async Task Initialize()
        {
            AccountManagementItems = new ObservableCollection<AccountManagementItem>();

            if (await GetApplicationFeatureStatus(FeatureToggleKeys.LogoutFeature))
            {
                AccountManagementItems.Add(new AccountManagementItem
                {
                    Title = _localizationService.GetLocalizedString("Logout"),
                    AccountManagementActionType = AccountManagementAction.Logout,
                    Icon = _resourcePathService.GetImagePath("Logout.svg"),
                    IsDestructive = false
                });
            }

            if (await GetApplicationFeatureStatus(FeatureToggleKeys.DeleteUserAccountFeature))
            {
                AccountManagementItems.Add(new AccountManagementItem
                {
                    Title = _localizationService.GetLocalizedString("Delete_Account_Title"),
                    AccountManagementActionType = AccountManagementAction.DeleteAccount,
                    Icon = _resourcePathService.GetImagePath("DeleteAccountIcon.svg"),
                    IsDestructive = true
                });
            }
        }

        /// <summary>
        /// Initialize is awaited before the parameters are read, so the menu is built first. When
        /// TryGetValue yields no handler, the previously stored callback is kept as it was.
        /// </summary>
        public virtual async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Waits asynchronously until the feature toggles have been read.
            await Initialize();
            _logger.LogInformation("Component.ADB2C.AccountManagementViewModel, OnNavigatedTo-Start");

            if (parameters.TryGetValue("actionCompletionHandler",
                    out Action<ManageAccountResult> completionHandler))
            {
                _logger.LogInformation(
                    "Component.ADB2C.AccountManagementViewModel, OnNavigatedTo-AssingingCompletionHandler");
                this.actionCompletionHandler = completionHandler;
            }

            _logger.LogInformation("Component.ADB2C.AccountManagementViewModel, OnNavigatedTo-End");
        }

        /// <summary>
        /// The argument is cast directly, so a null item fails on the property read and an item of
        /// another type fails on the cast. The two checks are separate ifs, but an item carries one
        /// action type, so at most one path runs.
        /// </summary>
        private async Task OnSelectionChangedAsync(object item)
        {
            var selectedItem = (AccountManagementItem)item;

            if (selectedItem.AccountManagementActionType == AccountManagementAction.DeleteAccount)
            {
                await DeleteUserAccount();
            }

            if (selectedItem.AccountManagementActionType == AccountManagementAction.Logout)
            {
                await LogoutUserAccount();
            }

            SelectedAccountManagement = null;
        }

        /// <summary>
        /// On success, the order is: tracking, navigate back, then the callback, so the caller gets
        /// the result after the page is popped. On failure nothing is tracked, no navigation
        /// happens and the callback is not invoked; only the result is logged.
        /// </summary>
        private async Task DeleteUserAccount()
        {
            _logger.LogInformation("Delete account command invoked.");

            var deleteResult = await _accountDeletionService.DeleteUserAccount();

            if (deleteResult)
            {
                // Awaited before navigation, so an exception from tracking stops both the back
                // navigation and the callback.
                await LogDataTracking(Constants.DataTrackingEventUserAccountDeletion);
                await _navigationService.GoBackAsync();
                _logger.LogInformation("Delete completed and navigate back");
                ManageAccountResult manageAccountResult = new ManageAccountResult()
                {
                    Action = AccountManagementAction.DeleteAccount,
                    IsSuccessful = deleteResult,
                };
                actionCompletionHandler?.Invoke(manageAccountResult);
            }

            _logger.LogInformation($"Account deletion result is {deleteResult}");
        }

        /// <summary>
        /// Success is whatever LogoutViewModel.Initialize returns. The flow otherwise matches the
        /// delete path, but no tracking event is sent.
        /// </summary>
        private async Task LogoutUserAccount()
        {
            _logger.LogInformation("Logout account command invoked.");

            var deleteResult = await _logoutViewModel.Initialize();

            if (deleteResult)
            {
                await _navigationService.GoBackAsync();
                _logger.LogInformation("Delete completed and navigate back");
                var manageAccountResult = new ManageAccountResult
                {
                    Action = AccountManagementAction.Logout,
                    IsSuccessful = deleteResult,
                };
                actionCompletionHandler?.Invoke(manageAccountResult);
            }

            _logger.LogInformation($"Account deletion result is {deleteResult}");
        }

        /// <summary>
        /// Sends one event named by eventType with a single field: the key is the brand name plus a
        /// fixed suffix and the value is empty. The collection initializer means DataTrackingEvent
        /// provides an Add taking a key and a value.
        /// </summary>
        private async Task LogDataTracking(string eventType)
        {
            await _dataTrackingService.TrackEvent(
                new DataTrackingEvent(eventType)
                {
                    { Constants.BrandName + " user account deleted successfully", string.Empty }
                });
        }

        /// <summary>
        /// Every status other than FeatureStatus.Enabled counts as off.
        /// </summary>
        private async Task<bool> GetApplicationFeatureStatus(string featureName)
        {
            return await _applicationFeatureService.GetApplicationFeatureStatus(featureName) ==
                   FeatureStatus.Enabled;
        }
    }
}
