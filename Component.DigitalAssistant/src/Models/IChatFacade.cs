/*
 * Declares chat operations: adding text, chips, video, image and a waiting animation, saving
 * settings, changing style, and querying context and streaming source. ProcessSolution has exactly
 * SaveSettings' parameter list and Task result, so a method matching one fits the other;
 * ReadoutComplete takes a ContextInformation.
 */
namespace Component.DigitalAssistant.Models
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Component.DigitalAssistant.Wrapper.Model;

    public interface IChatFacade
    {
        Task AddText(MessageDto messageDto);

        Task AddChip(SuggestionDto suggestion);

        Task<ContextInformation> GetHiContext();

        Task AddVideo(string title, string description, string videoUrl, string previewUrl);

        Task AddImage(string contentTitle, string description, string imageUrl);

        Task SaveSettings(ResponsePayload responsePayload, string title, string progressText, List<string> resultText, SolutionAction solutionAction);

        Task AddWaitingForBackendAnimation(SolutionAction solutionAction);

        Func<ResponsePayload, string, string, List<string>, SolutionAction, Task> ProcessSolution { get; set; }

        Func<ContextInformation, Task> ReadoutComplete { get; set; }

        Task ChangeStyle(string style);

        Task<StreamingSource> GetStreamingSource();
    }
}
