using System;
using Component.Contracts;
using Component.DigitalAssistant.Facade;

namespace Component.DigitalAssistant.Forms.Services
{
    /// <summary>
    /// When the assistant has no solution, a user connected with remote care (TeleCare) is offered
    /// to take the problem to the hearing care professional.
    /// </summary>
    public class NoSolutionHandler : INoSolutionHandler
    {
        private readonly IConfigurationService _configurationService;
        private readonly ILocalizationService _localizationService;
        private readonly IDigitalAssistantAdapter _adapter;

        public NoSolutionHandler(IConfigurationService configurationService, ILocalizationService localizationService, IDigitalAssistantAdapter adapter)
        {
            _configurationService = configurationService;
            _localizationService = localizationService;
            _adapter = adapter;
        }

        /// <summary>
        /// Hands the problem ("sound source -> sound attribute") over to the user for the remote
        /// care session.
        /// </summary>
        public Action<string> NoSolutionAction => problemStatement =>
            _adapter.CreateAlert(_localizationService.GetLocalizedString("DigitalAssistant_RemoteHelpInformation", problemStatement));

        /// <summary>
        /// The settings store completes at once, so the setting is read synchronously.
        /// </summary>
        public bool ShouldUseNoSolutionAction => _configurationService.GetConfiguration(ConfigurationKeys.ConnectWithTeleCare).Result;
    }
}
