using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;

namespace SELLATIX.Apps.Component.PairingIdSync.Services.WebViewNavigation
{
    /// <summary>
    /// The setup web app ends a task by navigating to ExitPath + the task's feature
    /// ("/app/complete/Arc", "/app/complete/finetuning", "/app/complete/complete-redo-loudness").
    /// The app takes the navigation over and sets the task's success flag, which the waiting
    /// FirstFitService call turns into its callback.
    /// </summary>
    public class WebViewExitUrlNavigationStrategy : IWebViewNavigationStrategy
    {
        public const string ExitPath = "/app/complete/";

        private static readonly IReadOnlyDictionary<string, ConfigurationKey<bool>> SuccessFlags = new Dictionary<string, ConfigurationKey<bool>>
        {
            { Constants.ArcDeviceFitting, ConfigurationKeys.IsWebConfigurationSuccess },
            { Constants.HiFineTuningFeature, ConfigurationKeys.IsFineTuningSuccess },
            { Constants.CompleteRedoLoudness, ConfigurationKeys.IsAdjustLoudnessSuccess },
        };

        private readonly IConfigurationService _configurationService;

        public WebViewExitUrlNavigationStrategy(IConfigurationService configurationService)
        {
            _configurationService = configurationService;
        }

        public bool CanNavigate(WebViewNavigationParameter parameter)
        {
            return Feature(parameter) != null;
        }

        public Task Navigate(WebViewNavigationParameter parameter)
        {
            parameter.Cancel = true;
            return _configurationService.SetConfiguration(SuccessFlags[Feature(parameter)], true);
        }

        private static string Feature(WebViewNavigationParameter parameter)
        {
            if (!Uri.TryCreate(parameter.Url, UriKind.Absolute, out var uri) || !uri.AbsolutePath.StartsWith(ExitPath))
            {
                return null;
            }
            var feature = uri.AbsolutePath.Substring(ExitPath.Length);
            return SuccessFlags.ContainsKey(feature) ? feature : null;
        }
    }
}
