using System;
using Component.Contracts;
using Component.Contracts.Models;
using Component.DigitalAssistant.Chat;
using Component.DigitalAssistant.Facade;
using Component.DigitalAssistant.Forms.Services;
using Component.DigitalAssistant.Forms.ViewModels;
using Component.DigitalAssistant.Forms.Views;
using Component.DigitalAssistant.Utils;
using Component.DigitalAssistant.Wrapper.Adapter;
using Component.HearingAidConnection.Abstractions;
using DRALADEX.DebugPages.Contracts;
using DRALADEX.DebugPages.Models;
using Microsoft.Extensions.DependencyInjection;
using RENBEVIA.Foundation.TaskExtension;

namespace Component.DigitalAssistant.Forms
{
    /// <summary>
    /// Registers the assistant with the app's side of it (the chat screen, the selected hearing
    /// aids) and the token providers for the assistant's scopes.
    /// </summary>
    public static class Startup
    {
        public const string DigitalAssistantPagePath = "/digitalassistant";

        public static void ConfigureServices(IServiceCollection services)
        {
            DigitalAssistant.Startup.ConfigureServices(services);
            services.AddSingleton<IDigitalAssistantAdapter, DigitalAssistantAdapter>();
            services.AddSingleton<HearingSystemAdapter>();
            services.AddSingleton<IHearingSystemAdapter>(provider => provider.GetRequiredService<HearingSystemAdapter>());
            // One screen model is the transcript for every chat page.
            services.AddSingleton<DigitalAssistantViewModel>();
            services.AddSingleton<IChatContentHandler>(provider => provider.GetRequiredService<DigitalAssistantViewModel>());
            services.AddSingleton<INoSolutionHandler, NoSolutionHandler>();
            services.AddSingleton<ILogAdapter, LogAdapter>();
            services.AddTransient<SignInTokenProvider>();
            services.AddTransient<DigitalAssistantPage>();
        }

        public static void Configure(IServiceProvider serviceProvider)
        {
            serviceProvider.GetRequiredService<IViewRepository>().Register<DigitalAssistantPage>(DigitalAssistantPagePath);
            var authenticationService = serviceProvider.GetRequiredService<IAuthenticationService>();
            authenticationService.RegisterTokenProvider<SignInTokenProvider>(AuthenticationScope.AudiologistMobile.ToString());
            authenticationService.RegisterTokenProvider<SignInTokenProvider>(AuthenticationScope.TeleCareAudiologistMobile.ToString());
            // Hearing aids that connect tell the assistant whether they are ready for it and what
            // they are.
            var hearingSystemAdapter = serviceProvider.GetRequiredService<HearingSystemAdapter>();
            serviceProvider.GetRequiredService<IConnectionStateProvider>().ConnectionStateChanged += (sender, args) =>
            {
                if (args.ConnectionState == ConnectionState.Connected)
                {
                    hearingSystemAdapter.IdentifyAsync(serviceProvider.GetRequiredService<IDigitalAssistantFacade>()).AsFireAndForget();
                }
            };
            // The debug menu opens the chat with the debug entries in its settings menu.
            var navigationService = serviceProvider.GetRequiredService<INavigationService>();
            serviceProvider.GetRequiredService<IDebugViewItemService>().RegisterDebugViewItem(DebugViewItem.From("Digital assistant", () =>
            {
                serviceProvider.GetRequiredService<DigitalAssistantViewModel>().IsDebugMode = true;
                navigationService.NavigateAsync(DigitalAssistantPagePath);
            }));
        }
    }
}
