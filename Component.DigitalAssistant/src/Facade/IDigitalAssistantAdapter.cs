/*
 * Declares the host services the assistant component works through: settable delegate properties
 * for view, style and session updates, dialogs that answer by task result or by callback, typed
 * key-based configuration, localization, session ids, environment and backend-state persistence,
 * and view navigation.
 */
namespace Component.DigitalAssistant.Facade
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Component.Contracts.Models;
    using Component.DigitalAssistant.Models;
    using Component.DigitalAssistant.Wrapper.Model;

    public interface IDigitalAssistantAdapter
    {
        Action UpdateView { get; set; }

        Action<string> UpdateStyle { get; set; }

        Func<Task> ClearActiveSession { get; set; }

        /// <summary>
        /// Unlike CreateAlert, this returns nothing and reports the choice only through the int
        /// callback.
        /// </summary>
        void ShowActionAlert(List<string> actions, Action<int> callback, string title);

        Task<bool> CreateAlert(string message, string title = "", string acceptText = "", string cancelText = "");

        void ShowInputAlert(string message, Action<string> callBack, string title = "", string cancelText = "");

        Task ShowAutoTimeoutDialogAsync(string message, string title, string iconName, TimeSpan timeout);

        /// <summary>
        /// T is chosen per call, so reads and writes of one key need the same type to match.
        /// </summary>
        Task<T> GetConfiguration<T>(string key);

        Task SetConfiguration<T>(string key, T configuration);

        string GetLocalizedString(string localizationKey);

        void OpenUri(string requestedUri);

        void OpenVideo(Uri mediaWeblinkMediaLinkUri);

        string Language { get; }

        string GetSessionId();
        
        string ResetSessionId();

        Task SetCurrentEnvironment(Component.Contracts.Models.Environment environment);

        Task<Component.Contracts.Models.Environment> GetCurrentEnvironment();

        Task SaveChatbotBackendState(object backendState);

        Task<object> GetChatbotBackendState();
        
        Task LeaveChat();

        /// <summary>
        /// Extra arguments go in the params array, so callers may pass any number of them, or none,
        /// after the view and flag.
        /// </summary>
        Task ShowView(View view, bool removePreviousPageFromNavigationStack = false, params object[] parameters);

        Task NavigateBack();

        string GetFirmwareVersion();
    }
}
