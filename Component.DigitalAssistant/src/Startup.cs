using Component.DigitalAssistant.Chat;
using Component.DigitalAssistant.Facade;
using Component.DigitalAssistant.Models;
using Component.DigitalAssistant.Services;
using Component.DigitalAssistant.Utility;
using Component.DigitalAssistant.Wrapper.PayloadProcessing;
using Microsoft.Extensions.DependencyInjection;

namespace Component.DigitalAssistant
{
    /// <summary>
    /// Registers the assistant. The app registers what the assistant asks of it:
    /// IDigitalAssistantAdapter, IHearingSystemAdapter, IChatContentHandler, INoSolutionHandler,
    /// ILogAdapter, IDataTrackingService and IAuthenticationService.
    /// </summary>
    public static class Startup
    {
        public static void ConfigureServices(IServiceCollection services)
        {
            // Singletons: the facade installs its callbacks on the chat facade, the chat context
            // and the content handler, so every service must see the same instances.
            services.AddSingleton<IDigitalAssistantFacade, DigitalAssistantFacade>();
            services.AddSingleton<IChatFacade, DialogEngineChatFacade>();
            services.AddSingleton<DialogEngineService>();
            services.AddSingleton<PayloadProcessor>();
            services.AddSingleton<DigitalAssistantChatContext>();
            services.AddSingleton<IDigitalAssistantUsageTracker, DigitalAssistantUsageTracker>();
            // The backend clients take an HttpClient of the app's factory.
            services.AddHttpClient<IDialogGraphService, DialogGraphService>();
            services.AddHttpClient<ICloudPersistencyService, CloudPersistencyService>();
            services.AddHttpClient<MlBackendService>();
        }
    }
}
