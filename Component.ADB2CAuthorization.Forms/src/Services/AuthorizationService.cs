/*
 * Gets access tokens by combining a stored account id, MSAL authentication, network checks,
 * dialogs and configuration flags. GetAccessToken is the entry point. With no saved account id, it
 * shows the introduction page and waits for the user to sign up or continue as guest. With a saved
 * id, it tries silent renewal and can fall back to interactive login. The two token methods catch
 * failures and return an empty string instead, so callers treat empty as no token. The interactive
 * path saves the account id that later silent calls read back.
 */
using System;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Contracts.Models;
using Component.Command;
using Microsoft.Identity.Client;
using Component.Core.Navigation;
using Component.ADB2CAuthorization.Service;
using Microsoft.Extensions.Logging;

namespace Component.ADB2CAuthorization.Forms.Services
{
    public class AuthorizationService : IAuthorizationService
    {
        private readonly ILogger<AuthorizationService> _logger;

        private readonly IAuthenticationService _authenticationService;

        private readonly IUserdataService _userDataService;

        private readonly INetworkService _networkService;

        /// <summary>
        /// Shows both the generic error dialog and the network dialog, whose boolean answer decides
        /// whether a token request goes on.
        /// </summary>
        private readonly IDialogService _errorDialogService;
        
        private readonly INavigationService _navigationService;

        private readonly IClaimsService _claimsService;

        private readonly IDataTrackingService _dataTrackingService;

        private readonly ILogOutService _logOutService;

        private readonly IConfigurationService _configurationService;

        private readonly IActivityIndicatorService _activityIndicatorService;

        public AuthorizationService(
            ILogger<AuthorizationService> logger,
            IAuthenticationService authenticationService,
            IUserdataService userDataService,
            INetworkService networkService,
            IDialogService errorDialogService,
            INavigationService navigationService,
            IClaimsService claimsService,
            IDataTrackingService dataTrackingService,
            ILogOutService logOutService,
            IConfigurationService configurationService,
            IActivityIndicatorService activityIndicatorService)
        {
            _logger = logger;
            _authenticationService = authenticationService;
            _userDataService = userDataService;
            _networkService = networkService;
            _errorDialogService = errorDialogService;
            _navigationService = navigationService;
            _claimsService = claimsService;
            _dataTrackingService = dataTrackingService;
            _logOutService = logOutService;
            _configurationService = configurationService;
            _activityIndicatorService = activityIndicatorService;
        }

        //This is to get Command dynamically into xaml.
        public IAsyncCommand SignUpCommand { get; private set; }

        /// <summary>
        /// Set together with SignUpCommand on each GetAccessToken call that finds no account id,
        /// replacing any earlier pair. Both go to the introduction page as navigation parameters.
        /// </summary>
        public IAsyncCommand ContinueAsGuestCommand { get; private set; }
            

