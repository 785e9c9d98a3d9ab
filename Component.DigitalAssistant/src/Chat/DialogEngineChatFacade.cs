/*
 * Connects dialog-engine output to the chat view and the hearing system. Chips, text, video and
 * image are each added the same way: the waiting message is removed, then the content is appended
 * through the chat content handler. Empty chips and empty text are dropped before anything
 * changes. GetHiContext resets the hearing program and reads context through the adapter, then
 * reports the result through ReadoutComplete. SaveSettings logs the request and hands it to
 * ProcessSolution, which must be assigned first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Component.DigitalAssistant.Models;
using Component.DigitalAssistant.Utils;
using Component.DigitalAssistant.Wrapper.Adapter;
using Component.DigitalAssistant.Wrapper.Model;

namespace Component.DigitalAssistant.Chat
{
    public class DialogEngineChatFacade : IChatFacade
    {
        /// <summary>
        /// Lottie file names used by AddWaitingForBackendAnimation; the reverse one is used for
        /// Undo actions.
        /// </summary>
        private const string LoadingLottieAnimation = "loading.json";
        private const string ReverseLoadingLottieAnimation = "loading_reverse.json";

        private readonly ILogAdapter _logger;
        private readonly IChatContentHandler _chatContentHandler;

        private readonly IHearingSystemAdapter _hearingSystemAdapter;

        public DialogEngineChatFacade(
            ILogAdapter logger,
            IChatContentHandler chatContentHandler,
            IHearingSystemAdapter hearingSystemAdapter)
        {
            _logger = logger;
            _chatContentHandler = chatContentHandler;
            _hearingSystemAdapter = hearingSystemAdapter;
        }

        /// <summary>
        /// SaveSettings awaits this callback with its arguments unchanged and does not check it for
        /// null, so it must be set before SaveSettings is called.
        /// </summary>
        public Func<ResponsePayload, string, string, List<string>, SolutionAction, Task> ProcessSolution { get; set; }

        /// <summary>
        /// Optional callback raised by GetHiContext with the context it read. It is skipped when
        /// null, and its task is not awaited.
        /// </summary>
        public Func<ContextInformation, Task> ReadoutComplete { get; set; }

        public async Task AddChip(SuggestionDto suggestion)
        {
            // A null suggestion or empty text returns without touching the chat, so any waiting
            // message stays shown.
            if (string.IsNullOrEmpty(suggestion?.Text))
            {
                return;
            }

            // The waiting message is cleared before each append. AddText, AddVideo and AddImage
            // use the same order.
            await _chatContentHandler.RemoveWaitingMessage();
            await _chatContentHandler.AppendDialogEngineUserInputSuggestionsToChat(suggestion);
        }

        public async Task AddText(MessageDto messageDto)
        {
            if (string.IsNullOrEmpty(messageDto?.DisplayText))
            {
                return;
            }

            await _chatContentHandler.RemoveWaitingMessage();
            await _chatContentHandler.AppendRemoteMessage(messageDto);
        }

        public async Task<ContextInformation> GetHiContext()
        {
            // Returns null instead of throwing when the device is disconnected, so callers must
            // handle a null context.
            if (!_hearingSystemAdapter.IsConnected)
            {
                _logger.DebugMessage("Hearing system not connected");
                return null;
            }

            // Resets the hearing program to default before reading, so the context is read with
            // the default program active.
            await _hearingSystemAdapter.ResetHearingProgramToDefault();

            ContextInformation _hiContext;
            using (new PerformanceLogger(_logger, "GetContextInformationAsync"))
            {
                _hiContext = await _hearingSystemAdapter.GetContextInformationAsync();
            }

            // Checked again after the reads because the device can disconnect or report an error
            // during them. The read context is then discarded and ReadoutComplete is not raised.
            if (!_hearingSystemAdapter.IsConnected || _hearingSystemAdapter.DidErrorOccurOnLastDeviceAccess)
            {
                return null;
            }

            ReadoutComplete?.Invoke(_hiContext);

            return _hiContext;
        }

        public async Task<StreamingSource> GetStreamingSource()
        {
            return await _hearingSystemAdapter.GetStreamingSource();
        }

        public async Task AddVideo(string title, string description, string videoUrl, string previewUrl)
        {
            await _chatContentHandler.RemoveWaitingMessage();
            await _chatContentHandler.AppendVideo(title, description, videoUrl, previewUrl);
        }

        public async Task AddImage(string contentTitle, string description, string imageUrl)
        {
            await _chatContentHandler.RemoveWaitingMessage();
            await _chatContentHandler.AppendImage(contentTitle, description, imageUrl);
        }

        public async Task AddWaitingForBackendAnimation(SolutionAction solutionAction)
        {
            // Only CyveZo shows a waiting animation; for any other company nothing is appended.
            if (_chatContentHandler.Company != Domain.Model.Company.CyveZo)
            {
                return;
            }

            // For example, Undo gives "loading_reverse.json", and any other action gives
            // "loading.json".
            var lottieAnimation = solutionAction == SolutionAction.Undo
                ? ReverseLoadingLottieAnimation
                : LoadingLottieAnimation;

            var animation = new AnimationChatElement {LottieAnimation = lottieAnimation};

            await _chatContentHandler.Append(animation);
        }

        public async Task ChangeStyle(string style)
        {
            await _chatContentHandler.ChangeStyle(style);
        }

        public async Task SaveSettings(
            ResponsePayload responsePayload,
            string title,
            string progressText,
            List<string> resultText,
            SolutionAction solutionAction)
        {
            // The payload is serialized to JSON only for this log line.
            _logger.DebugMessage("trying to apply settings " +
                                 $"SolutionAction: {solutionAction} " +
                                 $"ResponsePayload:{Newtonsoft.Json.JsonConvert.SerializeObject(responsePayload)}");

            await ProcessSolution.Invoke(responsePayload, title, progressText, resultText, solutionAction);
        }
    }
}
