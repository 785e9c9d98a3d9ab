using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using Component.DigitalAssistant.Facade;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Environment = Component.Contracts.Models.Environment;
using View = Component.DigitalAssistant.Facade.View;

namespace Component.DigitalAssistant.Forms.Services
{
    /// <summary>
    /// What the assistant asks of the app: alerts, settings, texts, navigation, the session id,
    /// the backend environment and the local backend state.
    /// </summary>
    public class DigitalAssistantAdapter : IDigitalAssistantAdapter
    {
        private const string Section = "DigitalAssistant";
        private const string ChatbotBackendStateKey = "ChatbotBackendState";

        private readonly IConfigurationService _configurationService;
        private readonly ILocalizationService _localizationService;
        private readonly INavigationService _navigationService;
        private readonly ICultureInfoService _cultureInfoService;
        private string _sessionId = Guid.NewGuid().ToString();

        public DigitalAssistantAdapter(IConfigurationService configurationService, ILocalizationService localizationService,
            INavigationService navigationService, ICultureInfoService cultureInfoService)
        {
            _configurationService = configurationService;
            _localizationService = localizationService;
            _navigationService = navigationService;
            _cultureInfoService = cultureInfoService;
        }

        public Action UpdateView { get; set; }

        public Action<string> UpdateStyle { get; set; }

        public Func<Task> ClearActiveSession { get; set; }

        public string Language => _cultureInfoService.GetCurrentCulture().TwoLetterISOLanguageName;

        private static Page MainPage => Application.Current.MainPage;

        /// <summary>
        /// The callback gets the index of the picked action; cancelling calls nothing.
        /// </summary>
        public void ShowActionAlert(List<string> actions, Action<int> callback, string title)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var picked = await MainPage.DisplayActionSheet(title, GetLocalizedString(LocalizationKeys.Cancel), null, actions.ToArray());
                var index = actions.IndexOf(picked);
                if (index >= 0)
                {
                    callback(index);
                }
            });
        }

        /// <summary>
        /// Without a cancel text the alert has one button and gives true.
        /// </summary>
        public async Task<bool> CreateAlert(string message, string title = "", string acceptText = "", string cancelText = "")
        {
            var accept = string.IsNullOrEmpty(acceptText) ? GetLocalizedString(LocalizationKeys.Ok) : acceptText;
            if (string.IsNullOrEmpty(cancelText))
            {
                await MainPage.DisplayAlert(title, message, accept);
                return true;
            }
            return await MainPage.DisplayAlert(title, message, accept, cancelText);
        }

        public void ShowInputAlert(string message, Action<string> callBack, string title = "", string cancelText = "")
        {
            Device.BeginInvokeOnMainThread(async () =>
                callBack(await MainPage.DisplayPromptAsync(title, message, cancel: string.IsNullOrEmpty(cancelText) ? GetLocalizedString(LocalizationKeys.Cancel) : cancelText)));
        }

        /// <summary>
        /// Shows the message on a popup that closes itself after the timeout.
        /// </summary>
        public async Task ShowAutoTimeoutDialogAsync(string message, string title, string iconName, TimeSpan timeout)
        {
            var dialog = new PopupPage
            {
                Content = new StackLayout
                {
                    Children = { new Image { Source = iconName }, new Label { Text = title }, new Label { Text = message } }
                }
            };
            await PopupNavigation.Instance.PushAsync(dialog);
            await Task.Delay(timeout);
            if (PopupNavigation.Instance.PopupStack.LastOrDefault() == dialog)
            {
                await PopupNavigation.Instance.PopAsync();
            }
        }

        /// <summary>
        /// A key with a "/" is the id of a typed setting (section/name); any other key is filed in
        /// the assistant's section.
        /// </summary>
        public Task<T> GetConfiguration<T>(string key) => _configurationService.GetConfiguration(ToConfigurationKey<T>(key));

        public Task SetConfiguration<T>(string key, T configuration) => _configurationService.SetConfiguration(ToConfigurationKey<T>(key), configuration);

        public string GetLocalizedString(string localizationKey) => _localizationService.GetLocalizedString(localizationKey);

        public void OpenUri(string requestedUri) => Device.OpenUri(new Uri(requestedUri));

        public void OpenVideo(Uri mediaWeblinkMediaLinkUri) => Device.OpenUri(mediaWeblinkMediaLinkUri);

        public string GetSessionId() => _sessionId;

        public string ResetSessionId() => _sessionId = Guid.NewGuid().ToString();

        public Task SetCurrentEnvironment(Environment environment) => _configurationService.SetConfiguration(GlobalConfigurationKeys.Environment, environment);

        public Task<Environment> GetCurrentEnvironment() => _configurationService.GetConfiguration(GlobalConfigurationKeys.Environment);

        public Task SaveChatbotBackendState(object backendState) => SetConfiguration(ChatbotBackendStateKey, backendState);

        public Task<object> GetChatbotBackendState() => GetConfiguration<object>(ChatbotBackendStateKey);

        public Task LeaveChat() => _navigationService.GoBackAsync();

        /// <summary>
        /// The assistant of this app shows only its consent: whether the user shares the chat's
        /// data with the hearing care professional.
        /// </summary>
        public async Task ShowView(View view, bool removePreviousPageFromNavigationStack = false, params object[] parameters)
        {
            if (view == View.Consent)
            {
                var consentGiven = await CreateAlert(GetLocalizedString("DigitalAssistant_ConsentQuestion"), GetLocalizedString(LocalizationKeys.Consent),
                    GetLocalizedString(LocalizationKeys.Ok), GetLocalizedString(LocalizationKeys.Cancel));
                await SetConfiguration(ConfigurationKeys.ShareDataWithHcpConsentGivenConfigurationKey, consentGiven);
            }
        }

        public Task NavigateBack() => _navigationService.GoBackAsync();

        /// <summary>
        /// The firmware of the hearing aids that connected last (null before any did: the graph
        /// request then sends the assistant's default, 0.0.0.0).
        /// </summary>
        public string GetFirmwareVersion() => GetConfiguration<string>(HearingSystemAdapter.FirmwareVersionKey).Result;

        private static ConfigurationKey<T> ToConfigurationKey<T>(string key)
        {
            var separator = key.IndexOf('/');
            return separator < 0 ? new ConfigurationKey<T>(Section, key) : new ConfigurationKey<T>(key.Substring(0, separator), key.Substring(separator + 1));
        }
    }
}