        public async Task<string> GetAccessToken(IUIContextProvider uiContextProvider, Func<Task> navigateToNextPage = null)
        {
            // Without a caller-supplied continuation, finishing the introduction flow just
            // navigates back.
            if (navigateToNextPage == null)
            {
                navigateToNextPage = async () => await _navigationService.GoBackAsync();
            }

            // Read once here, so the sign-up command, which runs later, uses the UI context
            // captured at request time.
            var uiParent = uiContextProvider.UIContext;

            var accountId = await _userDataService.GetAccountId();

            if (string.IsNullOrEmpty(accountId))
            {
                // The returned task stays pending until one of the two commands completes it, so
                // callers wait for the user's choice, not just for navigation.
                var taskCompletionSource = new TaskCompletionSource<string>();

                SignUpCommand = new AsyncCommand(async _ =>
                {
                    await _activityIndicatorService.ShowLoadingIndicator();

                    await LogDataTracking("SignUpButtonClicked");

                    var accessToken = await GetAccessTokenInteractively(uiParent);

                    // A failed or cancelled sign-up leaves the completion source unset, so the
                    // page stays open for another try or for guest mode.
                    if (!string.IsNullOrEmpty(accessToken))
                    {
                        await Task.WhenAll(
                            _configurationService.SetConfiguration<bool>(ConfigurationKeys.FirstLoginCompleted, true),
                             _configurationService.SetConfiguration<bool>(ConfigurationKeys.WellbeingIntroductionComplete, true),
                        LogDataTracking("SignUpSuccessful"));

                        await _activityIndicatorService.HideLoadingIndicator();

                        // Navigation finishes before the result is set, so the caller resumes only
                        // once the next page has been reached.
                        await navigateToNextPage();

                        taskCompletionSource.SetResult(accessToken);
                    }

                    await _activityIndicatorService.HideLoadingIndicator();
                });

                ContinueAsGuestCommand = new AsyncCommand(async _ =>
                {
                    await LogDataTracking("ContinueAsGuestButtonClicked");

                    _logger.LogInformation("User returning back without login, hence token would be empty");
                    // Unlike sign-up, guest mode sets only the introduction flag and leaves
                    // FirstLoginCompleted unchanged.
                    await _configurationService.SetConfiguration<bool>(ConfigurationKeys.WellbeingIntroductionComplete, true);

                    await navigateToNextPage();

                    // Guest mode returns an empty string, the same value the token methods give on
                    // failure.
                    taskCompletionSource.SetResult(string.Empty);
                });

                var parameter = new NavigationParameters();

                parameter.Add("SignUpCommand", SignUpCommand);

                parameter.Add("ContinueAsGuestCommand", ContinueAsGuestCommand);

                // This await only covers opening the page; the user's answer arrives through
                // taskCompletionSource.
                await _navigationService.NavigateAsync(Constants.IntroductionPageViewPath, parameter);

                return await taskCompletionSource.Task;
            }
            else
            {
                // A known account gets silent renewal with interactive fallback enabled.
                return await GetAccessTokenSilently(uiContextProvider, true);
            }
        }

        /// <summary>
        /// Records each event under the WellbeingLogin name, with the given field as its key and an
        /// empty value, e.g. SignUpButtonClicked.
        /// </summary>
        private async Task LogDataTracking(string dataTrackingField)
        {
            var dataTrackingEvent = new DataTrackingEvent("WellbeingLogin");
            dataTrackingEvent.Add(dataTrackingField, string.Empty);
            await _dataTrackingService.TrackEvent(dataTrackingEvent);
        }

        public async Task<string> GetAccessTokenInteractively(object uiParent)
        {
            try
            {
                // When offline, a false answer from the network dialog ends the attempt with an
                // empty token.
                if (!(await ShowNetworkErrorOnInternetNotConnected()))
                {
                    return string.Empty;
                }

                _logger.LogInformation("AuthorizationService:GetAccessTokenInteractively:Started");

                var authenticationResult = await _authenticationService.GetAuthenticationResult(uiParent);

                // A null result, or a result without a token, falls through to the final empty
                // return without showing a dialog.
                if (authenticationResult?.AccessToken != null)
                {
                    _logger.LogInformation("AuthorizationService:GetAccessTokenInteractively - token received");

                    // Saves the account id and the claims in parallel. A missing HomeAccountId
                    // saves null.
                    await Task.WhenAll(
                            _userDataService.SaveAccountId(authenticationResult.Account.HomeAccountId?.Identifier),
                            _claimsService.SaveClaims(authenticationResult.AccessToken));

                    return authenticationResult.AccessToken;
                }
            }
            catch (MsalClientException ex)
            {
                // Only user cancellation is handled explicitly. Other client errors also reach the
                // final empty return, but with no dialog.
                if (ex.ErrorCode == "authentication_canceled")
                {
                    _logger.LogInformation("Authentication cancelled by the user");
                    return string.Empty;
                }
            }
            catch (MsalServiceException ex)
            {
                // Service-side failures are only logged; the user sees no dialog.
                _logger.LogInformation(ex, ex.Message);
                _logger.LogError(ex, "Error in ADB2CComponent :  Authentication Service : GetAccessTokenInteractively");
            }
            catch (Exception e)
            {
                // Any other exception also shows the generic error dialog before returning empty.
                _logger.LogError(e, "Exception occurred in AuthorizationService:GetAccessToken");

                await _errorDialogService.ShowErrorDialog();
            }

            _logger.LogInformation("AuthorizationService:GetAccessTokenInteractively - did not receive valid token, hence returning empty string");
            return string.Empty;
        }

