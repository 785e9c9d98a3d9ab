/*
 * Runs the digital assistant chat. It builds a dialog root node from a freshly fetched or cached
 * graph, drives each conversation turn, and applies solutions that change hearing instrument
 * settings. The constructor registers callbacks on the chat content handler, the dialog engine
 * chat facade and the adapter, so user selections, undo, solutions, readout completion and session
 * clearing all come back into this class. NavigatedTo starts a tracked session, waits for any
 * welcome still running, and welcomes the user if no conversation has started. Every turn runs
 * inside TryConversation. The chat context and the conversation state machine are shared state,
 * and both are reset together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using Component.DigitalAssistant.Chat;
using Component.DigitalAssistant.Chat.Enums;
using Component.DigitalAssistant.Config;
using Component.DigitalAssistant.Models;
using Component.DigitalAssistant.Services;
using Component.DigitalAssistant.Utility;
using Component.DigitalAssistant.Utils;
using Component.DigitalAssistant.Wrapper.Adapter;
using Component.DigitalAssistant.Wrapper.Model;
using Component.DigitalAssistant.Wrapper.PayloadProcessing;

namespace Component.DigitalAssistant.Facade
{
    public class DigitalAssistantFacade : IDigitalAssistantFacade
    {
        /// <summary>
        /// Raised with true before a turn and with false after it, so the UI can block input while
        /// nodes are processing.
        /// </summary>
        public event Action<bool> LockUiInteraction;

        private readonly IDigitalAssistantAdapter _digitalAssistantAdapter;
        private readonly PayloadProcessor _payloadProcessor;
        private readonly IHearingSystemAdapter _hearingSystemAdapter;
        private readonly IChatContentHandler _chatContentHandler;
        private readonly ILogAdapter _logAdapter;
        private readonly DigitalAssistantChatContext _context;
        private readonly DialogEngineService _dialogEngineService;
        private readonly IDialogGraphService _dialogGraphService;
        private readonly ICloudPersistencyService _cloudPersistencyService;
        private readonly IChatFacade _dialogEngineChatFacade;
        private readonly INoSolutionHandler _noSolutionHandler;
        private readonly IDataTrackingService _dataTrackingService;
        private readonly IDigitalAssistantUsageTracker _digitalAssistantUsageTracker;
        /// <summary>
        /// Gates the welcome through HasConversationNotYetStarted and is marked started once the
        /// root node has processed. RestartConversation and ClearActiveSession reset it together
        /// with the context.
        /// </summary>
        private readonly DigitalAssistantConversationStateMachine _conversationState = DigitalAssistantConversationStateMachine.FromInitialState();

        /// <summary>
        /// Set only by InitializeDialogEngineService. When neither a fetched nor a cached graph
        /// exists it keeps its earlier value. On a first welcome that value is null, and the
        /// resulting exception is caught by TryConversation, which shows the error message.
        /// </summary>
        private DigitalAssistantNode _dialogRoot;
        /// <summary>
        /// Recreated for each welcome and completed once that welcome ends; see
        /// UpdateInitilizationCompletetionStatus.
        /// </summary>
        private TaskCompletionSource<bool> _initilizationTaskcompletionToken;
        private const string SettingsChangedImageSource = "SettingsChanged.svg";
        private const string SettingsRevertedImageSource = "SettingsReverted.svg";
        /// <summary>
        /// Rebuilt on every OpenSettingsActionSheet, so the revert entry reflects the settings
        /// stored at that moment.
        /// </summary>
        protected SettingsMenu SettingsMenu;
        /// <summary>
        /// Configuration key for whether the connected hearing instrument can use the assistant;
        /// written by InitializeHiConnection.
        /// </summary>
        public const string ConnectedHiReadyForDigitalAssistant = "ConnectedHiReadyForDigitalAssistant";
        /// <summary>
        /// Configuration key for the flag that records whether onboarding was already shown.
        /// </summary>
        public const string OnBoardingFeatureShown = "OnBoardingFeatureShown";
        /// <summary>
        /// Starts as a completed task, so the first NavigatedTo does not block. While a welcome
        /// runs it holds that welcome's pending task.
        /// </summary>
        public Task WaitForInitilizationCompletionAsync { get; private set; } = Task.CompletedTask;

        public DigitalAssistantFacade(IDigitalAssistantAdapter digitalAssistantAdapter,
            PayloadProcessor payloadProcessor,
            IHearingSystemAdapter hearingSystemAdapter,
            IChatContentHandler chatContentHandler,
            ILogAdapter logAdapter,
            IDigitalAssistantUsageTracker usageTracker,
            DialogEngineService dialogEngineService,
            IDialogGraphService dialogGraphService,
            ICloudPersistencyService cloudPersistencyService,
            IChatFacade dialogEngineChatFacade,
            INoSolutionHandler noSolutionHandler,
            IDataTrackingService dataTrackingService,
            DigitalAssistantChatContext chatContext
        )
        {
            _digitalAssistantAdapter = digitalAssistantAdapter;
            _chatContentHandler = chatContentHandler;
            _dialogEngineService = dialogEngineService;
            _dialogGraphService = dialogGraphService;
            _cloudPersistencyService = cloudPersistencyService;
            _hearingSystemAdapter = hearingSystemAdapter;
            _logAdapter = logAdapter;
            _payloadProcessor = payloadProcessor;
            _digitalAssistantUsageTracker = usageTracker;
            _context = chatContext;
            // Must run after _context is assigned, because it binds the context's callbacks to
            // this instance's state machine and adapter.
            InitializeChatContext();

            // User choices and undo clicks in the chat are routed back to this facade through
            // these delegates.
            _chatContentHandler.ProcessUserSelection = ProcessUserSuggestionSelection;
            _chatContentHandler.RevertUserSelection = RevertLastSelection;
            _chatContentHandler.LastMessageWasFinal = true;
            _dialogEngineChatFacade = dialogEngineChatFacade;
            _noSolutionHandler = noSolutionHandler;
            _dataTrackingService = dataTrackingService;
            // The dialog engine calls back here when a solution node fires and when a readout
            // completes, which is when the original settings get captured.
            _dialogEngineChatFacade.ProcessSolution = ProcessSolution;
            _dialogEngineChatFacade.ReadoutComplete = StoreOriginalHiSettingsIfNeeded;
            _digitalAssistantAdapter.ClearActiveSession = ClearActiveSession;
        }

        public async Task OpenSettingsActionSheet(bool isDebugMode)
        {
            // Building the menu reads stored original fitting settings to decide whether to add
            // the revert entry.
            SettingsMenu = await GetSettingsMenuItem(isDebugMode);
            SettingsMenu.OpenSettingsActionSheet();
        }

        public async Task NavigatedTo()
        {
            // A new id for each navigation. Later tracking events in this session (see
            // InvokeDataCollectionForUserInteraction) carry the same id.
            _context.ChatSessionId = Guid.NewGuid();

            await _dataTrackingService.TrackEvent(new DataTrackingEvent("DigitalAssistant")
                .Add(DataTrackingFieldNames.DigitalAssistantStarted, true)
                .Add(DataTrackingFieldNames.DigitalAssistantChatSessionId, _context.ChatSessionId.ToString()));


            // If a welcome is already in progress, this waits for it, so a second navigation does
            // not start another welcome on top of it.
            await WaitForInitilizationCompletionAsync;

            if (_conversationState.HasConversationNotYetStarted())
            {
                await WelcomeUser();
            }
        }

        private async Task WelcomeUser()
        {
            // Makes later NavigatedTo calls wait until this welcome has finished; the status is
            // reset and the UI unlocked after TryConversation, even if the conversation failed,
            // because TryConversation catches every exception.
            UpdateInitilizationCompletetionStatus(true);

            await TryConversation(async () =>
            {
                await _chatContentHandler.AppendEnvironmentInfo();
                await _chatContentHandler.AppendWaitingMessage();
                await InitializeDialogEngineService();
                await _dialogRoot.Process(_context);
                _conversationState.ConversationJustStarted();
            });
            LockUiInteraction?.Invoke(false);

            UpdateInitilizationCompletetionStatus(false);
        }

        public System.Collections.ObjectModel.ReadOnlyObservableCollection<ChatElement> ChatElementsInHistory => _chatContentHandler.ChatElementsInHistory;

        public async Task InitializeHiConnection(bool isDaActiveInHi, Guid digitalAssistantId)
        {
            // Example: when the assistant is active but the id is Guid.Empty, false is stored.
            var isReadyForDigitalAssistant = isDaActiveInHi && digitalAssistantId != Guid.Empty;
            await _digitalAssistantAdapter.SetConfiguration(ConnectedHiReadyForDigitalAssistant, isReadyForDigitalAssistant);
        }

        public async Task<bool> IsReadyForDA()
        {
            return await _digitalAssistantAdapter.GetConfiguration<bool>(ConnectedHiReadyForDigitalAssistant);
        }

        public async Task<bool> ShouldShowOnboarding()
        {
            var onBoardingFeatureShown = await _digitalAssistantAdapter.GetConfiguration<bool>(OnBoardingFeatureShown);
            // Onboarding is offered only when the instrument is ready and the shown flag is still
            // false.
            return await IsReadyForDA() && !onBoardingFeatureShown;
        }

        public async Task OnboardingFinished(bool isOnboardingFinished)
        {
            await _digitalAssistantAdapter.SetConfiguration(OnBoardingFeatureShown, isOnboardingFinished);
        }

        /// <summary>
        /// Assembles the graph request from the stored instrument type URIs, the cached ETag, the
        /// app version (null when no context information is returned), the language and the
        /// firmware version.
        /// </summary>
        private async Task<DialogGraphRequestModel> GetDialogGraphRequestInfo()
        {
            var rightHiTypeUri = await _digitalAssistantAdapter.GetConfiguration<string>("RightHiTypeUri");
            var leftHiTypeUri = await _digitalAssistantAdapter.GetConfiguration<string>("LeftHiTypeUri");
            var oldETagTask = await _digitalAssistantAdapter.GetConfiguration<string>("DialogEngineETag");
            var appContextInformation = await _hearingSystemAdapter.GetAppContextInformationAsync();

            var dialogGraphRequestModel = new DialogGraphRequestModel
            {
                Language = _digitalAssistantAdapter.Language,
                AppVersion = appContextInformation?.AppVersion,
                LeftHiTypeUri = leftHiTypeUri,
                RightHiTypeUri = rightHiTypeUri,
                Etag = oldETagTask,
                HAFirmwareVersion = _digitalAssistantAdapter.GetFirmwareVersion()
            };
            if (dialogGraphRequestModel.IsHiDataUnAvailable())
            {
                // Without instrument data the cached ETag is not sent, so the request is not tied
                // to the cached graph.
                dialogGraphRequestModel.Etag = "";
            }

            return dialogGraphRequestModel;
        }

        private async Task InitializeDialogEngineService()
        {
            // Chosen before the fetch, because it depends only on the usage tracker.
            var startingNode = await GetStartingNode();
            if (_chatContentHandler.UserSelectedChatElement != null)
            {
                // The earlier selection cannot be undone once a new root replaces the graph it
                // belonged to.
                _chatContentHandler.UserSelectedChatElement.CanRevert = false;
            }

            // The cached graph and texts are read first so they can serve as a fallback when the
            // fetch returns no graph.
            var oldGraph = await _digitalAssistantAdapter.GetConfiguration<List<NodeSource>>("DialogEngineGraph");
            var standardNodeTexts = await _digitalAssistantAdapter.GetConfiguration<StandardNodeTexts>("StandardNodeTexts");
            var dialogGraphRequestModel = await GetDialogGraphRequestInfo();
            var graphInfoFromPipeline = await _dialogGraphService.GetGraph(dialogGraphRequestModel, fullGraph: true);
            // Without device data the graph is used only for this session: it is not cached, usage
            // is not tracked, and it always starts at DialogStart, skipping the introduction. When
            // no graph came, the cached one is used as below.
            if (dialogGraphRequestModel.IsHiDataUnAvailable() && graphInfoFromPipeline?.Graph != null)
            {
                var backupNodeFactory = new NodeFactory(_dialogEngineChatFacade, _chatContentHandler, graphInfoFromPipeline.StandardNodeTexts, _logAdapter, _noSolutionHandler, _dataTrackingService);
                var root = await _dialogEngineService.CreateDialogRoot(backupNodeFactory, graphInfoFromPipeline.Graph, "DialogStart");
                _dialogRoot = root;
                return;
            }
            if (graphInfoFromPipeline?.Graph != null)
            {
                // A fresh graph replaces the cached ETag, graph and texts, so later sessions can
                // fall back to it.
                _digitalAssistantAdapter.SetConfiguration("DialogEngineETag", graphInfoFromPipeline.ETag);
                _digitalAssistantAdapter.SetConfiguration("DialogEngineGraph", graphInfoFromPipeline.Graph);
                _digitalAssistantAdapter.SetConfiguration("StandardNodeTexts", graphInfoFromPipeline.StandardNodeTexts);
                var nodeFactory = new NodeFactory(_dialogEngineChatFacade, _chatContentHandler, graphInfoFromPipeline.StandardNodeTexts, _logAdapter, _noSolutionHandler, _dataTrackingService);
                var root = await _dialogEngineService.CreateDialogRoot(nodeFactory, graphInfoFromPipeline.Graph, startingNode);
                _dialogRoot = root;
                // Usage is tracked after the root is built. The next GetStartingNode call within
                // 14 days then returns DialogStart.
                _digitalAssistantUsageTracker.TrackUsage();
            }
            else if (oldGraph != null)
            {
                // Fallback path: the cached graph is paired with the cached standard texts, not
                // with texts from the failed fetch.
                var nodeFactory = new NodeFactory(_dialogEngineChatFacade, _chatContentHandler, standardNodeTexts, _logAdapter, _noSolutionHandler, _dataTrackingService);
                var root = await _dialogEngineService.CreateDialogRoot(nodeFactory, oldGraph, startingNode);
                _dialogRoot = root;
                _digitalAssistantUsageTracker.TrackUsage();
            }
        }

        /// <summary>
        /// Example: if the tracker reports use within the last 14 days, the dialog opens at
        /// DialogStart; otherwise it opens at Introduction.
        /// </summary>
        private async Task<string> GetStartingNode()
        {
            if (await _digitalAssistantUsageTracker.WasUsedWithin(TimeSpan.FromDays(14)))
            {
                return "DialogStart";
            }
            return "Introduction";
        }

        /// <summary>
        /// Rerun after every _context.Reset() call so the context's callbacks again point at this
        /// facade's state machine and adapter.
        /// </summary>
        private void InitializeChatContext()
        {
            _context.MarkEndOfConversation = () => _conversationState.DeclareEndOfConversation();
            // Leaving marks the conversation as completely ended before the adapter leaves the
            // chat.
            _context.LeaveChat = async () =>
            {
                _conversationState.EndConversationCompletely();
                await _digitalAssistantAdapter.LeaveChat();
            };
            _context.RestartConversation = async () => await RestartConversation();
        }

        /// <summary>
        /// Resets the state machine and context, rebinds the callbacks and locks the UI. It then
        /// runs NavigatedTo, which creates a new session id and welcomes again if the reset state
        /// machine reports that no conversation has started. When clearHistory is false, the chat
        /// history is kept.
        /// </summary>
        private async Task RestartConversation(bool clearHistory = true)
        {
            if (clearHistory)
            {
                await _chatContentHandler.ClearActiveSession();
            }
            _conversationState.Reset();
            _context.Reset();
            InitializeChatContext();
            LockUiInteraction?.Invoke(true);
            await NavigatedTo();
        }

        private async Task<SettingsMenu> GetSettingsMenuItem(bool isDebugMode = false)
        {
            var menuEntryFactory = new MenuEntryFactory(_digitalAssistantAdapter, _hearingSystemAdapter, _digitalAssistantUsageTracker, _dataTrackingService, _chatContentHandler, _logAdapter);
            SettingsMenuOptions debugOptions = isDebugMode ? SettingsMenuOptions.AddDebugEntries : SettingsMenuOptions.None;
            SettingsMenuOptions settingsChanged = await ShouldAddRevertSettingsMenu() ? SettingsMenuOptions.AddRevertEntry : SettingsMenuOptions.None;
            // The options are flags. Example: debug mode together with stored original settings
            // gives AddDebugEntries | AddRevertEntry, and neither condition gives None.
            SettingsMenuOptions settingsOptions = debugOptions | settingsChanged;
            return new SettingsMenu(
                _digitalAssistantAdapter,
                menuEntryFactory,
                () => RestartConversation(true),
                settingsOptions);
        }

        private async Task<bool> ShouldAddRevertSettingsMenu()
        {
            var originalFittingSettings = await _digitalAssistantAdapter.GetConfiguration<Dictionary<string, OriginalFittingSetting>>("originalFittingSettings");
            // Any stored dictionary counts, even an empty one.
            return originalFittingSettings != null;
        }

        /// <summary>
        /// Each turn locks the UI, gets a fresh adapter session id and stores it under "Session".
        /// It then loads the backend state, from the adapter first and from the cloud if the
        /// adapter returns null, before running the conversation. The UI is not unlocked here, so
        /// callers do that afterwards.
        /// </summary>
        private async Task TryConversation(Func<Task> conversation)
        {
            try
            {
                LockUiInteraction?.Invoke(true);
                _digitalAssistantAdapter.ResetSessionId();
                _context.ContextState["Session"] = _digitalAssistantAdapter.GetSessionId();
                _context.BackendState = await _digitalAssistantAdapter.GetChatbotBackendState() ??
                                           await RetrieveBackendStateFromCloud();
                await conversation();
            }
            catch (Exception ex)
            {
                try
                {
                    // The exception is logged, the waiting indicator is removed and an error
                    // message is shown. A failure while showing the message is caught too, so no
                    // exception leaves this method.
                    _logAdapter.Exception(ex);
                    await _chatContentHandler.RemoveWaitingMessage();
                    await _chatContentHandler.ProcessException();
                }
                catch (Exception e)
                {
                    _logAdapter.Error("Failed to display 'Try later' message");
                    _logAdapter.Exception(e);
                }
            }
        }

        private async Task ProcessSolution(ResponsePayload responsePayload, string processingTitle, string processingText, List<string> processedTexts, SolutionAction solutionAction)
        {
            var imageSource = string.Empty;
            var standardNodeTexts = await _digitalAssistantAdapter.GetConfiguration<StandardNodeTexts>("StandardNodeTexts");
            // The image is left empty when the first processed text equals the "undo, no further
            // solution" text. Both being null also counts as equal. Otherwise Undo shows the
            // reverted image and any other action shows the changed image.
            if (standardNodeTexts?.UndoSettingsNoFurtherSolution != processedTexts?.FirstOrDefault())
            {
                imageSource = solutionAction == SolutionAction.Undo ? SettingsRevertedImageSource : SettingsChangedImageSource;
            }

            // Appended in its in-progress state and switched to finished only after the payload
            // has been applied.
            var programmingChatElement = new ProgrammingChatElement(ChatElementSource.Remote)
            {
                ProgrammingInProgress = true,
                Title = processingTitle,
                Message = processingText,
                SolutionAction = solutionAction,
                ImageSource = imageSource
            };

            await _chatContentHandler.RemoveWaitingMessage();
            await _chatContentHandler.Append(programmingChatElement);
            _logAdapter.DebugMessage("[DA] starting payload processing");
            UpdateView();
            // The payload is applied first. After that the first-time flag is reset if needed and
            // the backend state is saved to the cloud.
            await _payloadProcessor.ProcessResponsePayload(responsePayload);
            await ResetWasDaChangedIfRequiredAsync(solutionAction);
            await StoreBackendStateInCloud(responsePayload.BackendState);

            // The element is shown in the chat view, so its final state is set on the UI thread,
            // with a random one of the processed texts as its message.
            await _chatContentHandler.ExecuteOnUiThread(() =>
            {
                programmingChatElement.ProgrammingInProgress = false;
                programmingChatElement.Message = processedTexts.RandomOrDefault();
            });
        }

        private async Task ResetWasDaChangedIfRequiredAsync(SolutionAction solutionAction)
        {
            var isActionUndo = solutionAction == SolutionAction.Undo;
            // Only for Undo actions. The flag is read only when the action is Undo.
            var isDaSettingsChangedForFirstTime = isActionUndo && await _digitalAssistantAdapter.GetConfiguration<bool>(Constants.ConfigurationKeys.IsDaSettingsChangedForTheFirstTime);
            if (isDaSettingsChangedForFirstTime)
            {
                // Clears the flag on the instrument first and then the local configuration flag.
                await _hearingSystemAdapter.ResetDigitalAssistantWasChangedAsync();
                await _digitalAssistantAdapter.SetConfiguration(Constants.ConfigurationKeys.IsDaSettingsChangedForTheFirstTime, false);
            }
        }

        /// <summary>
        /// Captures the settings to revert to for the current assistant id. The legacy single-entry
        /// key takes priority when its FittingId matches. Otherwise, on first use, the current
        /// actor settings are captured. If neither case applies, the merged dictionary is still
        /// stored when it already has an entry for this id.
        /// </summary>
        private async Task StoreOriginalHiSettingsIfNeeded(ContextInformation contextInformation)
        {
            var digitalAssistantGuid = contextInformation.HiSettingsContext.DigitalAssistantStatus.DigitalAssistantGUID;

            var legacyOriginalFittingSetting = await _digitalAssistantAdapter.GetConfiguration<OriginalFittingSetting>("originalFittingSetting");
            var originalFittingSettings = await RetrieveOriginalFittingSettings(_digitalAssistantAdapter, digitalAssistantGuid);
            if (legacyOriginalFittingSetting != null && digitalAssistantGuid == legacyOriginalFittingSetting.FittingId)
            {
                _logAdapter.DebugMessage("applying original hi settings of first fit");
                // The legacy entry overwrites any entry for this id loaded from local
                // configuration or the cloud.
                originalFittingSettings[digitalAssistantGuid] = legacyOriginalFittingSetting;
            }
            else if (IsDigitalAssistantUsedForTheFirstTime(contextInformation))
            {
                _logAdapter.DebugMessage("DA-RevertSettings: Store Configuration. Flag is false");
                // A snapshot of the instrument's actor settings, taken before the assistant
                // changes anything.
                var firstFitting = OriginalFittingSetting.CreateFromActorSettings(contextInformation.HiSettingsContext.ActorSettings, digitalAssistantGuid);
                _logAdapter.DebugMessage("storing original hi settings of first fit");
                originalFittingSettings[digitalAssistantGuid] = firstFitting;
            }

            await StoreOriginalFittingSettings(originalFittingSettings, digitalAssistantGuid);
        }

        /// <summary>
        /// Stores nothing when there is no entry for this id (neither branch added one and the
        /// cloud has none).
        /// </summary>
        private async Task StoreOriginalFittingSettings(Dictionary<string, OriginalFittingSetting> originalFittingSettings, string digitalAssistantGuid)
        {
            if (!originalFittingSettings.TryGetValue(digitalAssistantGuid, out var originalFittingSetting))
            {
                return;
            }
            // Saved to the cloud for this id, and the whole dictionary is saved locally.
            await _cloudPersistencyService.StoreOriginalFittingSetting(digitalAssistantGuid, originalFittingSetting);
            await _digitalAssistantAdapter.SetConfiguration("originalFittingSettings", originalFittingSettings);
        }

        private async Task<Dictionary<string, OriginalFittingSetting>> RetrieveOriginalFittingSettings(IDigitalAssistantAdapter digitalAssistantAdapter, string digitalAssistantGuid)
        {
            // Starts from the locally stored dictionary, or from an empty one when nothing is
            // stored. A cloud entry for this id replaces the local one.
            var originalFittingSettings = await digitalAssistantAdapter.GetConfiguration<Dictionary<string, OriginalFittingSetting>>("originalFittingSettings") ?? new Dictionary<string, OriginalFittingSetting>();
            var originalFittingSetting = await _cloudPersistencyService.GetOriginalFittingSetting(digitalAssistantGuid);
            if (originalFittingSetting != null)
            {
                originalFittingSettings[digitalAssistantGuid] = originalFittingSetting;
            }

            return originalFittingSettings;
        }

        private async Task StoreBackendStateInCloud(object backendState)
        {
            // Without an assistant id nothing is saved.
            var digitalAssistantGuid = await GetDigitalAssistantGuid();
            if (digitalAssistantGuid != null)
            {
                await _cloudPersistencyService.StoreChatbotBackendState(digitalAssistantGuid, backendState);
            }
        }

        private async Task<object> RetrieveBackendStateFromCloud()
        {
            var digitalAssistantGuid = await GetDigitalAssistantGuid();
            if (digitalAssistantGuid != null)
            {
                return await _cloudPersistencyService.GetChatbotBackendState(digitalAssistantGuid);
            }
            // Null here makes TryConversation leave the backend state null.
            return null;
        }

        private async Task<string> GetDigitalAssistantGuid()
        {
            return await _hearingSystemAdapter.GetDigitalAssistantGuidAsync();
        }

        private static bool IsDigitalAssistantUsedForTheFirstTime(ContextInformation contextInformation)
        {
            // First use means the instrument reports its settings as explicitly unchanged and
            // actor settings exist. A null anywhere in the chain makes the comparison false.
            return contextInformation.HiSettingsContext?.DigitalAssistantStatus?.DigitalAssistantSettingsChanged == false && contextInformation.HiSettingsContext?.ActorSettings != null;
        }

        public async Task RevertLastSelection()
        {
            // The node that gets re-run. Without one, undo does nothing.
            var nextNode = _context.PreviousAutoProcessedSingleSelectionNode;
            if (nextNode == null)
            {
                return;
            }

            HandleUndoForAudioStreaming(nextNode);

            LockUiInteraction?.Invoke(true);
            // Removes the chat elements back to the node being re-run, then shows the waiting
            // indicator.
            await _chatContentHandler.ClearChatElementsUponRevertAction(nextNode);
            await _chatContentHandler.AppendWaitingMessage();
            if (!string.IsNullOrWhiteSpace(nextNode.Name) && nextNode.Name.Equals("WhatElse"))
            {
                // Returning to WhatElse switches the chat style back to the main style.
                await _dialogEngineChatFacade.ChangeStyle("mainStyle");
            }
            await TryConversation(async () =>
            {
                // Cleared before the node runs, as in ProcessUserSuggestionSelection.
                ChatContext.IsQuestionNodeSet = false;
                // Read before Process runs, so tracking reports the node the undo was clicked on.
                var nodeOntoWhichUndoIconIsClicked = _context.PreviousNode;
                await nextNode.Process(_context);
                InvokeDataCollectionForUserInteraction(nodeOntoWhichUndoIconIsClicked, isUndoLastSelection: true);
            });

            LockUiInteraction?.Invoke(false);
        }

        private void HandleUndoForAudioStreaming(DigitalAssistantNode nextNode)
        {
            // A streaming source stored by a later step is dropped when any child of the re-run
            // node is an audio streaming node.
            if (nextNode.Children.Any(x => x.AudioStreamingNode) && _context.ContextState.ContainsKey("StreamingSource"))
            {
                _context.ContextState.Remove("StreamingSource");
            }
        }

        /// <summary>
        /// Registered on the adapter. It does the same reset as RestartConversation, but it does
        /// not lock the UI or welcome the user again.
        /// </summary>
        public async Task ClearActiveSession()
        {
            await _chatContentHandler.ClearActiveSession();
            _conversationState.Reset();
            _context.Reset();
            InitializeChatContext();
        }

        /// <summary>
        /// With true, a new completion source is created and its task is published for NavigatedTo
        /// to await. With false, that source is completed; TrySetResult does not throw if it has
        /// already completed.
        /// </summary>
        private void UpdateInitilizationCompletetionStatus(bool inProgress)
        {
            if (inProgress)
            {
                _initilizationTaskcompletionToken = new TaskCompletionSource<bool>();
                WaitForInitilizationCompletionAsync = _initilizationTaskcompletionToken.Task;
            }
            else
            {
                _initilizationTaskcompletionToken.TrySetResult(true);
            }
        }

        private void UpdateView()
        {
            _digitalAssistantAdapter.UpdateView?.Invoke();
        }

        private void HandleUndoOptionForSelectedText(RevertibleChatElement element)
        {
            if (CanEnableUndoOption())
            {
                element.CanRevert = true;
            }
        }

        private bool CanEnableUndoOption()
        {
            // Undo needs a current node, a previous node and a node to re-run.
            if (_context.CurrentNode == null || _context.PreviousNode == null || _context.PreviousAutoProcessedSingleSelectionNode == null)
            {
                return false;
            }

            // Example: if the current node is Solution or LeaveChat, undo is off.
            if (_context.CurrentNode.Name?.Equals("Solution") == true || _context.CurrentNode.Name?.Equals("LeaveChat") == true)
            {
                return false;
            }

            if (_context.PreviousNode.Name?.Equals("Solution") == true)
            {
                return false;
            }

            // Undo is also off when the node to re-run is a Solution node or its name contains
            // CallMLBackend.
            if (_context.PreviousAutoProcessedSingleSelectionNode.Name?.Equals("Solution") == true ||
                _context.PreviousAutoProcessedSingleSelectionNode.Name?.Contains("CallMLBackend") == true)
            {
                return false;
            }

            // Undo is off when the current node's state holds the exceptionStyle value.
            if (_context.CurrentNode.State.ContainsValue("exceptionStyle"))
            {
                return false;
            }

            return true;
        }

        private async Task ProcessUserSuggestionSelection(string selectedSuggestion)
        {
            LockUiInteraction?.Invoke(true);
            DigitalAssistantNode nextNode = null;
            await TryConversation(async () =>
            {
                // Matching is an exact comparison with the children's SelectionText. If no child
                // matches, nothing is processed, but the UI is still locked and unlocked.
                nextNode = _context.CurrentNode.Children.FirstOrDefault(c => c.SelectionText == selectedSuggestion);

                if (nextNode != null)
                {
                    await _chatContentHandler.AppendWaitingMessage();
                    ChatContext.IsQuestionNodeSet = false;
                    await nextNode.Process(_context);
                    InvokeDataCollectionForUserInteraction(nextNode);
                }
            });
            // After the turn, the selected element becomes revertible only if CanEnableUndoOption
            // allows it for the new context.
            if (_chatContentHandler.UserSelectedChatElement != null)
            {
                HandleUndoOptionForSelectedText(_chatContentHandler.UserSelectedChatElement);
            }
            LockUiInteraction?.Invoke(false);
        }

        private async Task InvokeDataCollectionForUserInteraction(DigitalAssistantNode node, bool isUndoLastSelection = false)
        {
            // Runs only when the chat handler allows data collection.
            if (await _chatContentHandler.CanSendDataCollection())
            {
                var dataTrackingEvent = new DataTrackingEvent("DigitalAssistant");

                if (isUndoLastSelection)
                {
                    dataTrackingEvent.Add(DataTrackingFieldNames.DigitalAssistantUserSelection, "UndoLastSelection");
                    // An undo records both the marker "UndoLastSelection" and the node it was
                    // clicked on. A node without a name is recorded as "DialogStart".
                    dataTrackingEvent.Add(DataTrackingFieldNames.DigitalAssistantUndoFromLastSelection, node.Name ?? "DialogStart");
                }
                else
                {
                    dataTrackingEvent.Add(DataTrackingFieldNames.DigitalAssistantUserSelection, node.Name ?? "DialogStart");
                }

                dataTrackingEvent.Add(DataTrackingFieldNames.DigitalAssistantChatSessionId, _context.ChatSessionId.ToString());
                await _dataTrackingService.TrackEvent(dataTrackingEvent);
            }
        }
    }
}
