/*
 * Declares the assistant's outward surface: setup and an awaitable initialization task, readiness
 * and onboarding queries, a read-only observable chat history, and an event carrying a bool for
 * locking UI interaction.
 */
namespace Component.DigitalAssistant.Facade
{
    using System;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using Component.DigitalAssistant.Chat;

    public interface IDigitalAssistantFacade
    {
        Task OpenSettingsActionSheet(bool isDebugMode);

        Task NavigatedTo();

        ReadOnlyObservableCollection<ChatElement> ChatElementsInHistory { get; }

        /// <summary>
        /// Because this is a Task property rather than a method, several callers can await the same
        /// pending work.
        /// </summary>
        Task WaitForInitilizationCompletionAsync { get; }

        Task InitializeHiConnection(bool isDaActiveInHi, Guid digitalAssistantId);

        Task<bool> IsReadyForDA();

        Task<bool> ShouldShowOnboarding();

        Task OnboardingFinished(bool isOnboardingFinished);

        event Action<bool> LockUiInteraction;

        Task RevertLastSelection();

        Task ClearActiveSession();
    }
}