        public async Task<string> GetAccessTokenSilently(IUIContextProvider uiContextProvider, bool isInteractiveAuthenticationRequiredOnFailure = false)
        {
            var uiParent = uiContextProvider.UIContext;

            try
            {
                _logger.LogInformation($"AuthorizationService:GetAccessTokenSilently- isInteractiveAuthenticationRequiredOnFailure - {isInteractiveAuthenticationRequiredOnFailure}");

                // With fallback disabled, an offline device gets an empty token at once and never
                // sees a dialog.
                if (!_networkService.IsConnected && !isInteractiveAuthenticationRequiredOnFailure)
                {
                    _logger.LogInformation("AuthorizationService:GetAccessTokenSilently - internet not connected, and client has requested not to show any UI, hence returning empty token without showing any network error dialog");
                    return string.Empty;
                }

                // Reached when online, or when offline with fallback enabled; in the second case
                // the network dialog decides whether to go on.
                if (!(await ShowNetworkErrorOnInternetNotConnected()))
                {
                    return string.Empty;
                }

                var accountId = await _userDataService.GetAccountId();

                // Uses the account id saved by the interactive path, passed on as stored.
                var result = await _authenticationService.GetAuthenticationResultSilent(uiParent, accountId);

                if (result?.AccessToken != null)
                {
                    _logger.LogInformation("AuthorizationService:GetAccessTokenSilently - token receieved");
                    return result.AccessToken;
                }

                _logger.LogInformation("AuthorizationService:GetAccessTokenSilently - did not receive valid token silently, hence returning empty string");
                return string.Empty;
            }
            catch (MsalUiRequiredException ex)
            {
                // When the message contains this code, the user is logged out and
                // AccountDeletedInExternalDevice is set. The usual UI-required handling below
                // still runs.
                if (ex.Message.Contains("AADB2C90128"))
                {
                    await _logOutService.Logout();
                    await _configurationService.SetConfiguration<bool>(ConfigurationKeys.AccountDeletedInExternalDevice, true);
                }

                return await OnMsalUiRequiredExceptionAsync(ex, uiParent, isInteractiveAuthenticationRequiredOnFailure);
            }
            catch (Exception e)
            {
                _logger.LogInformation(e, e.Message);
                _logger.LogError(e, "Error in ADB2CComponent :  Authentication Service : GetAuthenticationResultSilent");

                // Only callers that allow fallback see the error dialog; for the rest, the failure
                // stays silent.
                if (isInteractiveAuthenticationRequiredOnFailure)
                {
                    await _errorDialogService.ShowErrorDialog();
                }
            }

            return string.Empty;
        }

        private async Task<string> OnMsalUiRequiredExceptionAsync(MsalUiRequiredException ex, object uiParent, bool isInteractiveAuthenticationRequiredOnFailure)
        {
            _logger.LogInformation(ex, "AuthorizationService:GetAccessTokenSilently - MsalUiRequiredEception exception occured");
            _logger.LogError(ex, ex.Message);

            // Without fallback, the caller gets an empty token. With fallback, the login UI opens
            // using the same UI parent.
            if (!isInteractiveAuthenticationRequiredOnFailure)
            {
                _logger.LogInformation("Client requested not to re-login if silent auth fails, hence returning empty token");
                return string.Empty;
            }

            _logger.LogInformation("Silent auth fails, hence trying to relogin interactively using login UI");

            return await GetAccessTokenInteractively(uiParent);
        }

        private async Task<bool> ShowNetworkErrorOnInternetNotConnected()
        {
            // Returns true at once when connected. Otherwise it returns the dialog's answer
            // without rechecking connectivity.
            var isNetworkWorking = _networkService.IsConnected;

            if (!isNetworkWorking)
            {
                isNetworkWorking = await _errorDialogService.ShowNetworkErrorDialog();
            }

            return isNetworkWorking;
        }
    }
}
